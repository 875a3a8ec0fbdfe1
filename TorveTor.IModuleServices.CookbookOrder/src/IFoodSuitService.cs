/*
 * Declares local storage of suit rows: bulk add, lookup by suit number, maximum package_id and a
 * full wipe. GetFoodSuitPackageId has the same signature as in IFoodSuitExtService, so one
 * implementing class can satisfy both with one method.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface IFoodSuitService
    {
        /// <summary>
        /// 将套餐时间表添加到本地数据
        /// </summary>
        bool AddFoodSuits(List<FoodSuit> foodSuits);
        /// <summary>
        /// 根据套餐时间段编码获取套餐单 
        /// </summary>
        List<FoodSuit> GetFoodSuitsBySuitNo(string suitNo);
        /// <summary>
        /// 获取本地套餐时间表的最大package_id
        /// </summary>
        int GetFoodSuitPackageId();
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();
    }
}
