/*
 * Forwards FoodTaste inserts, the full clear and per-food lookups to the injected
 * FoodTasteRepository, without adding checks or keeping any state beyond that repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodTasteService : IFoodTasteService
    {
        /// <summary>
        /// Set once in the constructor; every method goes through it.
        /// </summary>
        private readonly FoodTasteRepository _FoodTasteRepository;


        public FoodTasteService(FoodTasteRepository FoodTasteRepository)
        {
            _FoodTasteRepository = FoodTasteRepository;
        }

        /// <summary>
        /// 添加FoodTaste数据
        /// </summary>
        public bool AddFoodTastes(List<FoodTaste> FoodTastes)
        {
            return _FoodTasteRepository.AddFoodTastes(FoodTastes);
        }

        /// <summary>
        /// 清空口味信息
        /// </summary>
        public bool RemoveAllData()
        {
            return _FoodTasteRepository.RemoveAllData();
        }

        public List<FoodTaste> GetFoodTasteListByFoodNo(string foodno)
        {
            // foodno is passed through unchanged, and any matching or ordering of the result comes
            // from the repository.
            return _FoodTasteRepository.GetFoodTasteListByFoodNo(foodno);
        }
    }
}
