/*
 * HTTP-routed contract for SendMaster records: one record is added per call, and records are read
 * back a page at a time with QueryParams.
 */
using HttpServerHost;
using HttpServerHost.Implementation;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.IModuleServices.CookbookOrder
{
    /// <summary>
    /// 点单发货主服务
    /// </summary>
    [ServiceBundle("api/{Service}/{Method}")]
    public interface ISendMasterService
    {
        Page<SendMaster> GetSendMasterPaging(QueryParams queryParams);

        bool AddSendMaster(SendMaster sendMaster);
    }
}
