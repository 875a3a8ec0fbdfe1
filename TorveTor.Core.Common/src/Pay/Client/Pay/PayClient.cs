/*
 * Sends signed form POSTs to payment handler URLs built from one base address, covering query,
 * QR-code, barcode, in-app (official-account and mini-program) and refund requests. Most public
 * methods only pick a handler URL, and sometimes a fixed type string, then hand off to a private
 * worker. Each method that sends a request fills in a missing client trade number, signs a small
 * field dictionary with the shared static key, and posts with a 20-second timeout. It then stores
 * the raw body in RawResponse and maps it to a Rslt<PayClientResponse>. The mapping checks in this
 * order: transport error, empty body, parse failure, then ResultCode 0 as a business error and any
 * other code as success. Methods that take xml parse the reply as XML whenever that argument is
 * non-blank.
 */
namespace TorveTor.Core.Common.Pay.Client.Pay
{
    using System;
    using System.Collections.Generic;
    using TorveTor.Core.Common.Pay.CommonTool.Extension;
    using TorveTor.Core.Common.Pay.CommonTool.Algorithms;
    using TorveTor.Core.Common.Pay.CommonTool.Tool;
    using TorveTor.Core.Common.Pay.BaseModel;
    using TorveTor.Core.Common.Pay.CommonTool.Http;

    /// <summary>
    /// 基本的网址接口
    /// http://xxx/pay/
    /// 支付宝接口
    /// http://xxx/pay/Alipay.ashx
    /// 微信接口
    /// http://xxx/pay/WxNativePay.ashx
    /// </summary>
    public class PayClient
    {
        /// <summary>
        /// 默认连接超时，单位为毫秒
        /// </summary>
        private const int DEFAULT_TIMEOUT = 20000;

        #region 接口地址
        /// <summary>
        /// Each handler URL is assigned once, in the constructor, and never reassigned. The private
        /// workers receive one of them as their url argument, while the in-app calls post to
        /// urlWxpayMp whatever the channel.
        /// </summary>
        private string urlAlipay;
        private string urlWxpayNative;
        /// <summary>
        /// urlWxpayMp is the single endpoint for every official-account and mini-program call here,
        /// including the Saobei, Leshua and Duolabao ones. Only the ActionCmd value and a few extra
        /// fields differ between those requests.
        /// </summary>
        private string urlWxpayMp;
        /// <summary>
        /// Static, so it is shared by every instance. It is passed with dogNo and the per-call
        /// dictionary into PayClientUtils.GenSignLink before hashing, so any change to it changes
        /// the sign of every request this class sends.
        /// </summary>
        private static string DEFAULT_SIGNKEY = @"YOUR_SIGN_KEY";
        private string urlDuolabaopay;
        private string urlSaobeipay;
        private string urlLeshuapay;
        private string urlSuiXinFupay;
        #endregion
        #region 成员变量

        #endregion
        #region 成员属性

