/*
 * Contract for TSSysInfo records: a list is added in one call, a single record is looked up by its
 * name, a package id is read, and all data can be removed.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface ITSSysFenviZa
    {
        /// <summary>
        /// 添加餐厅参数,如果存在则先删除后储存
        /// </summary>
        /// <param name="tsSysInfos">餐厅参数</param>
        /// <returns></returns>
        bool AddTSSysInfo(List<TSSysInfo> tsSysInfos);
        /// <summary>
        /// 根据餐厅参数名称获取详情
        /// </summary>
        /// <param name="name">餐厅参数开关名称</param>
        /// <returns></returns>
        TSSysInfo GetTSSysInfoByName(string name);

        int GetTSSysInfoPackageId();

        bool RemoveAllData();
    }
}
