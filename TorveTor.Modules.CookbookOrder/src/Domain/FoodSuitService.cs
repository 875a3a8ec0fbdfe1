/*
 * Forwards FoodSuit operations one to one to the injected FoodSuitRepository with no checks,
 * caching or state of its own, so results and success flags come straight from the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodSuitService : IFoodSuitService
    {
        /// <summary>
        /// Set once in the constructor and shared by all methods.
        /// </summary>
        private readonly FoodSuitRepository _foodSuitRepository;


        public FoodSuitService(FoodSuitRepository foodSuitRepository)
        {
            _foodSuitRepository = foodSuitRepository;
        }

        /// <summary>
        /// 添加FoodSuit数据
        /// </summary>
        public bool AddFoodSuits(List<FoodSuit> foodSuits)
        {
            return _foodSuitRepository.AddFoodSuits(foodSuits);
        }

        /// <summary>
        /// 获取FoodSuit的packageId
        /// </summary>
        public int GetFoodSuitPackageId()
        {
            return _foodSuitRepository.GetFoodSuitPackageId();
        }

        public List<FoodSuit> GetFoodSuitsBySuitNo(string suitNo)
        {
            // The suitNo is passed unchanged, and this service adds no filtering or ordering to
            // the returned list.
            return _foodSuitRepository.GetFoodSuitsBySuitNo(suitNo);
        }
        /// <summary>
        /// 清空基础套餐信息
        /// </summary>
        public bool RemoveAllData() {
            // Unlike FoodSCatService, this service keeps no local copy, so nothing needs resetting
            // before the repository clear.
            return _foodSuitRepository.RemoveAllData();
        }
    }
}
