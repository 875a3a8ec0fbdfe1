using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 会员卡充值等
    /// </summary>
    public interface IMbInfoLogService
    {
        /// <summary>
        /// 添加会员消费明细(如果存在则先删除后插入)
        /// </summary>
        /// <param name="mbInfoLog">会员余额变化明细</param>
        /// <returns></returns>
        bool AddMbInfoLog(List<MbInfoLog> mbInfoLog);
        /// <summary>
        /// 获取会员消费明细
        /// </summary>
        /// <param name="id">会员余额变化明细编号</param>
        /// <returns></returns>
        MbInfoLog GetMbInfoLogById(int id);

        /// <summary>
        /// Returns the package id of the balance-change log package, used when syncing these logs.
        /// </summary>
        int GetMbInfoLogPackageId();

        /// <summary>
        /// 添加会员消费明细(如果存在则先删除后插入)
        /// </summary>
        /// <param name="mbInfoLog">会员余额变化明细</param>
        /// <returns></returns>
        bool AddMbInfoLog(MbInfoLog mbInfoLog);
        /// <summary>
        /// 置会员消费明细上传标志
        /// </summary>
        /// <param name="id">会员余额变化明细编号</param>
        /// <returns></returns>
        bool SetUpPloadById(int id);
        /// <summary>
        /// 分页获取会员消费明细ID
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        /// <returns></returns>
        Page<int> GetMbInfoLog(QueryParams queryParams);
    }
}
