/*
 * Forwards each call to ScInfoRepository. The calls cover batch insert, full listing, lookup of a
 * value by parameter name, edits from a dictionary and a full wipe. Several getters each return
 * one specific ScInfo entry. It keeps no state of its own.
 */
using System.Collections.Generic;
using TorveTor.Modules.CookbookOrder.Repositories;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class ScFenviZa : IScFenviZa
    {
        private readonly ScInfoRepository _repository;

        public ScFenviZa(ScInfoRepository repository)
        {
            _repository = repository;
        }

        public bool AddScInfos(List<ScInfo> scinfos)
        {
            return _repository.AddScInfos(scinfos);
        }

        public ScInfo GetPaywayChannel()
        {
            return _repository.GetPaywayChannel();
        }

        public int GetScInfoPackageId()
        {
            return _repository.GetScInfoPackageId();
        }
        public ScInfo GetWmReplacePluNo()
        {
            return _repository.GetWmReplacePluNo();
        }
        /// <summary>
        /// Returns only the value string for the named parameter, whereas the other getters return
        /// whole ScInfo records.
        /// </summary>
        public string GetPvalueByName(string pName)
        {
            return _repository.GetPvalueByName(pName);
        }

        public List<ScInfo> GetScInfoAll()
        {
            return _repository.GetScInfoAll();
        }

        public ScInfo GetWmRpBoxPluNo()
        {
            return _repository.GetWmRpBoxPluNo();
        }
        public ScInfo GetWmRpShipPluNo()
        {
            return _repository.GetWmRpShipPluNo();
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }

        public ScInfo GetWmAutoAcceptBill()
        {
            return _repository.GetWmAutoAcceptBill();
        }

        /// <summary>
        /// The whole dictionary goes to the repository in one call.
        /// </summary>
        public bool EditScInfoByPName(Dictionary<string, string> data)
        {
            return _repository.EditScInfoByPName(data);
        }
    }
}
