using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Big-category service; each Add takes the whole list.
    /// </summary>
    public interface IFoodBCatService
    {
        /// <summary>
        /// 添加本地foodBCats
        /// </summary>
        bool AddFoodBCat(List<FoodBCat> foodBCats);
        /// <summary>
        /// 获取本地foodBCat数据
        /// </summary>
        List<FoodBCat> GetFoodBCats();
        /// <summary>
        /// 根据BCat获取SCat
        /// </summary>
        List<FoodBCat> GetFoodSCatByNos(List<string> nos);
        /// <summary>
        /// 根据Ncode获取菜品类别
        /// </summary>
        FoodBCat GetFoodBCatByNo(string no);
        /// <summary>
        /// 获取foodBCat的最大版本号
        /// </summary>
        int GetFoodBCatPackageId();
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();
    }
}
