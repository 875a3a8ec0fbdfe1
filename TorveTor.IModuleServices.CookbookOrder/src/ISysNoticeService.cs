using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// System notices with a read flag that is set per notice type.
    /// </summary>
    public interface ISysNoticeService
    {
        /// <summary>
        /// 添加系统通知,如果存在先更新，不存在则插入
        /// </summary>
        /// <param name="sysNotice">系统通知</param>
        /// <returns></returns>
        bool AddNotice(SysNotice sysNotice);

        /// <summary>
        /// 获取系统最新通知信息
        /// </summary>
        /// <returns></returns>
        List<SysNotice> GetSysNotices();

        /// <summary>
        /// 设置通知为已读
        /// </summary>
        /// <returns></returns>
        bool SetReadByType(int? type);
    }
}