        /// <summary>
        /// 支付接口返回的原始网络响应内容
        /// </summary>
        public string RawResponse { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// No validation happens beyond trimming. A null urlBase throws NullReferenceException at
        /// TrimEnd before any field is set, and an empty one yields relative names such as
        /// "/Alipay.ashx".
        /// </summary>
        public PayClient(string urlBase)
        {
            // TrimEnd('/') removes every trailing slash, not just one. A base of "api/pay//"
            // becomes "api/pay", so the Alipay URL below is "api/pay/Alipay.ashx" with a single
            // separator.
            urlBase = urlBase.TrimEnd('/');
            this.urlAlipay = urlBase + "/Alipay.ashx";
            this.urlWxpayNative = urlBase + "/WxNativePay.ashx";
            this.urlWxpayMp = urlBase + "/WxMpPay.ashx";
            this.urlDuolabaopay = urlBase + "/DuolabaoPay.ashx";
            this.urlSaobeipay = urlBase + "/Saobei.ashx";
            this.urlLeshuapay = urlBase + "/Leshua.ashx";
            // The SuiXinFu channel is stored under the TianQue handler name. It has only Query2,
            // barcode and refund entry points in this class, with no Query3, QR-code or in-app
            // methods.
            this.urlSuiXinFupay = urlBase + "/TianQue.ashx";
        }

        /// <summary>
        /// 支付宝查询2（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartAlipayQuery2(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            // Like the other Query2 entry points, this only chooses the handler URL. Trade-number
            // fallback, signing, posting and parsing all happen in StartQuery2, so behaviour is
            // the same across channels apart from which handler receives the form.
            return StartQuery2(dogNo, outTradeNo, this.urlAlipay, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 微信支付查询2（下单支付 到 查询
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartWxpayQuery2(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            // WeChat queries go to urlWxpayNative, the same handler used for WeChat QR-code,
            // barcode and refund calls, not to urlWxpayMp, which serves only the in-app flows.
            return StartQuery2(dogNo, outTradeNo, this.urlWxpayNative, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 多啦宝查询2（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartDuolabaopayQuery2(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartQuery2(dogNo, outTradeNo, this.urlDuolabaopay, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 扫呗查询2（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartSaobeipayQuery2(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartQuery2(dogNo, outTradeNo, this.urlSaobeipay, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 乐刷查询2（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartLeshuapayQuery2(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartQuery2(dogNo, outTradeNo, this.urlLeshuapay, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// Routes Query2 to the handler held in urlSuiXinFupay. Its parameters match the other
        /// Query2 wrappers in order and defaults, so positional calls can be moved between channels
        /// without reordering.
        /// </summary>
        public Rslt<PayClientResponse> StartSuiXinFupayQuery2(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartQuery2(dogNo, outTradeNo, this.urlSuiXinFupay, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 下单支付再查询
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        /// <param name="queryClientTradeNo">我方中第一次请求支付时的交易号</param>
        private Rslt<PayClientResponse> StartQuery2(string dogNo, string outTradeNo, string url, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            // When clientTradeNo fails the IsNullOrTrimEmpty check, a value from
            // PayClientUtils.GenOutTradeNo replaces it before signing. The same generated value
            // then appears in both the sign dictionary and the cuid form field. A non-blank value
            // passed by the caller is used unchanged.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }

            // The sign covers only dogNo, out, cuidold and cuid, while ActionCmd, xml, posNo and
            // report travel in the form unsigned. The keys are distinct, which Dictionary.Add
            // requires; a repeated key would throw ArgumentException. Renaming a key here changes
            // the sign even though the form stays the same.
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo);
            parameters.Add("out", outTradeNo);
            parameters.Add("cuidold", queryClientTradeNo);
            parameters.Add("cuid", clientTradeNo);
            // error starts empty, so after a POST that reports nothing through whenError, the
            // check below is false and the body is examined.
            var error = string.Empty;
            // Posts ActionCmd Query2 and waits synchronously for up to DEFAULT_TIMEOUT, 20000 ms.
            // The sign field is the MD5 helper's hash of the link string that GenSignLink builds
            // from the dictionary, dogNo and DEFAULT_SIGNKEY. A failure reported through whenError
            // is copied into error and handled after the call returns.
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "Query2")
                .AddData("dogNo", dogNo)
                .AddData("xml", xml)
                .AddData("posNo", posNo)
                .AddData("out", outTradeNo)
                .AddData("cuidold", queryClientTradeNo)
                .AddData("cuid", clientTradeNo)
                .AddData("report", report)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            // RawResponse is written before any check, so it holds the body even when the result
            // is an error. Every request method on this instance overwrites it, so read it right
            // after the call whose body you need.
            this.RawResponse = value;

            System.Console.WriteLine(value);
            // Error precedence: a whenError message wins over whatever is in value, so a body that
            // arrives alongside a transport error is not parsed. The Rslt carries the helper's
            // message text as it is.
            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            // A body that fails the IsNullOrTrimEmpty check becomes the fixed business error
            // 返回消息为空 and never reaches either parser.
            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            // xml does double duty: it is sent in the form, and it also chooses the parser. A
            // blank xml keeps JSON parsing, and any non-blank value switches to XmlHelper in the
            // else branch, so a caller wanting XML handling must pass something non-blank.
            if (xml.IsNullOrTrimEmpty())
            {

                PayClientResponse res = null;
                try
                {
                    // Newtonsoft throws a JsonException, such as JsonReaderException for malformed
                    // text, on bad input. The catch turns any exception into a business error
                    // whose message is the exception text, so the throw never reaches the caller.
                    res = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
                }
                catch (Exception ex)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
                }
                // DeserializeObject returns null for a body such as the JSON literal null. Without
                // this check the ResultCode test below would throw NullReferenceException.
                if (res == null)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
                }

                // Zero is the only failure code tested here. Any other value, for example 1 or -1,
                // is reported as success with ResultMsg as the message and the parsed response
                // attached as data.
                if (res.ResultCode == 0)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(res.ResultMsg);
                }
                return new Rslt<PayClientResponse>().BizSuccessRslt(res.ResultMsg, res);
            }
            else
            {

                // error2 starts empty, so only a message set by the XmlHelper callback marks the
                // XML parse as failed.
                var error2 = string.Empty;
                // XmlHelper reports parse problems through this callback instead of by throwing
                // into this method. response is read only when error2 is still blank afterwards.
                var response = XmlHelper.DeserializeObject<PayClientResponse>(value, (ex) => { error2 = ex.Message; });
                if (error2.IsNullOrTrimEmpty())
                {
                    // After parsing, ResultCode 0 means failure, as on the JSON branch.
                    if (response.ResultCode == 0)
                    {
                        return new Rslt<PayClientResponse>().BizErrorRslt(response.ResultMsg);
                    }
                    return new Rslt<PayClientResponse>().BizSuccessRslt(response.ResultMsg, response);
                }
                // On this path the XML parse message is returned as it is, and response is not
                // inspected.
                return new Rslt<PayClientResponse>().BizErrorRslt(error2);
            }



        }

        #endregion

        #region 查询3（下单支付 到 查询）



        /// <summary>
        /// 支付宝查询（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartAlipayQuery3(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "")
        {
            // Query3 wrappers exist for the Alipay, WeChat native, Duolabao, Saobei and Leshua
            // handlers. They take no report, posNo or xml, so their replies go through JSON
            // parsing only.
            return StartQuery3(dogNo, outTradeNo, this.urlAlipay, clientTradeNo, queryClientTradeNo);
        }

        /// <summary>
        /// 微信支付查询（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartWxpayQuery3(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "")
        {
            return StartQuery3(dogNo, outTradeNo, this.urlWxpayNative, clientTradeNo, queryClientTradeNo);
        }

        /// <summary>
        /// 多啦宝支付查询（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartDuolabaopayQuery3(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "")
        {
            return StartQuery3(dogNo, outTradeNo, this.urlDuolabaopay, clientTradeNo, queryClientTradeNo);
        }

        /// <summary>
        /// 扫呗查询（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartSaobeipayQuery3(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "")
        {
            return StartQuery3(dogNo, outTradeNo, this.urlSaobeipay, clientTradeNo, queryClientTradeNo);
        }

        /// <summary>
        /// 乐刷查询（下单支付 到 查询）
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartLeshuapayQuery3(string dogNo, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "")
        {
            return StartQuery3(dogNo, outTradeNo, this.urlLeshuapay, clientTradeNo, queryClientTradeNo);
        }

        /// <summary>
        /// 下单支付再查询
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        /// <param name="queryClientTradeNo">我方中第一次请求支付时的交易号</param>
        private Rslt<PayClientResponse> StartQuery3(string dogNo, string outTradeNo, string url, string clientTradeNo = "", string queryClientTradeNo = "")
        {
            // Uses the same trade-number fallback and the same four signed fields as StartQuery2.
            // The form carries only ActionCmd Query3, those fields and sign, with no xml, posNo or
            // report.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }

            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo);
            parameters.Add("out", outTradeNo);
            parameters.Add("cuidold", queryClientTradeNo);
            parameters.Add("cuid", clientTradeNo);

            var error = string.Empty;
            // Unlike StartQuery2, this worker does not echo the body to the console and has no XML
            // branch. Everything after the POST is the shared error, empty-body, parse and
            // ResultCode mapping.
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "Query3")
                .AddData("dogNo", dogNo)
                .AddData("out", outTradeNo)
                .AddData("cuidold", queryClientTradeNo)
                .AddData("cuid", clientTradeNo)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            PayClientResponse res = null;
            try
            {
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
            }
            catch (Exception ex)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
            }
            if (res == null)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
            }

            // Example: a parsed ResultCode of 0 with ResultMsg "x" returns an error Rslt carrying
            // "x". A ResultCode of 3 returns success with the same message and the response
            // object.
            if (res.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(res.ResultMsg);
            }
            return new Rslt<PayClientResponse>().BizSuccessRslt(res.ResultMsg, res);

        }

        #endregion

        #region 微信公众号支付 微信服务号支付

        /// <summary>
        /// 微信支付公众号
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartWxpayMppay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string clientTradeNo = "", string subapp = "", string posNo = "")
        {
            // Official-account payment built in place rather than through a worker. It falls back
            // to a generated cuid, signs the order fields and posts ActionCmd MpWxpay to
            // urlWxpayMp. The optional argument order is clientTradeNo, subapp, posNo, which
            // differs from the Saobei wrappers.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            // Signed values pass through NotNullOrTrimEmpty, while the form below sends the raw
            // arguments. The dictionary keys this value as relateInfo, whereas the form sends it
            // as member. The sign depends only on this dictionary, so keep its keys and value
            // handling as they are when editing the form.
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo.NotNullOrTrimEmpty());
            parameters.Add("subject", subject.NotNullOrTrimEmpty());
            parameters.Add("total", totalFee.NotNullOrTrimEmpty());
            parameters.Add("body", body.NotNullOrTrimEmpty());
            parameters.Add("relateInfo", relateInfo.NotNullOrTrimEmpty());
            parameters.Add("openId", openId.NotNullOrTrimEmpty());
            parameters.Add("cuid", clientTradeNo);
            var error = string.Empty;
            // Besides the signed fields, the form sends posNo, biz_no taken from bizCode, and
            // subapp, none of which affect the sign.
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(this.urlWxpayMp, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "MpWxpay")
                .AddData("dogNo", dogNo)
                .AddData("posNo", posNo)
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)
                .AddData("openId", openId)
                .AddData("subapp", subapp)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            // Writes the raw body to standard output before any checks. StartQuery2 does the same,
            // but the other request methods do not.
            System.Console.WriteLine(this.RawResponse);

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            // Reply handling is JSON only here and follows the shared order: whenError message,
            // then empty body, then parse exception or null, then ResultCode 0 as failure.
            PayClientResponse jsonObj = null;
            try
            {
                jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
            }
            catch (Exception ex)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
            }
            if (jsonObj == null)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
            }

