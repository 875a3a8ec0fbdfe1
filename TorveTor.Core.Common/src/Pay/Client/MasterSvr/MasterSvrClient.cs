using System;
using Newtonsoft.Json;
using TorveTor.Core.Common.Pay.BaseModel;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay.CommonTool.Http;

namespace TorveTor.Core.Common.Pay.Client.MasterSvr
{
    /// <summary>
    /// Client of the master service's route handler (RouteHandler.ashx), which tells which pay
    /// host serves an account. Same form as the other pay handlers: a form POST with an "act"
    /// field, answered with a JSON Rslt&lt;string&gt; ({"IsDefaultBizSuccess":true,
    /// "Message":"","Data":"pay.host.name"}), as PayConfigTester reads the cache handler's reply.
    /// </summary>
    public class MasterSvrClient
    {
        private const int DEFAULT_TIMEOUT = 6000;

        /// <summary>
        /// Asks url for the pay host of tAccount. On success Data is the host name (it may
        /// carry an http:// or https:// prefix, which PayClientRouter strips); a transport
        /// error, an empty or unreadable reply, a failed reply or an empty host name give an
        /// error result.
        /// </summary>
        public static Rslt<string> GetSaaSPayConfigDomainName(string url, string tAccount)
        {
            string error = string.Empty;
            var result = SimpleHttpHelper.SyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("act", "get-saas-pay-config-domain-name")
                .AddData("tAccount", tAccount),
                timeout: DEFAULT_TIMEOUT, whenError: httpError =>
                {
                    error = httpError.ErrorMessage;
                });

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<string>().BizErrorRslt(error, null);
            }

            if (result.IsNullOrTrimEmpty())
            {
                return new Rslt<string>().BizErrorRslt("返回消息为空", null);
            }

            Rslt<string> rsp = null;
            try
            {
                rsp = JsonConvert.DeserializeObject<Rslt<string>>(result);
            }
            catch (Exception ex)
            {
                return new Rslt<string>().BizErrorRslt(ex.Message, null);
            }

            if (rsp == null)
            {
                return new Rslt<string>().BizErrorRslt("解析返回消息错误", null);
            }

            if (!rsp.IsDefaultBizSuccess)
            {
                return new Rslt<string>().BizErrorRslt(rsp.Message, null);
            }

            if (rsp.Data.IsNullOrTrimEmpty())
            {
                return new Rslt<string>().BizErrorRslt("支付域名为空", null);
            }

            return new Rslt<string>().BizSuccessRslt(rsp.Message, rsp.Data.Trim());
        }
    }
}
