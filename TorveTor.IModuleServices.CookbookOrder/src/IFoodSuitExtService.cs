/*
 * Declares local storage of suit extension rows, looked up by suit number together with food
 * number. Its package id method has the same signature as IFoodSuitService's, so a class
 * implementing both shares one method unless it implements one explicitly.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface IFoodSuitExtService
    {
        /// <summary>
        /// 将套餐扩展表添加到本地数据
        /// </summary>
        bool AddFoodSuitExt(List<FoodSuitExt> foodSuits);
        /// <summary>
        /// 获取本地套餐时间表的最大package_id
        /// </summary>
        int GetFoodSuitPackageId();
        /// <summary>
        /// 根据套餐时间段编码（套餐明细号）获取扩展套餐单
        /// </summary>
        List<FoodSuitExt> GetFoodSuitExts(string suitNo,string foodNo);
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();
    }
}
