using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 厨房信息
    /// </summary>
    public interface IKitPrtFenviZa
    {
        /// <summary>
        /// 添加厨房信息
        /// </summary>
        /// <param name="kitPrtInfos"></param>
        /// <returns></returns>
        bool AddKitPrtInfo(List<KitPrtInfo> kitPrtInfos);
        /// <summary>
        /// 获取厨房信息的最大序号行
        /// </summary>
        int GetKitPrtInfoPackageId();
        /// <summary>
        /// 删除所有本地菜品信息（包括菜单的所有分类和菜品）
        /// </summary>
        bool RemoveAllData();
    }
}
