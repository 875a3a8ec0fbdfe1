/*
 * Declares local storage of taste rows: a bulk add, a full wipe and a read by food number, with no
 * version lookup.
 */
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface IFoodTasteService
    {
        /// <summary>
        /// 添加做法/配菜表数据
        /// </summary>
        /// <param name="FoodTastes"></param>
        /// <returns></returns>
        bool AddFoodTastes(List<FoodTaste> FoodTastes);
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();  
        /// <summary>
        /// Returns a list, so one food number may match several taste rows.
        /// </summary>
        List<FoodTaste> GetFoodTasteListByFoodNo(string foodno);
    }
}
