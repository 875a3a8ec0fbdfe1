/*
 * Gives access to restaurant room records by forwarding each call to PosRoomInfoRepository. It
 * adds a list of rooms, reads the package id, lists all rooms and removes all room data, always
 * returning the repository's result unchanged.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

// ReSharper disable once CheckNamespace
namespace TorveTor.Modules.CookbookOrder.Domain
{
    /// <summary>
    /// 餐厅门店信息接口
    /// </summary>
    public class PosRoomFenviZa : IPosRoomFenviZa
    {
        private readonly PosRoomInfoRepository _repository;
        public PosRoomFenviZa(PosRoomInfoRepository repository)
        {
            _repository = repository;
        }
        /// <summary>
        /// The whole list is handed to the repository in one call, and its success flag is
        /// returned.
        /// </summary>
        public bool AddPosRoomInfo(List<PosRoomInfo> users)
        {
            return _repository.AddPosRoomInfo(users);
        }

        public int GetPosRoomInfoPackageId()
        {
            return _repository.GetPosRoomInfoPackageId();
        }
        public List<PosRoomInfo> GetPosRoomInfos()
        {
            return _repository.GetPosRoomInfos();
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }
    }
}
