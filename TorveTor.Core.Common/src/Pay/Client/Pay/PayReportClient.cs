/*
 * Posts a payment report as a form without waiting for the reply. The URL path carries KEY and
 * context.DogNo, and the form repeats KEY and holds context serialised to JSON. The reply text is
 * stored in RawResponse when the callback runs.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay.CommonTool.Http;
using System;

namespace TorveTor.Core.Common.Pay.Client.Pay
{
    /// <summary>
    /// 上报数据客户端
    /// </summary>
    public class PayReportClient
    {
        /// <summary>
        /// 通讯密钥
        /// </summary>
        public static readonly string KEY = "YOUR_REPORT_KEY";
        /// <summary>
        /// 底层响应报文
        /// </summary>
        public string RawResponse { get; set; }

        /// <summary>
        /// 异步发送
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dogNo"></param>
        /// <param name="context"></param>
        public void StartAsyncPostReport(string url, string dogNo, PayReportContext context)
        {
            string error = string.Empty;

            url = url.TrimEnd('/') + string.Format("/Pay/PayReport/{0}/{1}", KEY, context.DogNo);

            SimpleHttpHelper.AsyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("act", "report-success")
                .AddData("key", KEY)
                .AddData("context", JsonConvert.SerializeObject(context)),
                resp =>
                {
                    // Set from the callback, so RawResponse keeps its earlier value until a
                    // response arrives.
                    this.RawResponse = resp;
                },
                null, false, 6000, false, null, null, null,
                httpError =>
                {
                    error = httpError.ErrorMessage;
                });
        }
    }
}
