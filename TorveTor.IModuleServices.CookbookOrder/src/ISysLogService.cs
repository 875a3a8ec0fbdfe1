using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// System log, written one entry at a time and read back in pages.
    /// </summary>
    public interface ISysLogService
    {
        /// <summary>
        /// 添加系统日志,如果存在先更新，不存在插入
        /// </summary>
        /// <param name="log">系统日志</param>
        /// <returns></returns>
        bool AddSysLog(SysLog log);

        /// <summary>
        /// 分页查询系统日志数据
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns></returns>
        Page<SysLog> GetRestSysLog(QueySysLogParams queryParams);
    }
}
