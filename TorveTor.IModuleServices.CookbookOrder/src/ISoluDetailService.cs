/*
 * Contract for SoluDetail records: a list is added at once, records are looked up by scheme number
 * together with a scheme type, a package id is read, and all data can be removed.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface ISoluDetailService
    {
        /// <summary>
        /// 添加方案菜品(沽清、厨打、退菜原因)
        /// </summary>
        /// <param name="soluDetail">方案菜品</param>
        /// <returns></returns>
        bool AddSoluDetail(List<SoluDetail> soluDetail);

        int GetSoluDetailPackageId();
        /// <summary>
        /// 根据方案编号查询方案菜品
        /// </summary>
        /// <param name="soluNo">方案编号</param>
        /// <returns></returns>
        List<SoluDetail> GetSoluDetailBySoluNo(string soluNo, string soluType);
        bool RemoveAllData();
    }
}
