/*
 * Sends takeaway order commands to an HTTP relay under the meituan path. It follows the same
 * pattern as YcWmTakeawayService but has its own URL templates and its own appSettings key for the
 * host. Each call looks up the "dog" system setting, encodes it as the cert parameter, and
 * combines it with a fixed command word and, for order actions, the order number; it then
 * deserializes the XML reply. GetNewOrder, GetCancelOrder and GetAllCanceled return
 * ServerResultOrderDetail from the NewOrder endpoint, while the rest return ServerResult<Object>
 * from the Order endpoint. Nothing is cached, so a changed setting takes effect on the next call.
 */
using System;
using System.Linq;
using System.Text;
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay.Model.ServerResult;
using TorveTor.IModuleServices.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.waimai.meituan
{
    public class MeituanTakeawayService : ITakeawayService
    {
        private readonly ISysFenviZa _sysFenviZa;

        /// <summary>
        /// The takeaway relay; appSettings "MeituanTakeawayHost" overrides the built-in host.
        /// </summary>
        private static readonly string MeituanHost = System.Configuration.ConfigurationManager.AppSettings["MeituanTakeawayHost"] ?? "http://waimai.example";

        /// <summary>
        /// Used by the list calls: {0} is the cert and {1} is the command.
        /// </summary>
        private readonly string MeituanNewOrderUrl = MeituanHost + "/api/api/meituan/NewOrder?cert={0}&cmd={1}";       
        /// <summary>
        /// Used by the per-order calls, where {2} is filled with orderNo.
        /// </summary>
        private readonly string MeituanOrderUrl = MeituanHost + "/api/api/meituan/Order?cert={0}&cmd={1}&id={2}";

        /// <summary>
        /// The settings service is the only dependency, and it supplies the cert on every call.
        /// </summary>
        public MeituanTakeawayService(ISysFenviZa sysFenviZa)
        {
            _sysFenviZa = sysFenviZa;
        }

        public ServerResultOrderDetail GetNewOrder()
        {
            // FirstOrDefault picks the first "dog" entry if several exist. With none, ?. yields
            // null and the GetBytes call below throws ArgumentNullException.
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            // The GB2312 bytes are Base64-encoded, then '=', '/' and '+' are replaced by '-', ')'
            // and '('. For example, the cert "A" (byte 0x41) encodes to "QQ==" and is sent as
            // "QQ--".
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
          // There is no try/catch here, so failures from HttpProvider reach the caller.
          return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(MeituanNewOrderUrl, val, "new"));
        }

        /// <summary>
        /// The per-order actions, down to AcceptcancelOrder, are identical except for the command
        /// word placed in {1}.
        /// </summary>
        public ServerResult<Object> AcceptOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "accept", orderNo)); 
        }

        public ServerResult<Object> ConfirmOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "confirm", orderNo));
        }

        public ServerResult<Object> CancelOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "cancel", orderNo));
        }

        public ServerResult<Object> AgreerefundOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "agreerefund", orderNo));
        }

        public ServerResult<Object> DisagreerefundOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "disagreerefund", orderNo));
        }

        public ServerResult<Object> AcceptcancelOrder(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "acceptcancel", orderNo));
        }

        /// <summary>
        /// Sends the command "cancel" to the list endpoint, unlike CancelOrder, which sends
        /// "cancel" with an id to the Order endpoint.
        /// </summary>
        public ServerResultOrderDetail GetCancelOrder()
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(MeituanNewOrderUrl, val, "cancel"));
        }

        /// <summary>
        /// Uses the command "allcanceled" on the list endpoint. AcceptAllCanceled below instead
        /// sends "acceptallcanceled" with one order number.
        /// </summary>
        public ServerResultOrderDetail GetAllCanceled()
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(MeituanNewOrderUrl, val, "allcanceled"));
        }

        public ServerResult<Object> AcceptAllCanceled(string orderNo)
        {
            var certStr = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var val = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(certStr)).Replace("=", "-").Replace("/", ")")
                .Replace("+", "(");
            // Goes to the same Order endpoint as the other per-order actions, with orderNo as the
            // id.
            return HttpProvider.GetXmlResponse<ServerResult<Object>>(string.Format(MeituanOrderUrl, val, "acceptallcanceled", orderNo));
        }
    }
}
