/*
 * Forwards FoodSuitExt operations one to one to the injected FoodSuitExtRepository, adding no
 * checks, caching or state of its own. Every result, including the bool success flags, is whatever
 * the repository returns.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodSuitExtService : IFoodSuitExtService
    {
        /// <summary>
        /// This is the only dependency; it is set once in the constructor and used by every method.
        /// </summary>
        private readonly FoodSuitExtRepository _foodSuitExtRepository;


        public FoodSuitExtService(FoodSuitExtRepository foodSuitExtRepository)
        {
            _foodSuitExtRepository = foodSuitExtRepository;
        }

        /// <summary>
        /// 添加FoodSuit数据
        /// </summary>
        public bool AddFoodSuitExt(List<FoodSuitExt> foodSuits)
        {
            return _foodSuitExtRepository.AddFoodSuitExt(foodSuits);
        }

        /// <summary>
        /// 获取FoodSuit的packageId
        /// </summary>
        public int GetFoodSuitPackageId()
        {
            return _foodSuitExtRepository.GetFoodSuitPackageId();
        }

        public List<FoodSuitExt> GetFoodSuitExts(string suitNo, string foodNo)
        {
            // Both numbers are passed through unchanged, in suitNo, foodNo order, and any
            // filtering on them happens in the repository.
            return _foodSuitExtRepository.GetFoodSuitExts(suitNo, foodNo);
        }
        /// <summary>
        /// 清空基础套餐信息
        /// </summary>
        public bool RemoveAllData()
        {
            return _foodSuitExtRepository.RemoveAllData();
        }
    }
}
