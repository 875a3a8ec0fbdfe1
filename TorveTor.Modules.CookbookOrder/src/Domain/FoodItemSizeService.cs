/*
 * Reads and writes FoodItemSize records by forwarding each call to FoodItemSizeRepository without
 * caching or extra checks, so returned values and failures are those of the repository.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class FoodItemSizeService : IFoodItemSizeService
    {
        /// <summary>
        /// Set once in the constructor and used by every method.
        /// </summary>
        private readonly FoodItemSizeRepository _FoodItemSizeRepository;
        public FoodItemSizeService(FoodItemSizeRepository FoodItemSizeRepository)
        {
            _FoodItemSizeRepository = FoodItemSizeRepository;
        }

        /// <summary>
        /// 添加商品规格
        /// </summary>
        /// <param name="FoodItemSizes">商品规格</param>
        /// <returns>是否成功</returns>
        public bool AddFoodItemSize(List<FoodItemSize> FoodItemSizes)
        {
            return _FoodItemSizeRepository.AddFoodItemSize(FoodItemSizes);
        }

        /// <summary>
        /// 获取商品规格记录packageid
        /// </summary>
        /// <returns></returns>
        public int GetFoodItemSizePackageId()
        {
            return _FoodItemSizeRepository.GetFoodItemSizePackageId();
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        /// <returns>是否清除成功</returns>
        public bool RemoveAllData()
        {
            return _FoodItemSizeRepository.RemoveAllData();
        }
        /// <summary>
        /// 根据菜品编码 获取规格集合
        /// </summary>
        /// <param name="foodno"></param>
        /// <returns></returns>
        public List<FoodItemSize> GetFoodItemSizeListByFoodNo(string foodno)
        {
            // foodno is passed through unchanged, so matching is entirely the repository's.
            return _FoodItemSizeRepository.GetFoodItemSizeListByFoodNo(foodno);
        }

        public FoodItemSize GetFoodItemSizeListById(int tid)
        {
            // Returns a single FoodItemSize for the given tid, exactly as the repository call
            // returns it.
            return _FoodItemSizeRepository.GetFoodItemSizeListById(tid);
        }
    }
}
