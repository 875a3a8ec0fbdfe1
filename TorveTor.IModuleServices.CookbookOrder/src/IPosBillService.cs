/*
 * Contract for a PosBill store: a list of bills is added in one call, an int package id can be
 * read, and all stored data can be removed.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface IPosBillService
    {
        /// <summary>
        /// 添加厨打数据
        /// </summary>
        /// <param name="kitPrtInfos">厨打数据</param>
        /// <returns></returns>
        bool AddPosBillInfo(List<PosBill> kitPrtInfos);
        int GetPosBillPackageId();

        bool RemoveAllData();
    }
}
