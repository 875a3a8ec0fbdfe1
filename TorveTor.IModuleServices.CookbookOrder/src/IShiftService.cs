using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 交班服务
    /// </summary>
    public interface IShiftService
    {
        /// <summary>
        /// 添加交班单(如果存在先删除，再插入)
        /// </summary>
        /// <param name="shift">交班单列表</param>
        /// <returns></returns>
        bool AddShift(Shift shift);

        /// <summary>
        /// 分页查询交班号
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        /// <returns></returns>
        Page<Shift> GetShiftPageByFlowNos(QueryParams queryParams);

        /// <summary>
        /// 分页查询交班号
        /// </summary>
        /// <param name="queryParams">分页参数</param>
        Page<string> GetShiftByFlowNos(QueryParams queryParams);
        /// <summary>
        /// 依据交班号查询交班信息
        /// </summary>
        /// <param name="flowNos">交班号数组</param>
        /// <returns></returns>
        List<Shift> GetShiftByFlowNos(params string[] flowNos);


        /// <summary>
        /// 置交班上传标志
        /// </summary>
        /// <param name="flowNo">交班单号</param>
        /// <returns></returns>
        bool SetUpPloadByFlowNos(string flowNo);
    }
}
