using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Small-category service.
    /// </summary>
    public interface IFoodSCatService
    {
        /// <summary>
        /// 添加本地fooSCats
        /// </summary>
        bool AddFoodSCat(List<FoodSCat> foodSCats);
        /// <summary>
        /// 获取本地foodSCat数据
        /// </summary>
        List<FoodSCat> GetFoodSCats();
        /// <summary>
        /// 获取本地foodSCat数据
        /// </summary>
        FoodSCat GetFoodSCatByNo(string no);
        /// <summary>
        /// 根据SCat菜品类别编号获取菜品子类别
        /// </summary>
        List<FoodSCat> GetFoodSCatByNos(List<string> no);
        /// <summary>
        /// 根据菜品类别编号获取菜品子类别
        /// </summary>
        /// <param name="catno">菜品类别编号</param>
        List<FoodSCat> GetFoodSCatByBcatNos(string catno);
        /// <summary>
        /// 获取foodSCat的最大版本号
        /// </summary>
        int GetFoodSCatPackageId();
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();
    }
}
