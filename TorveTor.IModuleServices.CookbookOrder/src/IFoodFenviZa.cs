using System.Collections.Generic;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Dish service. The PackageId methods return the highest version stored locally.
    /// </summary>
    public interface IFoodFenviZa
    {
        /// <summary>
        /// 添加菜品
        /// </summary>
        /// <param name="foodInfos"></param>
        /// <returns></returns>
         bool AddFoodInfo(List<FoodInfo> foodInfos);
        /// <summary>
        /// 根据菜品分类代码查询菜名
        /// </summary>
        /// <param name="catNo"></param>
        /// <returns></returns>
        List<FoodInfo> GetFoodInfoByNames(List<string> catNo);
        /// <summary>
        /// 根据菜品类别no分页获取菜品
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        Page<FoodInfo> GetFoodInfoPagingByCatNo(QueryParams queryParams);
        /// <summary>
        /// 根据菜品ID返回数据
        /// </summary>
        FoodInfo GetFoodInfoById(int id);
        /// <summary>
        /// 根据菜品类别no获取菜品
        /// </summary>
        /// <param name="catNo"></param>
        /// <returns></returns>
        List<FoodInfo> GetFoodInfoByCatNo(string catNo);       

        /// <summary>
        /// 获取临时菜品（临时菜品数据用来估清菜品查询不到菜品名的情况）
        /// </summary>
        /// <returns></returns>
        List<FoodInfo> GetTempFoodInfos();
        /// <summary>
        /// 获取本地菜品FoodInfo通过菜品代码
        /// </summary>
        FoodInfo GetFoodInfoByNo(string no);
        /// <summary>
        /// 根据菜品代码获取菜品
        /// </summary>
        List<FoodInfo> GetFoodInfoByNos(List<string> nos);
        /// <summary>
        /// 根据拼音获取菜品信息
        /// </summary>
        /// <param name="spellName"></param>
        /// <returns></returns>
        List<FoodInfo> GetFoodInfoBySpellName(string spellName);
        /// <summary>
        ///  获取数据表FoodInfo的最大的版本号
        /// </summary>
        int GetFoodInfoPackageId();
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();
    }
}
