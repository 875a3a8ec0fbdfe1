using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 点单主服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IOrdMasterService
    {

        /// <summary>
        /// 获取条件下待处理的点单信息
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        Page<OrdMaster> GetPendingOrdMasterPaging(QueryOrdMasterParams queryParams);

        /// <summary>
        /// 获取条件下已处理的点单信息
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        Page<OrdMaster> GetProcessOrdMasterPaging(QueryOrdMasterParams queryParams);
        /// <summary>
        /// 获取条件下已取消的点单信息
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        Page<OrdMaster> GetCancelOrdMasterPaging(QueryOrdMasterParams queryParams);
        /// <summary>
        /// 获取外卖单号查询点单信息
        /// </summary>
        /// <param name="flowNo">流水单号</param>
        /// <returns></returns>
        OrdMaster GetOrdMasterByFlowNo(string flowNo);
        /// <summary>
        /// 修改外卖订单点单主表
        /// </summary>
        /// <param name="ordMaster"></param>
        /// <returns></returns>
        bool UpdateCancelOrder(OrdMaster ordMaster);

        /// <summary>
        /// 点单信息
        /// </summary>
        /// <param name="ordMaster">点单信息</param>
        /// <returns></returns>
        bool AddOrdMaster(OrdMaster ordMaster);

        /// <summary>
        /// 确认接单
        /// </summary>
        /// <param name="flowNo">流水号</param>
        /// <param name="wmFrom">外卖渠道</param>
        /// <param name="tranFlowNo"></param>
        /// <returns></returns>
        bool ConfirmOrder(string flowNo, string wmFrom, string tranFlowNo);

        /// <summary>
        /// 取消外卖单结账
        /// </summary>
        /// <param name="flowNo">流水号</param>
        /// <param name="wmFrom">外卖渠道</param>
        /// <param name="tranFlowNo"></param>
        /// <returns></returns>
        bool CancelPendeOrder(string flowNo, string wmFrom, string tranFlowNo);

        /// <summary>
        /// 获取外卖单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="wmFrom"></param>
        /// <returns></returns>
        OrdMaster GetOrdMasterByNo(string orderNo, string wmFrom);
    }
}
