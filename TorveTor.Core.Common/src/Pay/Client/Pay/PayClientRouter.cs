/*
 * Picks the payment host for a given account and builds a PayClient pointed at it. GetPayClient
 * asks the master service for the account's domain, strips any scheme prefix from the answer, and
 * falls back to a configured default host when the lookup reports no success. The chosen host is
 * recorded in PayHost, and the raw lookup answer in RouteHost, for later inspection by callers.
 */
using TorveTor.Core.Common.Pay.BaseModel;
using TorveTor.Core.Common.Pay.Client.MasterSvr;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.Pay
{
    public class PayClientRouter
    {
        /// <summary>
        /// Fallback host, read once from PayGatewayHost when the type initializes.
        /// </summary>
        private static readonly string defaultPayHost = System.Configuration.ConfigurationManager.AppSettings["PayGatewayHost"] ?? "pay.vendor.example";
        private const string routeHandlerHttp = "https://{0}/handler/RouteHandler.ashx";
        private static readonly string routeHandlerWeb = System.Configuration.ConfigurationManager.AppSettings["PayMasterHost"] ?? "master.vendor.example";
        private const string payClientHttp = "http://{0}/pay/";

        public string RouteHost { get; private set; }
        public string PayHost { get; private set; }

        public PayClient GetPayClient(int tAccount)
        {
            // Uses PayMasterRouteUrl when configured, otherwise the https RouteHandler.ashx
            // address on the master host; the account number is sent as its decimal string.
            var rsltHost = MasterSvrClient.GetSaaSPayConfigDomainName(System.Configuration.ConfigurationManager.AppSettings["PayMasterRouteUrl"] ?? string.Format(routeHandlerHttp, routeHandlerWeb), tAccount.ToString());
            var domainName = defaultPayHost;
            if (rsltHost.IsDefaultBizSuccess)
            {
                rsltHost.Data = rsltHost.Data.NotNullOrEmpty().TrimStart("http://", System.StringComparison.CurrentCultureIgnoreCase)
                    .TrimStart("https://", System.StringComparison.CurrentCultureIgnoreCase);
                // Set only on success, so after a failed lookup it keeps whatever an earlier call
                // on this instance stored.
                RouteHost = rsltHost.Data;
                if (domainName != rsltHost.Data)
                {
                    domainName = rsltHost.Data;
                }
            }
            // Always set, to the default host when the lookup failed.
            PayHost = domainName;
            return GenPayClient(domainName);
        }

        private PayClient GenPayClient(string host)
        {
            return new PayClient(string.Format(payClientHttp, host));
        }
    }
}