            if (jsonObj.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(jsonObj.ResultMsg);
            }
            return new Rslt<PayClientResponse>().BizSuccessRslt(jsonObj.ResultMsg, jsonObj);

        }

        /// <summary>
        /// 扫呗微信支付公众号
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartSaobeiWxpayMppay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string clientTradeNo = "", string posNo = "", string subapp = "")
        {
            // Fixes payType to wxpay and forwards to the private Saobei worker, placing subapp
            // before payType to match that worker's parameter order. The public optional order is
            // clientTradeNo, posNo, subapp, unlike StartWxpayMppay's clientTradeNo, subapp, posNo.
            return StartSaobeipayMppay(dogNo, subject, body, totalFee, relateInfo, bizCode, openId, subapp, "wxpay", clientTradeNo, posNo);
        }

        /// <summary>
        /// 扫呗公众号支付
        /// </summary>
        /// <param name="payType">微信wxpay 支付宝alipay</param>
        /// <param name="clientTradeNo">测试时自動创建交易号，第1次创建时可为空</param>
        private Rslt<PayClientResponse> StartSaobeipayMppay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string subapp, string payType, string clientTradeNo, string posNo)
        {
            // Saobei official-account worker, called from this class only with wxpay. It posts to
            // urlWxpayMp, not urlSaobeipay, with ActionCmd MpSaobeipay and payType in the type
            // field.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            // The signed set is the same as in StartWxpayMppay, including the relateInfo key and
            // NotNullOrTrimEmpty on each value. type, biz_no, posNo and subapp are sent but
            // unsigned.
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo.NotNullOrTrimEmpty());
            parameters.Add("subject", subject.NotNullOrTrimEmpty());
            parameters.Add("total", totalFee.NotNullOrTrimEmpty());
            parameters.Add("body", body.NotNullOrTrimEmpty());
            parameters.Add("relateInfo", relateInfo.NotNullOrTrimEmpty());
            parameters.Add("openId", openId.NotNullOrTrimEmpty());
            parameters.Add("cuid", clientTradeNo);
            var error = string.Empty;
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(this.urlWxpayMp, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "MpSaobeipay")
                .AddData("dogNo", dogNo)
                .AddData("posNo", posNo)
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)
                .AddData("type", payType)
                .AddData("openId", openId)
                .AddData("subapp", subapp)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            PayClientResponse jsonObj = null;
            try
            {
                jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
            }
            catch (Exception ex)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
            }
            if (jsonObj == null)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
            }

            if (jsonObj.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(jsonObj.ResultMsg);
            }
            return new Rslt<PayClientResponse>().BizSuccessRslt(jsonObj.ResultMsg, jsonObj);

        }

        /// <summary>
        /// 乐刷微信支付公众号
        /// </summary>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartLeshuapayMppay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string clientTradeNo = "", string posNo = "")
        {
            // Fixes payType to wxpay, original to true and redirUrl to an empty string, and leaves
            // subAppId at its empty default. The optional order is clientTradeNo, then posNo, and
            // there is no subapp argument on this wrapper.
            return StartLeshuapayMppay(dogNo, subject, body, totalFee, relateInfo, bizCode, openId, "wxpay", true, string.Empty, clientTradeNo, posNo);
        }

        /// <summary>
        /// 乐刷公众号支付
        /// </summary>
        /// <param name="payType">微信wxpay 支付宝alipay</param>
        /// <param name="original">是否返回原始报文</param>
        /// <param name="redirUrl">支付完成后跳转的地址</param>
        /// <param name="clientTradeNo">测试时自動创建交易号，第1次创建时可为空</param>
        private Rslt<PayClientResponse> StartLeshuapayMppay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string payType, bool original, string redirUrl, string clientTradeNo, string posNo, string subAppId = "")
        {
            // Leshua official-account worker posting ActionCmd mpleshuapay to urlWxpayMp. Besides
            // the usual order fields, it sends type, subapp taken from subAppId, redirUrl and the
            // original flag, all unsigned.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo.NotNullOrTrimEmpty());
            parameters.Add("subject", subject.NotNullOrTrimEmpty());
            parameters.Add("total", totalFee.NotNullOrTrimEmpty());
            parameters.Add("body", body.NotNullOrTrimEmpty());
            parameters.Add("relateInfo", relateInfo.NotNullOrTrimEmpty());
            parameters.Add("openId", openId.NotNullOrTrimEmpty());
            parameters.Add("cuid", clientTradeNo);
            var error = string.Empty;
            // original is sent as "y" when true and "n" when false. Since the only caller passes
            // true, requests from this class carry "y".
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(this.urlWxpayMp, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "mpleshuapay")
                .AddData("dogNo", dogNo)
                .AddData("posNo", posNo)
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)
                .AddData("type", payType)
                .AddData("openId", openId)
                .AddData("subapp", subAppId)
                .AddData("redirUrl", redirUrl)
                .AddData("original", original ? "y" : "n")
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            PayClientResponse jsonObj = null;
            try
            {
                jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
            }
            catch (Exception ex)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
            }
            if (jsonObj == null)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
            }

            if (jsonObj.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(jsonObj.ResultMsg);
            }
            return new Rslt<PayClientResponse>().BizSuccessRslt(jsonObj.ResultMsg, jsonObj);
        }

        /// <summary>
        /// 多啦宝微信支付公众号
        /// </summary>
        /// <param name="clientTradeNo">测试时自動创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartDuolabaopayMppay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string redirUrl = "", string posNo = "")
        {
            // Duolabao official-account payment built in place. It takes no openId but adds an
            // optional redirUrl, and posts ActionCmd mpduolabaopay to urlWxpayMp.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            // Unlike the other in-app requests, this signs the raw arguments and keys the related
            // info as member. That is the same set StartQrcode signs: dogNo, subject, total, body,
            // member, cuid. openId appears in neither the dictionary nor the form.
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo);
            parameters.Add("subject", subject);
            parameters.Add("total", totalFee);
            parameters.Add("body", body);
            parameters.Add("member", relateInfo);
            parameters.Add("cuid", clientTradeNo);
            var error = string.Empty;
            // redirUrl, posNo and biz_no are sent alongside the signed fields but are not part of
            // the sign.
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(this.urlWxpayMp, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "mpduolabaopay")
                .AddData("dogNo", dogNo)
                .AddData("posNo", posNo)
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)
                .AddData("redirUrl", redirUrl)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            PayClientResponse jsonObj = null;
            try
            {
                jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
            }
            catch (Exception ex)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
            }
            if (jsonObj == null)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
            }

            if (jsonObj.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(jsonObj.ResultMsg);
            }
            return new Rslt<PayClientResponse>().BizSuccessRslt(jsonObj.ResultMsg, jsonObj);
        }

        /// <summary>
        /// 直接支付，扫呗微信支付小程序
        /// </summary>
        /// <param name="clientTradeNo">测试时自動创建交易号，第1次创建时可为空</param>
        public Rslt<PayClientResponse> StartSaobeiWxMinipay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string clientTradeNo = "", string posNo = "", string subapp = "")
        {
            // Fixes payType to wxpay for the Saobei mini-program flow. The optional order is
            // clientTradeNo, posNo, subapp, and subapp is forwarded ahead of payType to match the
            // worker.
            return StartSaobeipayMinipay(dogNo, subject, body, totalFee, relateInfo, bizCode, openId, subapp, "wxpay", clientTradeNo, posNo);
        }

        /// <summary>
        /// 扫呗微信支付小程序
        /// </summary>
        /// <param name="payType">微信wxpay 支付宝alipay</param>
        /// <param name="clientTradeNo">测试时自動创建交易号，第1次创建时可为空</param>
        private Rslt<PayClientResponse> StartSaobeipayMinipay(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string openId, string subapp, string payType, string clientTradeNo, string posNo)
        {
            // Has the same request shape and signed set as StartSaobeipayMppay. In the form only
            // ActionCmd differs, MiniSaobeipay here, and it still posts to urlWxpayMp.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo.NotNullOrTrimEmpty());
            parameters.Add("subject", subject.NotNullOrTrimEmpty());
            parameters.Add("total", totalFee.NotNullOrTrimEmpty());
            parameters.Add("body", body.NotNullOrTrimEmpty());
            parameters.Add("relateInfo", relateInfo.NotNullOrTrimEmpty());
            parameters.Add("openId", openId.NotNullOrTrimEmpty());
            parameters.Add("cuid", clientTradeNo);
            var error = string.Empty;
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(this.urlWxpayMp, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "MiniSaobeipay")
                .AddData("dogNo", dogNo)
                .AddData("posNo", posNo)
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)
                .AddData("type", payType)
                .AddData("openId", openId)
                .AddData("subapp", subapp)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            PayClientResponse jsonObj = null;
            try
            {
                jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
            }
            catch (Exception ex)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
            }
            if (jsonObj == null)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
            }

            if (jsonObj.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(jsonObj.ResultMsg);
            }
            return new Rslt<PayClientResponse>().BizSuccessRslt(jsonObj.ResultMsg, jsonObj);
        }

        #endregion

        #region 二维码支付

        /// <summary>
        /// 支付宝二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartAlipayQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            // QR-code wrappers pass string.Empty as saobeiType for the Alipay, WeChat native and
            // Duolabao handlers. They pass wxpay or alipay for Saobei and Leshua, so the type
            // field carries string.Empty for channels that take no sub-type.
            return StartQrcode(this.urlAlipay, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, string.Empty, posNo, xml);
        }

        /// <summary>
        /// 微信二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartWxpayQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            return StartQrcode(this.urlWxpayNative, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, string.Empty, posNo, xml);
        }

        /// <summary>
        /// 多啦宝二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartDuolabaopayQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            return StartQrcode(this.urlDuolabaopay, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, string.Empty, posNo, xml);
        }

        /// <summary>
        /// 扫呗微信二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartSaobeipayWxQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            // Both Saobei QR-code methods use urlSaobeipay and differ only in the type value:
            // wxpay here, alipay in the sibling method.
            return StartQrcode(this.urlSaobeipay, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, "wxpay", posNo, xml);
        }

        /// <summary>
        /// 扫呗支付宝二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartSaobeipayAliQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            return StartQrcode(this.urlSaobeipay, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, "alipay", posNo, xml);
        }

        /// <summary>
        /// 乐刷支付宝二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartLeshuapayAliQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            // Leshua also passes its sub-type through saobeiType: alipay here and wxpay in the
            // next method.
            return StartQrcode(this.urlLeshuapay, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, "alipay", posNo, xml);
        }
        /// <summary>
        /// 乐刷微信二维码支付
        /// </summary>
        public Rslt<PayClientResponse> StartLeshuapayWxQrcode(string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string posNo = "", string xml = "")
        {
            return StartQrcode(this.urlLeshuapay, dogNo, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, "wxpay", posNo, xml);
        }

        /// <summary>
        /// 二维码支付
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        /// <param name="saobeiType">SAOBEI时使用,微信wxpay 支付宝alipay</param>
        private Rslt<PayClientResponse> StartQrcode(string url, string dogNo, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo, string saobeiType, string posNo, string xml = "")
        {
            // QR-code worker that posts ActionCmd QRCODE to the given url. After the trade-number
            // fallback it signs dogNo, subject, total, body, member and cuid, while biz_no, xml,
            // posNo and type go out unsigned.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo);
            parameters.Add("subject", subject);
            parameters.Add("total", totalFee);
            parameters.Add("body", body);
            parameters.Add("member", relateInfo);
            parameters.Add("cuid", clientTradeNo);
            var error = string.Empty;
            //biz_no付款商戶自订的订单号
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "QRCODE")
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)
                .AddData("dogNo", dogNo)
                .AddData("xml", xml)
                .AddData("posNo", posNo)
                .AddData("type", saobeiType)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }
            // As in StartQuery2, a non-blank xml is both sent in the form and used to switch reply
            // parsing to XmlHelper. A blank xml keeps JSON parsing.
            if (xml.IsNullOrTrimEmpty())
            {
                PayClientResponse res = null;
                try
                {
                    res = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
                }
                catch (Exception ex)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
                }
                if (res == null)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
                }

                if (res.ResultCode == 0)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(res.ResultMsg);
                }
                return new Rslt<PayClientResponse>().BizSuccessRslt(res.ResultMsg, res);

            }
            else
            {

                var error2 = string.Empty;
                // The callback is XmlHelper's only error signal here. error2 stays empty when
                // parsing succeeds, and only then is response read for ResultCode and ResultMsg.
                var response = XmlHelper.DeserializeObject<PayClientResponse>(value, (ex) =>
                    {
                        error2 = ex.Message;
                    });
                if (error2.IsNullOrTrimEmpty())
                {
                    // After parsing, ResultCode 0 means failure, as on the JSON branch.
                    if (response.ResultCode == 0)
                    {
                        return new Rslt<PayClientResponse>().BizErrorRslt(response.ResultMsg);
                    }
                    return new Rslt<PayClientResponse>().BizSuccessRslt(response.ResultMsg, response);
                }
                return new Rslt<PayClientResponse>().BizErrorRslt(error2);

            }

        }

        #endregion

        #region 条码支付
        /// <summary>
        /// 支付宝条码支付
        /// </summary>
        public Rslt<PayClientResponse> StartAlipayBarcode(string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            // Barcode wrappers cover six handlers, every URL except urlWxpayMp, and only choose
            // the url. dynamicId, report, posNo and xml pass straight through to StartBarcode.
            return StartBarcode(this.urlAlipay, dogNo, dynamicId, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 微信条码支付
        /// </summary>
        public Rslt<PayClientResponse> StartWxpayBarcode(string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartBarcode(this.urlWxpayNative, dogNo, dynamicId, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 多啦宝条码支付
        /// </summary>
        public Rslt<PayClientResponse> StartDuolabaopayBarcode(string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartBarcode(this.urlDuolabaopay, dogNo, dynamicId, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 扫呗条码支付
        /// </summary>
        public Rslt<PayClientResponse> StartSaobeipayBarcode(string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartBarcode(this.urlSaobeipay, dogNo, dynamicId, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 乐刷条码支付
        /// </summary>
        public Rslt<PayClientResponse> StartLeshuapayBarcode(string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartBarcode(this.urlLeshuapay, dogNo, dynamicId, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 随心付条码支付
        /// </summary>
        public Rslt<PayClientResponse> StartSuiXinFupayBarcode(string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartBarcode(this.urlSuiXinFupay, dogNo, dynamicId, subject, body, totalFee, relateInfo, bizCode, clientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 条码支付
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <param name="clientTradeNo">我方自动创建交易号，第1次创建时可为空</param>
        private Rslt<PayClientResponse> StartBarcode(string url, string dogNo, string dynamicId, string subject, string body, string totalFee, string relateInfo, string bizCode, string clientTradeNo, string report, string posNo, string xml = "")
        {
            // Barcode worker that posts ActionCmd BarCode with dynamicId plus the order fields.
            // The fallback cuid is generated before signing, so a retry with a blank clientTradeNo
            // is sent under a new cuid.
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }
            // This is the QR-code signed set plus dynamicId, so a different scanned code gives a
            // different sign. biz_no, posNo, xml and report stay unsigned.
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo);
            parameters.Add("dynamicId", dynamicId);
            parameters.Add("subject", subject);
            parameters.Add("total", totalFee);
            parameters.Add("body", body);
            parameters.Add("member", relateInfo);
            parameters.Add("cuid", clientTradeNo);

            var error = string.Empty;
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "BarCode")
                .AddData("dynamicId", dynamicId)
                .AddData("subject", subject)
                .AddData("total", totalFee)
                .AddData("body", body)
                .AddData("member", relateInfo)
                .AddData("cuid", clientTradeNo)
                .AddData("biz_no", bizCode)

                .AddData("dogNo", dogNo)
                .AddData("posNo", posNo)
                .AddData("xml", xml)
                .AddData("report", report)
                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }

            // Reply parsing follows the same xml switch as StartQrcode and StartQuery2. The JSON
            // path maps parse exceptions, a null result and ResultCode 0 to errors.
            if (xml.IsNullOrTrimEmpty())
            {

                PayClientResponse res = null;
                try
                {
                    res = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
                }
                catch (Exception ex)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
                }
                if (res == null)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
                }

                if (res.ResultCode == 0)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(res.ResultMsg);
                }
                return new Rslt<PayClientResponse>().BizSuccessRslt(res.ResultMsg, res);

            }
            else
            {

                var error2 = string.Empty;
                var response = XmlHelper.DeserializeObject<PayClientResponse>(value, (ex)=> { error2 = ex.Message; });
                if (error2.IsNullOrTrimEmpty())
                {
                    // After parsing, ResultCode 0 means failure, as on the JSON branch.
                    if (response.ResultCode == 0)
                    {
                        return new Rslt<PayClientResponse>().BizErrorRslt(response.ResultMsg);
                    }
                    return new Rslt<PayClientResponse>().BizSuccessRslt(response.ResultMsg, response);
                }
                return new Rslt<PayClientResponse>().BizErrorRslt(error2);
                
            }

        }
        #endregion

        #region 退款方法
        /// <summary>
        /// 支付宝退款
        /// </summary>
        public Rslt<PayClientResponse> StartAlipayRefund2(string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            // Refund wrappers cover the same six handlers as barcode and only pick the url.
            // refundAmount and refundReason are strings passed through untouched, so the caller
            // decides how the amount is formatted.
            return StartRefund2(this.urlAlipay, dogNo, refundAmount, refundReason, outTradeNo, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 微信退款
        /// </summary>
        public Rslt<PayClientResponse> StartWxpayRefund2(string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartRefund2(this.urlWxpayNative, dogNo, refundAmount, refundReason, outTradeNo, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 多啦宝退款
        /// </summary>
        public Rslt<PayClientResponse> StartDuolabaopayRefund2(string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartRefund2(this.urlDuolabaopay, dogNo, refundAmount, refundReason, outTradeNo, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 扫呗退款
        /// </summary>
        public Rslt<PayClientResponse> StartSaobeipayRefund2(string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartRefund2(this.urlSaobeipay, dogNo, refundAmount, refundReason, outTradeNo, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// 乐刷退款
        /// </summary>
        public Rslt<PayClientResponse> StartLeshuapayRefund2(string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartRefund2(this.urlLeshuapay, dogNo, refundAmount, refundReason, outTradeNo, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }


        /// <summary>
        /// 随心付退款
        /// </summary>
        public Rslt<PayClientResponse> StartSuiXinFupayRefund2(string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo = "", string queryClientTradeNo = "", string report = "", string posNo = "", string xml = "")
        {
            return StartRefund2(this.urlSuiXinFupay, dogNo, refundAmount, refundReason, outTradeNo, clientTradeNo, queryClientTradeNo, report, posNo, xml);
        }

        /// <summary>
        /// Refund worker that posts ActionCmd refund2. outTradeNo is sent as out,
        /// queryClientTradeNo as cuidold, and a blank clientTradeNo is replaced by a generated cuid
        /// for this request.
        /// </summary>
        private Rslt<PayClientResponse> StartRefund2(string url, string dogNo, string refundAmount, string refundReason, string outTradeNo, string clientTradeNo, string queryClientTradeNo, string report, string posNo, string xml = "")
        {
            if (clientTradeNo.IsNullOrTrimEmpty())
            {
                clientTradeNo = PayClientUtils.GenOutTradeNo();
            }

            // The signed set is dogNo, out, cuid, cuidold, amount and reason, so the refund amount
            // and reason both change the sign. xml, posNo and report are sent but unsigned.
            var parameters = new Dictionary<string, string>();
            parameters.Add("dogNo", dogNo);
            parameters.Add("out", outTradeNo);
            parameters.Add("cuid", clientTradeNo);
            parameters.Add("cuidold", queryClientTradeNo);
            parameters.Add("amount", refundAmount);
            parameters.Add("reason", refundReason);
            var error = string.Empty;
            // The form repeats each signed field under the same name and adds xml, posNo and
            // report. The command is the lower-case refund2, unlike Query2 and Query3.
            var value = SimpleHttpHelper.SyncPostSimpleFormRequest(url, SimpleHttpHelper.NewFormData()
                .AddData("ActionCmd", "refund2")
                .AddData("dogNo", dogNo)
                .AddData("xml", xml)
                .AddData("posNo", posNo)
                .AddData("out", outTradeNo)
                .AddData("cuid", clientTradeNo)
                .AddData("cuidold", queryClientTradeNo)
                .AddData("amount", refundAmount)
                .AddData("reason", refundReason)
                .AddData("report", report)

                .AddData("sign", MD5Helper.ComputeMD5Hash(PayClientUtils.GenSignLink(parameters, dogNo, DEFAULT_SIGNKEY)))
                , timeout: DEFAULT_TIMEOUT, whenError: (httpError) =>
                {
                    error = httpError.ErrorMessage;
                });

            this.RawResponse = value;

            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(error);
            }

            if (value.IsNullOrTrimEmpty())
            {
                return new Rslt<PayClientResponse>().BizErrorRslt("返回消息为空");
            }
            // Uses the same xml switch as the other workers: blank keeps JSON parsing, and
            // non-blank uses XmlHelper.
            if (xml.IsNullOrTrimEmpty())
            {

                PayClientResponse res = null;
                try
                {
                    res = Newtonsoft.Json.JsonConvert.DeserializeObject<PayClientResponse>(value);
                }
                catch (Exception ex)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(ex.Message);
                }
                if (res == null)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt("解析返回消息错误");
                }

                if (res.ResultCode == 0)
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(res.ResultMsg);
                }
                return new Rslt<PayClientResponse>().BizSuccessRslt(res.ResultMsg, res);

            }
            else
            {
                var error2 = string.Empty;
                // An XML parse message reported through the callback becomes the returned error
                // text. Otherwise the ResultCode check below decides between a refund error and
                // success.
                var response = XmlHelper.DeserializeObject<PayClientResponse>(value, (ex) => { error2 = ex.Message; });
                if (error2.IsNullOrTrimEmpty())
                {
                    
                    // After parsing, ResultCode 0 means the refund failed, as on the JSON branch.
                    if (response.ResultCode == 0)
                    {
                        return new Rslt<PayClientResponse>().BizErrorRslt(response.ResultMsg);
                    }
                    return new Rslt<PayClientResponse>().BizSuccessRslt(response.ResultMsg, response);
                }
                else
                {
                    return new Rslt<PayClientResponse>().BizErrorRslt(error2);
                }

            }
        }
        #endregion
    }
}
