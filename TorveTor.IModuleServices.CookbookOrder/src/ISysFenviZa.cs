/*
 * Contract for SysInfo records: one record is added per call, and records are read back either all
 * at once or filtered by a params array of names.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    public interface ISysFenviZa
    {
        /// <summary>
        /// 添加系统运营信息表,如果存在，覆盖
        /// </summary>
        /// <param name="sysInfo"></param>
        /// <returns></returns>
        bool AddSysInfo(SysInfo sysInfo);

        /// <summary>
        /// 获取系统运营信息
        /// </summary>
        /// <returns></returns>
        List<SysInfo> GetSysInfos();

        List<SysInfo> GetSysInfosByNames(params string[] names);
    }
}
