using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 点单支付明细主服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IOrdPayDetailService
    {

        /// <summary>
        /// 添加点单支付明细详情
        /// </summary>
        /// <param name="ordPayDetail">点单支付明细信息</param>
        /// <returns></returns>
        bool AddOrdPayDetail(List<OrdPayDetail> ordPayDetail);


        /// <summary>
        /// 根据外卖单单号查询点单支付明细详情信息
        /// </summary>
        /// <param name="flowNo">点单支付明细流水单</param>
        /// <returns></returns>
        List<OrdPayDetail> GetOrdPayDetailByFlowNo(string flowNo);
    }
}
