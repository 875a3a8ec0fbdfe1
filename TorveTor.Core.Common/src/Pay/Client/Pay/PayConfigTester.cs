using Newtonsoft.Json;
using TorveTor.Core.Common.Pay.BaseModel;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay.CommonTool.Http;
using TorveTor.Core.Common.Pay.Model;
using System;

namespace TorveTor.Core.Common.Pay.Client.Pay
{
    /// <summary>
    /// 收款客户端测试类(直接调用)
    /// </summary>
    public static class PayConfigTester
    {
        /// <summary>
        /// Each host is read from appSettings once, when the class is first used, and falls back to
        /// the built-in name when the key is absent; as static readonly fields they do not see
        /// later config changes.
        /// </summary>
        private static readonly string HOST_DALLERIA = System.Configuration.ConfigurationManager.AppSettings["PayTestHostDalleria"] ?? "www.shop-one.example";
        /// <summary>
        /// Test and live hosts sit side by side; nothing in this class picks between them, so the
        /// caller decides which one to pass as host.
        /// </summary>
        private static readonly string HOST_DALLERIA_TEST = System.Configuration.ConfigurationManager.AppSettings["PayTestHostDalleriaTest"] ?? "test.shop-one.example";

        private static readonly string HOST_SOLMEREL = System.Configuration.ConfigurationManager.AppSettings["PayTestHostSolmerel"] ?? "www.shop-two.example";
        private static readonly string HOST_SOLMEREL_TEST = System.Configuration.ConfigurationManager.AppSettings["PayTestHostSolmerelTest"] ?? "test.shop-two.example";

        /// <summary>
        /// Pay hosts are separate from the site hosts above, but any of them can be passed as host,
        /// because every call only formats it into BASE_URL.
        /// </summary>
        private static readonly string HOST_PAY_SOLMEREL = System.Configuration.ConfigurationManager.AppSettings["PayTestHostPaySolmerel"] ?? "pay.shop-two.example";
        private static readonly string HOST_PAY_SOLMEREL_TEST = System.Configuration.ConfigurationManager.AppSettings["PayTestHostPaySolmerelTest"] ?? "paytest.shop-two.example";

        /// <summary>
        /// There is a live site host for this group but no matching site test host; the pay host
        /// has both.
        /// </summary>
        private static readonly string HOST_GALNEVAN = System.Configuration.ConfigurationManager.AppSettings["PayTestHostGalnevan"] ?? "www.shop-three.example";
        private static readonly string HOST_PAY_GALNEVAN = System.Configuration.ConfigurationManager.AppSettings["PayTestHostPayGalnevan"] ?? "pay.shop-three.example";
        private static readonly string HOST_PAY_GALNEVAN_TEST = System.Configuration.ConfigurationManager.AppSettings["PayTestHostPayGalnevanTest"] ?? "paytest.shop-three.example";

        #region const

        /// <summary>
        /// Fixed order text sent with every QR-code and barcode test payment, so test orders share
        /// one subject and body.
        /// </summary>
        private const string SUBJECT = "测试标题";
        private const string BODY = "测试详细";
        /// <summary>
        /// The amount is passed as a string in every payment call; 0.01 keeps each test charge at
        /// one hundredth of a unit.
        /// </summary>
        private const string TOTAL_FEE = "0.01";

        #endregion

        #region gen baseUrl

        /// <summary>
        /// Composite format whose only placeholder is the host. GetPayClient and the BaseUrl*
        /// properties share it, so changing it moves every PayClient request at once.
        /// </summary>
        private const string BASE_URL = "http://{0}/pay";

        /// <summary>
        /// These read-only views expose the configured hosts, so callers can pick a target without
        /// reading appSettings; Host51Pos* and HostPay51Pos* return the HOST_SOLMEREL fields as
        /// written.
        /// </summary>
        public static string HostDalleriaTest { get { return HOST_DALLERIA_TEST; } }

        public static string HostDalleria { get { return HOST_DALLERIA; } }

        public static string Host51PosTest { get { return HOST_SOLMEREL_TEST; } }

