using System.Collections.Generic;
using HttpServerHost;
using HttpServerHost.Internal.Implementation;
using HttpServerHost.Implementation;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 点单详情服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface IOrdDetailService 
    {
        /// <summary>
        /// 根据外卖单单号查询点单详情信息
        /// </summary>
        /// <param name="flowNo">点单详情流水单</param>
        /// <returns></returns>
        List<OrdDetail> GetOrdDetailByFlowNo(string flowNo);

        /// <summary>
        /// 点单详情
        /// </summary>
        /// <param name="orderDetails">点单详情</param>
        /// <returns></returns>
        bool AddOrdDetail(List<OrdDetail> orderDetails);
    }
}
