/*
 * Gives access to FoodInfo records by delegating every call to FoodInfoRepository: lookups by
 * several keys, a paged query, bulk add and a full clear. It keeps no cache and adds no logic.
 * What a lookup returns on a miss, whether null or an empty list, is decided by the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodFenviZa: IFoodFenviZa
    {
        /// <summary>
        /// The only state; set in the constructor and used by every method.
        /// </summary>
        private readonly FoodInfoRepository _foodInfoRepository;
        public FoodFenviZa(FoodInfoRepository foodInfoRepository)
        {
            _foodInfoRepository = foodInfoRepository;
        }

        public bool AddFoodInfo(List<FoodInfo> foodInfos)
        {
            return _foodInfoRepository.AddFoodInfo(foodInfos);
        }

        public FoodInfo GetFoodInfoByNo(string no)
        {
            return _foodInfoRepository.GetFoodInfoByNo(no);
        }

        public List<FoodInfo> GetFoodInfoByCatNo(string catNo)
        {
            return _foodInfoRepository.GetFoodInfoByCatNo(catNo);
        }

        public int GetFoodInfoPackageId()
        {
            return _foodInfoRepository.GetFoodInfoPackageId();
        }

        public List<FoodInfo> GetFoodInfoByNos(List<string> nos)
        {
            // The whole list of numbers goes to the repository in one call, and an empty or null
            // list is passed through as it is.
            return _foodInfoRepository.GetFoodInfoByNos(nos);
        }

        public List<FoodInfo> GetFoodInfoByNames(List<string> names)
        {
            return _foodInfoRepository.GetFoodInfoByNames(names);
        }

        public List<FoodInfo> GetTempFoodInfos()
        {
            return _foodInfoRepository.GetTempFoodInfos();
        }

        public bool RemoveAllData()
        {
            return _foodInfoRepository.RemoveAllData();
        }

        public List<FoodInfo> GetFoodInfoBySpellName(string spellName)
        {
            return _foodInfoRepository.GetFoodInfoBySpellName(spellName);
        }

        /// <summary>
        /// 分页获取菜品信息
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Core.Common.FormatModel.Page<FoodInfo> GetFoodInfoPagingByCatNo(TorveTor.Core.Common.FormatModel.QueryParams queryParams)
        {
            // Paging and filtering come entirely from the repository. queryParams is neither
            // inspected nor adjusted here, and the Page wrapper it produces is returned as it is.
            return _foodInfoRepository.GetFoodInfoPagingByCatNo(queryParams);
        }

        public FoodInfo GetFoodInfoById(int id)
        {
            return _foodInfoRepository.GetFoodInfoById(id);
        }
    }
}