        public static string Host51Pos { get { return HOST_SOLMEREL; } }

        public static string HostGalneVan { get { return HOST_GALNEVAN; } }

        public static string HostPay51Pos { get { return HOST_PAY_SOLMEREL; } }

        public static string HostPay51PosTest { get { return HOST_PAY_SOLMEREL_TEST; } }

        public static string HostPayGalneVan { get { return HOST_PAY_GALNEVAN; } }

        public static string HostPayGalneVanTest { get { return HOST_PAY_GALNEVAN_TEST; } }

        /// <summary>
        /// Formatted on every read rather than stored, so each access builds a new string; it
        /// equals the base URL that GetPayClient would build for the same host.
        /// </summary>
        public static string BaseUrlDalleria { get { return string.Format(BASE_URL, HOST_DALLERIA); } }

        public static string BaseUrl51Pos { get { return string.Format(BASE_URL, HOST_SOLMEREL); } }

        public static string BaseUrlGalneVan { get { return string.Format(BASE_URL, HOST_GALNEVAN); } }

        /// <summary>
        /// Only the pay hosts of this group have a BaseUrl for both live and test; the other test
        /// hosts get no BaseUrl property.
        /// </summary>
        public static string BaseUrlPay51Pos { get { return string.Format(BASE_URL, HOST_PAY_SOLMEREL); } }

        public static string BaseUrlPay51PosTest { get { return string.Format(BASE_URL, HOST_PAY_SOLMEREL_TEST); } }

        #endregion

        #region qrcode

