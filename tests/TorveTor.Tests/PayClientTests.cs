/*
 * Tests scan-code payment requests against a loopback HTTP server that answers both the route
 * lookup and the pay calls. PayClientRouter posts the account to the route handler and takes the
 * pay host from the URL in its Data. The PayClient it returns posts forms signed with an MD5 over
 * sorted, lower-cased fields. The tests check the paths, fields and signatures the server
 * received, and that failed lookups, unpaid answers and a dead port come back as failed results.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using TorveTor.Core.Common.Pay.Client.Pay;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// Scan-code payment on the TorveTor.Core.Common side: the router asks the master route handler for the pay host, and
    /// PayClient posts signed forms to that host. Both servers are one HttpListener on 127.0.0.1.
    /// </summary>
    public class PayClientTests
    {
        [Fact]
        public void ScanCodePayGoesSignedToTheRoutedGateway()
        {
            // The route handler's answer names this same listener as pay host via {port}; every
            // other path gets a successful pay answer with trade number T900.
            using (var gw = new LoopbackGateway(path => path.EndsWith("RouteHandler.ashx")
                ? "{\"IsDefaultBizSuccess\":true,\"Message\":\"\",\"Data\":\"http://127.0.0.1:{port}\"}"
                : "{\"ResultCode\":1,\"ResultMsg\":\"支付成功\",\"ResultVal\":{\"OutTradeNo\":\"T900\"}}"))
            {
                var router = new PayClientRouter();
                var rslt = router.GetPayClient(12).StartWxpayBarcode("12-A1", "134567890123456789", "本店结账", "本店结账-10.00", "10.00", "", "", "C100");

                Assert.True(rslt.IsDefaultBizSuccess);
                Assert.Equal("T900", rslt.Data.ResultVal.OutTradeNo);
                // PayHost keeps only the host and port of the routed URL.
                Assert.Equal("127.0.0.1:" + gw.Port, router.PayHost);
                // The route lookup arrives first, then the pay form.
                var route = gw.Requests[0];
                Assert.Equal("/handler/RouteHandler.ashx", route.Path);
                Assert.Equal("12", route.Form["tAccount"]);
                var pay = gw.Requests[1];
                Assert.Equal("/pay/WxNativePay.ashx", pay.Path);
                Assert.Equal("BarCode", pay.Form["ActionCmd"]);
                Assert.Equal("134567890123456789", pay.Form["dynamicId"]);
                Assert.Equal("10.00", pay.Form["total"]);
                // The signature covers the fields sorted by name, with names and values
                // lower-cased (C100 becomes c100, 12-A1 becomes 12-a1), an empty member field
                // kept, and the key appended last.
                Assert.Equal(Md5("body=本店结账-10.00&cuid=c100&dogno=12-a1&dynamicid=134567890123456789&member=&subject=本店结账&total=10.00&key=YOUR_SIGN_KEY"),
                    pay.Form["sign"]);
            }
        }

        [Fact]
        public void UnpaidQueryAnswerIsAFailedResult()
        {
            using (var gw = new LoopbackGateway(path => "{\"ResultCode\":0,\"ResultMsg\":\"订单未支付\"}"))
            {
                // The client is built straight on the listener's pay/ path, bypassing the router,
                // so the query is the only request.
                var rslt = new PayClient(gw.BaseUrl + "pay/").StartAlipayQuery2("12-A1", "T900", "C101", "C100");

                Assert.False(rslt.IsDefaultBizSuccess);
                Assert.Equal("订单未支付", rslt.Message);
                var query = gw.Requests.Single();
                Assert.Equal("/pay/Alipay.ashx", query.Path);
                Assert.Equal("Query2", query.Form["ActionCmd"]);
                Assert.Equal("C100", query.Form["cuidold"]);
                Assert.Equal(Md5("cuid=c101&cuidold=c100&dogno=12-a1&out=t900&key=YOUR_SIGN_KEY"), query.Form["sign"]);
            }
        }

        [Fact]
        public void UnreachableGatewayIsAFailedResult()
        {
            // Nothing listens on a freshly freed port, so the post fails to connect and the client
            // must turn that into a failed result with a message.
            var rslt = new PayClient("http://127.0.0.1:" + LoopbackGateway.FreePort() + "/pay/").StartWxpayQuery3("12-A1", "T900");

            Assert.False(rslt.IsDefaultBizSuccess);
            Assert.False(string.IsNullOrEmpty(rslt.Message));
        }

        [Fact]
        public void FailedRouteLookupKeepsTheDefaultPayHost()
        {
            using (var gw = new LoopbackGateway(path => "{\"IsDefaultBizSuccess\":false,\"Message\":\"未配置\"}"))
            {
                var router = new PayClientRouter();
                router.GetPayClient(12);

                // A lookup answered with IsDefaultBizSuccess false leaves RouteHost null and
                // PayHost at the configured host or its built-in default, and no pay request
                // follows.
                Assert.Null(router.RouteHost);
                Assert.Equal(ConfigurationManager.AppSettings["PayGatewayHost"] ?? "pay.vendor.example", router.PayHost);
                Assert.Single(gw.Requests);
            }
        }

        /// <summary>Lower-case hex MD5 of the UTF-8 text, as the gateway checks signatures.</summary>
        internal static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                // x2 writes each of the 16 hash bytes as two lower-case hex digits, giving 32
                // characters.
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>
    /// One HttpListener on 127.0.0.1 standing in for both the master route handler and the pay
    /// gateway; PayMasterRouteUrl (read per call) is pointed at it. "{port}" in an answer becomes
    /// the listener's port.
    /// </summary>
    sealed class LoopbackGateway : IDisposable
    {
        public sealed class Request
        {
            public string Path;
            public NameValueCollection Form;
        }

        readonly HttpListener listener = new HttpListener();
        readonly Func<string, string> answer;
        /// <summary>
        /// Filled by the Serve thread under a lock, in arrival order; tests read it after their
        /// synchronous call returns.
        /// </summary>
        public readonly List<Request> Requests = new List<Request>();
        public readonly int Port;
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public LoopbackGateway(Func<string, string> answer)
        {
            this.answer = answer;
            // The master server's route URL is a setting (App.config points it at 127.0.0.1): listen there.
            Port = new Uri(ConfigurationManager.AppSettings["PayMasterRouteUrl"]).Port;
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            // Serve runs on a pool thread, blocking in GetContext, so the constructor returns at
            // once.
            Task.Run(() => Serve());
        }

        public static int FreePort()
        {
            // Binding port 0 lets the system pick a free loopback port, which is read back and
            // released.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Dispose closes the listener, which ends the loop.
                try { ctx = listener.GetContext(); } catch { return; }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                // The body is parsed as a UTF-8 URL-encoded form, which is how the tests read the
                // posted fields.
                lock (Requests) Requests.Add(new Request { Path = ctx.Request.Url.AbsolutePath, Form = HttpUtility.ParseQueryString(body, Encoding.UTF8) });
                var bytes = Encoding.UTF8.GetBytes(answer(ctx.Request.Url.AbsolutePath).Replace("{port}", Port.ToString()));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
