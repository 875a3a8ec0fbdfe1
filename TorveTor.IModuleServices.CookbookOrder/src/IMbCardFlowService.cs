using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 会员卡流水
    /// </summary>
    public interface IMbCardFlowService
    {
        /// <summary>
        /// 添加会员卡流水(如果存在先更新，不存在则插入)
        /// </summary>
        /// <param name="mbCardFlow">会员流水列表</param>
        /// <returns></returns>
        bool AddMbCardFlow(List<MbCardFlow> mbCardFlow);
        /// <summary>
        /// 添加会员卡流水(如果存在先更新，不存在则插入)
        /// </summary>
        /// <param name="mbCardFlow">会员卡流水</param>
        /// <returns></returns>
        bool AddMbCardFlow(MbCardFlow mbCardFlow);
        /// <summary>
        /// 获取会员卡流水
        /// </summary>
        /// <param name="id">会员卡流水编号</param>
        /// <returns></returns>
        MbCardFlow GetMbCardFlowById(int id);

        /// <summary>
        /// 分页获取会员卡流水ID
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        /// <returns></returns>
        Page<int> GetMbCardFlows(QueryParams queryParams);
        /// <summary>
        /// 置会员卡流水上传标志
        /// </summary>
        /// <param name="id">会员卡流水编号</param>
        /// <returns></returns>
        bool SetUpPloadById(int id);

        /// <summary>
        /// Returns the package id of the last card-flow data package, used when syncing card flows.
        /// </summary>
        int GetMbCardFlowPackageId();
    }
}
