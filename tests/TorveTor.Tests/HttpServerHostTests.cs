/*
 * Defines a small route-annotated echo service and checks that WebHost serves it over HTTP. The
 * test loads this assembly and the core one into the container, finds a free loopback port, and
 * starts the host there. It posts named JSON parameters with a posNo header and expects the
 * repeated text in a ServiceResult. A raw POST to an unknown method must come back 404 with a
 * failed ServiceResult that names the route. The host is stopped in finally.
 */
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Text;
using HttpServerHost;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.Core.System.Module;
using TorveTor.Tests.IModuleServices;
using Xunit;

namespace TorveTor.Tests.IModuleServices
{
    /// <summary>
    /// The test reaches Repeat at api/HostEcho/Repeat, so this template has to resolve Service to
    /// HostEcho for this interface.
    /// </summary>
    [HttpServerHost.Implementation.ServiceBundle("api/{Service}/{Method}")]
    public interface IHostEchoService
    {
        string Repeat(string text, int times);
    }

    public class HostEchoService : IHostEchoService
    {
        public string Repeat(string text, int times)
        {
            var sb = new StringBuilder();
            // A times of zero or less appends nothing and returns an empty string.
            for (var i = 0; i < times; i++) sb.Append(text);
            return sb.ToString();
        }
    }
}

namespace TorveTor.Tests
{
    /// <summary>Tests that load their own container share this collection, so they do not run at the same time.</summary>
    [Collection("ServiceContainer")]
    public class HttpServerHostTests
    {
        [Fact]
        public void PostRunsTheServiceAndUnknownRouteIsAnError()
        {
            ModuleLoader.Load(new[] { typeof(HostEchoService).Assembly, typeof(ServiceBase).Assembly });
            // Binding port 0 makes the OS choose a free port; the listener is stopped at once so
            // WebHost can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var host = new WebHost("127.0.0.1", port);
            host.Start();
            try
            {
                var baseUrl = "http://127.0.0.1:" + port + "/api/HostEcho/";
                // The secondary terminal's client: JSON body of the parameters by name, a posNo header.
                var result = HttpProvider.PostData<ServiceResult<string>>(JsonConvert.SerializeObject(new { text = "ab", times = 3 }),
                    baseUrl + "Repeat", new Dictionary<string, string> { { "posNo", "02" } });
                Assert.True(result.IsSucceed);
                Assert.Equal("ababab", result.Entity);

                // Built by hand rather than through HttpProvider, so the status code and the error
                // body can both be read.
                var request = (HttpWebRequest)WebRequest.Create(baseUrl + "Missing");
                request.Method = "POST";
                request.ContentType = "application/json";
                using (var body = request.GetRequestStream()) body.Write(new byte[] { (byte)'{', (byte)'}' }, 0, 2);
                // HttpWebRequest throws WebException for a 404, and the response stays reachable
                // through ex.Response.
                var ex = Assert.Throws<WebException>(() => request.GetResponse());
                var response = (HttpWebResponse)ex.Response;
                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    // The error body is a ServiceResult whose message names the route that was not
                    // found.
                    var error = JsonConvert.DeserializeObject<ServiceResult>(reader.ReadToEnd());
                    Assert.False(error.IsSucceed);
                    Assert.Contains("api/HostEcho/Missing", error.Message);
                }
            }
            finally
            {
                // In finally, so the port is released even when an assertion fails.
                host.Stop();
            }
        }
    }
}