        /// <summary>
        /// 微信（乐刷）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">乐刷机商注册码</param>
        /// <param name="warehouseId">乐刷机商唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartLeshuapayWxQrcode(string host, int tAccount, string warehouseId)
        {

            // Turns the account and warehouse into an authorization code with DogUtil.GenSaaSDog,
            // then defers to the dogNo overload, so both overloads send the same request.
            return StartLeshuapayWxQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        /// 微信（乐刷）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartLeshuapayWxQrcode(string host, string dogNo)
        {
            // The raw client reply is not returned. Process keeps only its message and, on
            // success, ResultVal.PicUrl as Data, so callers get the QR-code image location
            // directly.
            var rslt = GetPayClient(host).StartLeshuapayWxQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        /// <summary>
        /// 支付宝（乐刷）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">乐刷机商注册码</param>
        /// <param name="warehouseId">乐刷机商唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartLeshuapayAliQrcode(string host, int tAccount, string warehouseId)
        {

            // Same route as the other tAccount overloads: the code from DogUtil.GenSaaSDog feeds
            // the dogNo overload below.
            return StartLeshuapayAliQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        ///支付宝（乐刷）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartLeshuapayAliQrcode(string host, string dogNo)
        {
            // Only the channel method differs from the other QR-code calls; subject, body and
            // amount are the shared constants.
            var rslt = GetPayClient(host).StartLeshuapayAliQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        /// <summary>
        /// 微信（扫呗）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">扫呗注册码</param>
        /// <param name="warehouseId">扫呗唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartSaobeipayWxQrcode(string host, int tAccount, string warehouseId)
        {

            // Delegates through DogUtil.GenSaaSDog to the dogNo overload, so any change to request
            // building only needs to happen there.
            return StartSaobeipayWxQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        /// 微信（扫呗）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartSaobeipayWxQrcode(string host, string dogNo)
        {
            // Process reports ResultCode 0 as an error carrying ResultMsg, and any other code as
            // success carrying the picture URL.
            var rslt = GetPayClient(host).StartSaobeipayWxQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        /// <summary>
        /// 支付宝（扫呗）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">扫呗注册码</param>
        /// <param name="warehouseId">扫呗唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartSaobeipayAliQrcode(string host, int tAccount, string warehouseId)
        {

            // Same tAccount-to-dogNo conversion as the other QR-code overloads.
            return StartSaobeipayAliQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        ///支付宝（扫呗）二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartSaobeipayAliQrcode(string host, string dogNo)
        {
            var rslt = GetPayClient(host).StartSaobeipayAliQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        /// <summary>
        /// 多啦宝二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">多啦宝注册码</param>
        /// <param name="warehouseId">多啦宝唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartDuolabaopayQrcode(string host, int tAccount, string warehouseId)
        {

            // The authorization code is rebuilt on every call; nothing is cached between tests.
            return StartDuolabaopayQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        ///多啦宝二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartDuolabaopayQrcode(string host, string dogNo)
        {
            // The reply goes through the same Process mapping as the other QR-code channels.
            var rslt = GetPayClient(host).StartDuolabaopayQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        /// <summary>
        /// 支付宝二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">支付宝注册码</param>
        /// <param name="warehouseId">支付宝唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartAlipayQrcode(string host, int tAccount, string warehouseId)
        {

            // Converts account and warehouse to a code and defers to the dogNo overload.
            return StartAlipayQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        ///支付宝二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartAlipayQrcode(string host, string dogNo)
        {
            var rslt = GetPayClient(host).StartAlipayQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        /// <summary>
        /// 微信二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="tAccount">微信注册码</param>
        /// <param name="warehouseId">微信唯一仓库码</param>
        /// <returns></returns>
        public static Rslt<string> StartWxpayQrcode(string host, int tAccount, string warehouseId)
        {

            // Converts account and warehouse to a code and defers to the dogNo overload.
            return StartWxpayQrcode(host, DogUtil.GenSaaSDog(tAccount, warehouseId));
        }

        /// <summary>
        ///微信二维码收款
        /// </summary>
        /// <param name="host">域名</param>
        /// <param name="dogNo">授权码</param>
        /// <returns></returns>
        public static Rslt<string> StartWxpayQrcode(string host, string dogNo)
        {
            // The QR-code result is produced by the shared Process mapping, like every other
            // QR-code channel here.
            var rslt = GetPayClient(host).StartWxpayQrcode(dogNo, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, "", "", "");
            return Process(rslt);
        }

        #endregion

        #region barcode

        #region 扫码详细

        /// <summary>
        /// 多啦宝扫码+自动查询
        /// </summary>
        public static void StartDuolabaopayBarcodeAndQuery2(string host, string dogNo, string dynamicId, Action<Rslt<string>> resp, Func<bool> shouldStop, bool report)
        {
            // Pairs the channel's barcode call with its query call. Everything runs on the
            // caller's thread, so this can block for sixteen one-second sleeps plus request time,
            // and it reports only through resp.
            StartBarcodeAndQuery2(host, dogNo, dynamicId, resp, shouldStop, StartDuolabaopayBarcode, StartDuolabaopayQuery2, report);
        }

        /// <summary>
        /// 微信扫码+自动查询
        /// </summary>
        public static void StartWxpayBarcodeAndQuery2(string host, string dogNo, string dynamicId, Action<Rslt<string>> resp, Func<bool> shouldStop, bool report)
        {
            // Same polling flow as the other channels, with the Wxpay barcode and query methods
            // plugged in.
            StartBarcodeAndQuery2(host, dogNo, dynamicId, resp, shouldStop, StartWxpayBarcode, StartWxpayQuery2, report);
        }

        /// <summary>
        /// 支付宝扫码+自动查询
        /// </summary>
        public static void StartAlipayBarcodeAndQuery2(string host, string dogNo, string dynamicId, Action<Rslt<string>> resp, Func<bool> shouldStop, bool report)
        {
            // Same polling flow, with the Alipay barcode and query methods plugged in.
            StartBarcodeAndQuery2(host, dogNo, dynamicId, resp, shouldStop, StartAlipayBarcode, StartAlipayQuery2, report);
        }

        /// <summary>
        /// 扫呗扫码+自动查询
        /// </summary>
        public static void StartSaobeipayBarcodeAndQuery2(string host, string dogNo, string dynamicId, Action<Rslt<string>> resp, Func<bool> shouldStop, bool report)
        {
            // Same polling flow, with the Saobeipay barcode and query methods plugged in.
            StartBarcodeAndQuery2(host, dogNo, dynamicId, resp, shouldStop, StartSaobeipayBarcode, StartSaobeipayQuery2, report);
        }

        /// <summary>
        /// 乐刷扫码+自动查询
        /// </summary>
        public static void StartLeshuapayBarcodeAndQuery2(string host, string dogNo, string dynamicId, Action<Rslt<string>> resp, Func<bool> shouldStop, bool report)
        {
            // Same polling flow, with the Leshuapay barcode and query methods plugged in.
            StartBarcodeAndQuery2(host, dogNo, dynamicId, resp, shouldStop, StartLeshuapayBarcode, StartLeshuapayQuery2, report);
        }

        #endregion

        #region private

        /// <summary>
        /// Runs one barcode payment, then polls its order until it is paid, stopped or out of
        /// retries. Every exit path invokes resp once, when resp is set, with a Rslt&lt;string&gt;
        /// whose Data is null, so callers learn the outcome only from the success flag and message.
        /// </summary>
        private static void StartBarcodeAndQuery2(string host, string dogNo, string dynamicId, Action<Rslt<string>> resp, Func<bool> shouldStop, Func<string, string, string, bool, Rslt<PayClientResponse>> barcodeFunc, Func<string, string, string, bool, Rslt<PayClientResponse>> query2Func, bool report)
        {
            // The report flag reaches both the barcode call here and each query below, so one run
            // is reported consistently.
            var barcode = barcodeFunc?.Invoke(host, dogNo, dynamicId, report);

            // A failed barcode call ends the run before any polling. The barcode methods also fail
            // on ResultCode 0, so that case arrives here too.
            if (!barcode.IsDefaultBizSuccess)
            {
                resp?.Invoke(new Rslt<string>().BizErrorRslt(barcode.Message, null));

                return;
            }

            // When NeedClientCheck is false, the barcode reply is reported as success straight
            // away and no query is made.
            if (barcode.Data.NeedClientCheck == false)
            {
                resp?.Invoke(new Rslt<string>().BizSuccessRslt(barcode.Message, null));

                return;
            }

            // The order number from the barcode reply is the key for every later query; it is read
            // once and never refreshed.
            var outTradeNo = barcode.Data.ResultVal.OutTradeNo;

            // i counts the queries made so far and drives the retry limit below.
            int i = 0;
            Rslt<PayClientResponse> query2 = null;

            while (true)
            {
                try
                {
                    // Waits one second before each query, including the first, so the order has
                    // time to settle. An exception here, such as ThreadInterruptedException, ends
                    // the run as an error.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    resp?.Invoke(new Rslt<string>().BizErrorRslt(ex.Message, null));

                    return;
                }

                // Checked after the wait and before each query, so a stop request takes effect
                // within about a second. A null shouldStop gives null, which is not true, so
                // polling goes on.
                if (shouldStop?.Invoke() == true)
                {
                    resp?.Invoke(new Rslt<string>().BizErrorRslt("已停止查询", null));

                    return;
                }

                i++;

                // Each query reuses the same host, code and order number; only the reply changes
                // between rounds.
                query2 = query2Func?.Invoke(host, dogNo, outTradeNo, report);

                // Both a successful call and IsPaySuccess true are required. A null ResultVal
                // counts as not yet paid, and polling continues.
                if (query2.IsDefaultBizSuccess && query2.Data.ResultVal?.IsPaySuccess == true)
                {
                    resp?.Invoke(new Rslt<string>().BizSuccessRslt(query2.Message, null));

                    return;
                }

                // i is 1 on the first query, so i > 15 first holds on the sixteenth; that unpaid
                // sixteenth query is the last one made.
                if (i > 15)
                {
                    if (query2.IsDefaultBizSuccess && query2.Data.ResultVal?.IsPaySuccess == true)
                    {
                        resp?.Invoke(new Rslt<string>().BizSuccessRslt(query2.Message, null));

                        return;
                    }

                    // The last query's message is kept, with the retry-limit note appended, so the
                    // caller sees the reply of the final attempt.
                    resp?.Invoke(new Rslt<string>().BizErrorRslt(query2.Message + "（重试次数已达最大值）", null));

                    return;
                }
            }
        }


        #region ali

        /// <summary>
        /// 支付宝扫码
        /// </summary>
        public static Rslt<PayClientResponse> StartAlipayBarcode(string host, string dogNo, string dynamicId, bool report = false)
        {
            // report true sends "y" in its slot and false sends an empty string; the other
            // optional arguments stay empty.
            var rslt = GetPayClient(host).StartAlipayBarcode(dogNo, dynamicId, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, string.Empty, report ? "y" : "", "", "");

            // A failed call keeps the client's Data on the error result, so callers can still
            // inspect the raw response.
            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            // ResultCode 0 is treated as failure with ResultMsg as the message; any other value is
            // success, whose message comes from ResultVal.
            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        #endregion

        #region dlb

        /// <summary>
        /// 多啦宝扫码
        /// </summary>
        public static Rslt<PayClientResponse> StartDuolabaopayBarcode(string host, string dogNo, string dynamicId, bool report = false)
        {
            // Same three-step mapping as StartAlipayBarcode: call failure, then ResultCode 0, then
            // success. Data is carried on every outcome.
            var rslt = GetPayClient(host).StartDuolabaopayBarcode(dogNo, dynamicId, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, string.Empty, report ? "y" : "", "", "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        #endregion

        #region wx

        /// <summary>
        /// 微信扫码
        /// </summary>
        public static Rslt<PayClientResponse> StartWxpayBarcode(string host, string dogNo, string dynamicId, bool report = false)
        {
            // Follows the same three-step mapping, so StartBarcodeAndQuery2 can treat every
            // channel alike.
            var rslt = GetPayClient(host).StartWxpayBarcode(dogNo, dynamicId, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, string.Empty, report ? "y" : "", "", "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        #endregion

        #region saobei

        /// <summary>
        /// 扫呗扫码
        /// </summary>
        public static Rslt<PayClientResponse> StartSaobeipayBarcode(string host, string dogNo, string dynamicId, bool report = false)
        {
            // Same mapping as the other barcode methods; its Data.NeedClientCheck and
            // ResultVal.OutTradeNo drive the polling loop.
            var rslt = GetPayClient(host).StartSaobeipayBarcode(dogNo, dynamicId, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, string.Empty, report ? "y" : "", "", "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        #endregion

        #region leshua

        /// <summary>
        /// 乐刷扫码
        /// </summary>
        public static Rslt<PayClientResponse> StartLeshuapayBarcode(string host, string dogNo, string dynamicId, bool report = false)
        {
            // Same mapping as the other barcode methods; success requires a nonzero ResultCode.
            var rslt = GetPayClient(host).StartLeshuapayBarcode(dogNo, dynamicId, SUBJECT, BODY, TOTAL_FEE, string.Empty, string.Empty, string.Empty, report ? "y" : "", "", "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        #endregion

        #endregion

        #endregion

        #region query2

        /// <summary>
        /// 支付宝查询
        /// </summary>
        public static Rslt<PayClientResponse> StartAlipayQuery2(string host, string dogNo, string outTradeNo, bool report = false)
        {
            // Query results are returned unwrapped, with no ResultCode check, so
            // StartBarcodeAndQuery2 checks IsDefaultBizSuccess and IsPaySuccess itself.
            return GetPayClient(host).StartAlipayQuery2(dogNo, outTradeNo, "", "", report ? "y" : "", "", "");
        }

        /// <summary>
        /// 多啦宝查询
        /// </summary>
        public static Rslt<PayClientResponse> StartDuolabaopayQuery2(string host, string dogNo, string outTradeNo, bool report = false)
        {
            // Returns the client result as is, like the other query methods.
            return GetPayClient(host).StartDuolabaopayQuery2(dogNo, outTradeNo, "", "", report ? "y" : "", "", "");
        }

        /// <summary>
        /// 微信查询
        /// </summary>
        public static Rslt<PayClientResponse> StartWxpayQuery2(string host, string dogNo, string outTradeNo, bool report = false)
        {
            return GetPayClient(host).StartWxpayQuery2(dogNo, outTradeNo, "", "", report ? "y" : "", "", "");
        }

        /// <summary>
        /// 扫呗查询
        /// </summary>
        public static Rslt<PayClientResponse> StartSaobeipayQuery2(string host, string dogNo, string outTradeNo, bool report = false)
        {
            return GetPayClient(host).StartSaobeipayQuery2(dogNo, outTradeNo, "", "", report ? "y" : "", "", "");
        }

        /// <summary>
        /// 乐刷聚合查询
        /// </summary>
        public static Rslt<PayClientResponse> StartLeshuapayQuery2(string host, string dogNo, string outTradeNo, bool report = false)
        {
            // The report flag maps to "y" or an empty string, as in the barcode calls.
            return GetPayClient(host).StartLeshuapayQuery2(dogNo, outTradeNo, "", "", report ? "y" : "", "", "");
        }

        #endregion

        #region refund

        /// <summary>
        /// 微信退款
        /// </summary>
        public static Rslt<PayClientResponse> StartWxpayRefund(string host, string dogNo, string refundAmount, string outTradeNo, bool report = false, string posNo = "")
        {
            // The refund reason is fixed text. The amount string and posNo are passed through
            // unchanged, and posNo defaults to empty.
            var rslt = GetPayClient(host).StartWxpayRefund2(dogNo, refundAmount, "测试退款", outTradeNo, string.Empty, string.Empty, report ? "y" : "", posNo, "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            // Writes the result message to the console before the ResultCode check, so it appears
            // for both outcomes.
            Console.WriteLine(clientRsp.ResultMsg);

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        /// <summary>
        /// 多啦宝退款
        /// </summary>
        public static Rslt<PayClientResponse> StartDuolabaopayRefund(string host, string dogNo, string refundAmount, string outTradeNo, bool report = false, string posNo = "")
        {
            // Same mapping as the payment calls: call failure, then ResultCode 0, then success
            // with ResultVal's message.
            var rslt = GetPayClient(host).StartDuolabaopayRefund2(dogNo, refundAmount, "测试退款", outTradeNo, string.Empty, string.Empty, report ? "y" : "", posNo, "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        /// <summary>
        /// 乐刷退款
        /// </summary>
        public static Rslt<PayClientResponse> StartLeshuapayRefund(string host, string dogNo, string refundAmount, string outTradeNo, bool report = false, string posNo = "")
        {
            // Same refund flow, with the fixed reason and the report flag mapped to "y" or empty.
            var rslt = GetPayClient(host).StartLeshuapayRefund2(dogNo, refundAmount, "测试退款", outTradeNo, string.Empty, string.Empty, report ? "y" : "", posNo, "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        /// <summary>
        /// 扫呗退款
        /// </summary>
        public static Rslt<PayClientResponse> StartSaobeipayRefund(string host, string dogNo, string refundAmount, string outTradeNo, bool report = false, string posNo = "")
        {
            // Same refund flow and result mapping as the other channels.
            var rslt = GetPayClient(host).StartSaobeipayRefund2(dogNo, refundAmount, "测试退款", outTradeNo, string.Empty, string.Empty, report ? "y" : "", posNo, "");

            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(rslt.Message, rslt.Data);
            }

            var clientRsp = rslt.Data;

            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<PayClientResponse>().BizErrorRslt(clientRsp.ResultMsg, rslt.Data);
            }

            return new Rslt<PayClientResponse>().BizSuccessRslt(clientRsp.ResultVal.Message, rslt.Data);
        }

        #endregion

        #region private

        /// <summary>
        /// Shared tail of every QR-code call: call failure first, then ResultCode 0, then success
        /// carrying ResultVal.PicUrl as Data. Error results carry no data.
        /// </summary>
        private static Rslt<string> Process(Rslt<PayClientResponse> rslt)
        {
            if (rslt.IsDefaultBizSuccess == false)
            {
                return new Rslt<string>().BizErrorRslt(rslt.Message, null);
            }
            var clientRsp = rslt.Data;
            if (clientRsp.ResultCode == 0)
            {
                return new Rslt<string>().BizErrorRslt(clientRsp.ResultMsg, null);
            }

            return new Rslt<string>().BizSuccessRslt(clientRsp.ResultVal.Message, clientRsp.ResultVal.PicUrl);
        }

        private static PayClient GetPayClient(string host)
        {
            var baseUrl = string.Format(BASE_URL, host);

            var payClient = new PayClient(baseUrl);

            return payClient;
        }

        #endregion

        #region clear config cache

        /// <summary>
        /// 清除微信配置缓存
        /// </summary>
        public static Rslt<string> ClearWxpayConfigCache(string host, string dogNo)
        {
            // Each public clear method differs only in the channel code it passes to ClearCache.
            return ClearCache(host, dogNo, "wx");
        }

        /// <summary>
        /// 清除支付宝配置缓存
        /// </summary>
        public static Rslt<string> ClearAlipayConfigCache(string host, string dogNo)
        {
            return ClearCache(host, dogNo, "ali");
        }

        /// <summary>
        /// 清除多啦宝配置缓存
        /// </summary>
        public static Rslt<string> ClearDuolabaopayConfigCache(string host, string dogNo)
        {
            return ClearCache(host, dogNo, "dlb");
        }

        /// <summary>
        /// 清除扫呗配置缓存
        /// </summary>
        public static Rslt<string> ClearSaobeipayConfigCache(string host, string dogNo)
        {
            return ClearCache(host, dogNo, "lcsb");
        }

        /// <summary>
        /// 清除乐刷配置缓存
        /// </summary>
        public static Rslt<string> ClearLeshuapayConfigCache(string host, string dogNo)
        {
            return ClearCache(host, dogNo, "leshua");
        }

        /// <summary>
        /// Sends act=pay-config-update for one channel and authorization code to the host's cache
        /// page, then reads back a JSON Rslt&lt;string&gt;. Each failure stage maps to its own
        /// error message.
        /// </summary>
        private static Rslt<string> ClearCache(string host, string dogNo, string channel)
        {
            var url = @"http://" + host + @"/pay/cache.aspx?act=pay-config-update&channel=" + channel + @"&dogno=" + dogNo;

            // Filled only by the error callback below; if it is still empty after the call, no
            // HTTP error was reported.
            string error = string.Empty;

            var result = SimpleHttpHelper.SyncGetRequest(url, null, false, 6000, false, null, null, null, null, httpError =>
            {
                error = httpError.ErrorMessage;
            });

            // An HTTP error takes priority over any body that came back.
            if (!error.IsNullOrTrimEmpty())
            {
                return new Rslt<string>().BizErrorRslt(error, null);
            }

            // Blank or whitespace-only replies are rejected before parsing.
            if (result.IsNullOrTrimEmpty())
            {
                return new Rslt<string>().BizErrorRslt("返回消息为空", null);
            }

            Rslt<string> rsp = null;

            try
            {
                // Malformed JSON throws here and becomes an error carrying the exception message.
                // A literal null body deserialises to null and is caught next.
                rsp = JsonConvert.DeserializeObject<Rslt<string>>(result);
            }
            catch (Exception ex)
            {
                return new Rslt<string>().BizErrorRslt(ex.Message, null);
            }

            if (rsp == null)
            {
                return new Rslt<string>().BizErrorRslt("解析返回消息错误", result);
            }

            // From here on the raw response text is kept as Data for both outcomes, while the
            // message comes from the parsed reply.
            if (!rsp.IsDefaultBizSuccess)
            {
                return new Rslt<string>().BizErrorRslt(rsp.Message, result);
            }

            return new Rslt<string>().BizSuccessRslt(rsp.Message, result);
        }

        #endregion
    }
}
