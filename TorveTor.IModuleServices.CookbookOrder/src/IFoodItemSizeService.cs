/*
 * Declares a contract for the local FoodItemSize table: a bulk add, a maximum version lookup, a
 * full wipe, and reads by food number or by tid.
 */
using System.Collections.Generic;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// The route template holds {Service} and {Method} placeholders, so method names take part in
    /// it.
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}", true)]
    public interface IFoodItemSizeService
    {
        /// <summary>
        /// 获取数据表FoodItemSize的最大的版本号
        /// </summary>
        int GetFoodItemSizePackageId();
        /// <summary>
        /// 添加FoodItemSize
        /// </summary>
        /// <param name="FoodItemSizes"></param>
        /// <returns></returns>
        bool AddFoodItemSize(List<FoodItemSize> FoodItemSizes);
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();

        /// <summary>
        /// Returns a list, so one food number may match several size rows.
        /// </summary>
        List<FoodItemSize> GetFoodItemSizeListByFoodNo(string foodno);
        /// <summary>
        /// Despite the List in its name, it returns a single FoodItemSize for one tid.
        /// </summary>
        FoodItemSize GetFoodItemSizeListById(int tid);
    }
}
