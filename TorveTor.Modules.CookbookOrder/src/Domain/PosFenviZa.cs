/*
 * Reads and updates the single POS information record through PosInfoRepository and keeps it
 * cached in memory after the first read. AddPosInfo and UpdateHostAddress clear the cache before
 * writing, so the next GetPosInfo call reloads the record from the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

// ReSharper disable once CheckNamespace
namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosFenviZa : IPosFenviZa
    {
        /// <summary>
        /// A null value means not loaded; it also stays null when the repository returns null.
        /// </summary>
        private PosInfo _posInfo;

        private readonly PosInfoRepository _posInfoRepository;

        public PosFenviZa(PosInfoRepository posInfoRepository)
        {
            _posInfoRepository = posInfoRepository;
        }
        public bool AddPosInfo(PosInfo posInfo)
        {
            _posInfo = null;
            return _posInfoRepository.AddPosInfo(posInfo);
        }

        public PosInfo GetPosInfo()
        {
            // A null record is fetched again on every call until the repository returns one.
            if(_posInfo==null)
            _posInfo = _posInfoRepository.GetPosInfo();
            return _posInfo;
        }

        public bool UpdateHostAddress(string ipAddress)
        {
            _posInfo = null;
            return _posInfoRepository.UpdateHostAddress(ipAddress);
        }
    }
}
