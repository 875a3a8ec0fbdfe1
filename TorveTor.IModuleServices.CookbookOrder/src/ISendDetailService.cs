/*
 * HTTP-routed contract, through the api/{Service}/{Method} pattern, for SendDetail records: they
 * are added as a list, read back by flow number, or paged with QueryParams.
 */
using HttpServerHost;
using HttpServerHost.Implementation;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 点单发货明细服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface ISendDetailService
    {
        Page<SendDetail> GetSendDetailPaging(QueryParams queryParams);
        List<SendDetail> GetSendDetailByFlowNo(string flowNo);

        bool AddSendDetail(List<SendDetail> sendDetails);
    }
}
