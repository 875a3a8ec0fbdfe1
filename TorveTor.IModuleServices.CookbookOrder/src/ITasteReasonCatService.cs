/*
 * Contract for TasteReasonCat records: a list is added at once, records are read by an array of
 * numbers, a package id is read, and all data can be removed.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface ITasteReasonCatService
    {
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="tasteReasonCats">数据</param>
        /// <returns></returns>
        bool AddTasteReasonCat(List<TasteReasonCat> tasteReasonCats);
        int GetTasteReasonCatPackageId();
        /// <summary>
        /// 根据代号数组获取对应的数据
        /// </summary>
        /// <param name="nos">代号数组</param>
        /// <returns>返回数据</returns>
        List<TasteReasonCat> GetTasteReasonCatByNos(string[] nos);
        /// <summary>
        /// Remark, practice and taste categories each have their own parameterless getter, and all
        /// three return the same TasteReasonCat type.
        /// </summary>
        List<TasteReasonCat> GetRemarkCats();
        List<TasteReasonCat> GetPracticeCats();
        List<TasteReasonCat> GetTasteCats();

        bool RemoveAllData();
    }
}
