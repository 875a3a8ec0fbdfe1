using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// Dish pictures, keyed by dish number.
    /// </summary>
    public interface IPosFoodPicDefService
    {
        /// <summary>
        /// 添加菜品图片信息
        /// </summary>
        /// <param name="posFoodPicDefs">菜品图片信息</param>
        /// <returns></returns>
        bool AddPosFoodPicDef(List<PosFoodPicDef> posFoodPicDefs);

        /// <summary>
        /// 获取所有菜品图片信息
        /// </summary>
        /// <returns>返回获取所有菜品图片信息</returns>
        List<PosFoodPicDef> GetPosFoodPicDef();

        /// <summary>
        /// 根据菜单号数组获取对应菜单图片信息
        /// </summary>
        /// <param name="foodNos">菜单号数组</param>
        /// <returns></returns>
        List<PosFoodPicDef> GetPosFoodPicDefByNos(string[] foodNos);

        /// <summary>
        /// 获取图片维护包ID
        /// </summary>
        /// <returns></returns>
        int GetPosFoodPicDefPackageId();

        /// <summary>
        /// Clears all dish pictures before a full reload.
        /// </summary>
        bool RemoveAllData();
    }
}
