/*
 * Contract for PosDeskCat records: a list is added in one call, records are fetched by an array of
 * category numbers, an int package id is read, and all data can be removed.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface IPosDeskCatService
    {
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="posDeskCats">数据</param>
        /// <returns></returns>
        bool AddPosDeskCat(List<PosDeskCat> posDeskCats);
        int GetPosDeskCatPackageId();
        /// <summary>
        /// 根据桌牌区域代号数组获取对应的桌牌区域
        /// </summary>
        /// <param name="deskcatNos">桌牌区域代号数组</param>
        /// <returns>返回桌牌区域</returns>
        List<PosDeskCat> GetDeskCatsByIds(params string[] deskcatNos);

        bool RemoveAllData();
    }
}
