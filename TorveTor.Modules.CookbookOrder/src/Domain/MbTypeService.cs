/*
 * Forwards member type inserts, lookups, the package id read and the full clear to the injected
 * MbTypeRepository. Unlike FoodSCatService, it keeps no local copy, so every read, including
 * GetMbTypes, goes to the repository each time.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class MbTypeService : IMbTypeService
    {
        private readonly MbTypeRepository _mbTypeRepository;


        public MbTypeService(MbTypeRepository mbTypeRepository)
        {
            _mbTypeRepository = mbTypeRepository;
        }

        /// <summary>
        /// 添加MbType数据
        /// </summary>
        public bool AddMbType(List<MbType> mbtypes)
        {
            return _mbTypeRepository.AddMbType(mbtypes);
        }

        public MbType GetMbTypeByTypeId(string typeId)
        {
            return _mbTypeRepository.GetMbTypeByTypeId(typeId);
        }

        public int GetMbTypePackageId()
        {
            return _mbTypeRepository.GetMbTypePackageId();
        }

        /// <summary>
        /// Returns an MbTypeInfo rather than an MbType, and looks it up by vipNo instead of typeId.
        /// </summary>
        public MbTypeInfo GetMbTypeInfoByVipNo(string vipNo)
        {
            return _mbTypeRepository.GetMbTypeInfoByVipNo(vipNo);
        }

        public List<MbType> GetMbTypes()
        {
            return _mbTypeRepository.GetMbTypes();
        }

        public List<MbType> GetTypesByIds(List<string> ids)
        {
            // The id list is passed exactly as given; this method does not trim it or remove
            // duplicates.
            return _mbTypeRepository.GetTypesByIds(ids);
        }


        public bool RemoveAllData()
        {
            return _mbTypeRepository.RemoveAllData();
        }
    }
}
