/*
 * Forwards takeaway order operations to an HTTP relay under the YcWm path and returns its XML
 * replies as ServerResult objects. Every order method repeats the same steps: read the system
 * setting named "dog", turn it into an encoded cert value, fill a URL template with that value and
 * a command word, and call HttpProvider.GetXmlResponse. Calls without an order number query lists
 * through the NewOrder endpoint, while calls with one act on a single order through the Order
 * endpoint. The setting is read afresh on each call and the fields are readonly, so calls share no
 * mutable state.
 */
using System;
using System.Linq;
using System.Text;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay.Model.ServerResult;
using TorveTor.IModuleServices.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.waimai.YcWm
{
    public class YcWmTakeawayService: ITakeawayService
    {
        private readonly ISysFenviZa _sysFenviZa;

        /// <summary>
        /// The takeaway relay; appSettings "YcWmTakeawayHost" overrides the built-in host.
        /// </summary>
        private static readonly string YcWmHost = System.Configuration.ConfigurationManager.AppSettings["YcWmTakeawayHost"] ?? "http://waimai.example";

        /// <summary>
        /// List endpoint: {0} is the encoded cert and {1} is the command word.
        /// </summary>
        private readonly string YcWmNewOrderUrl = YcWmHost + "/api/api/YcWm/NewOrder?cert={0}&cmd={1}";
        /// <summary>
        /// Single-order endpoint, which adds {2} for the order number.
        /// </summary>
        private readonly string YcWmOrderUrl = YcWmHost + "/api/api/YcWm/Order?cert={0}&cmd={1}&id={2}";

        public YcWmTakeawayService(ISysFenviZa sysFenviZa)
        {
            _sysFenviZa = sysFenviZa;
        }

        public ServerResultOrderDetail GetNewOrder()
        {
            // Uses the PValue of the first setting named "dog". When there is none, certStr is
            // null and GetBytes throws ArgumentNullException, so no request is made.
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            // Base64-encodes the GB2312 bytes, then swaps '=', '/' and '+' for '-', ')' and '('.
            // For example, "ab+/cQ==" becomes "ab()cQ--".
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            // Command "new" asks the list endpoint for orders, and the reply is parsed into
            // ServerResultOrderDetail.
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(YcWmNewOrderUrl, val, "new"));
        }

        /// <summary>
        /// The single-order actions differ only in their command word (accept, confirm, cancel,
        /// agreerefund, disagreerefund, acceptcancel). Each returns the relay's generic
        /// ServerResult.
        /// </summary>
        public ServerResult<Object> AcceptOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "accept", orderNo));
        }

        public ServerResult<Object> ConfirmOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "confirm", orderNo));
        }

        public ServerResult<Object> CancelOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "cancel", orderNo));
        }

        public ServerResult<Object> AgreerefundOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "agreerefund", orderNo));
        }

        public ServerResult<Object> DisagreerefundOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "disagreerefund", orderNo));
        }

        public ServerResult<Object> AcceptcancelOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "acceptcancel", orderNo));
        }

        /// <summary>
        /// Sends "cancel" to the list endpoint with no id. CancelOrder sends the same word to the
        /// Order endpoint, so only the endpoint tells the two requests apart.
        /// </summary>
        public ServerResultOrderDetail GetCancelOrder()
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(YcWmNewOrderUrl, val, "cancel"));
        }

        /// <summary>
        /// Lists with the command "allcanceled".
        /// </summary>
        public ServerResultOrderDetail GetAllCanceled()
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(YcWmNewOrderUrl, val, "allcanceled"));
        }

        /// <summary>
        /// Takes one order number, so it uses the single-order endpoint rather than the list one,
        /// with the command "acceptallcanceled".
        /// </summary>
        public ServerResult<Object> AcceptAllCanceled(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(YcWmOrderUrl, val, "acceptallcanceled", orderNo));
        }
    }

}
