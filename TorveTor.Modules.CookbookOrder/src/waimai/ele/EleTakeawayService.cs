/*
 * Handles orders for the Ele takeaway channel by sending HTTP requests to a relay host and
 * returning its parsed replies. Every method first reads the value stored under the sys info name
 * "dog" through the injected ISysFenviZa. It encodes that value's GB2312 bytes as Base64, swaps
 * '=', '/' and '+' for '-', ')' and '(', and sends the result as the cert query parameter. List
 * calls (new, cancel, allcanceled) use the NewOrder endpoint with only a cmd, while single-order
 * actions use the Order endpoint with the order number as id.
 */
using TorveTor.Core.Common;
using TorveTor.Core.Common.Pay.Model.ServerResult;
using TorveTor.IModuleServices.CookbookOrder;
using System;
using System.Linq;
using System.Text;

namespace TorveTor.Modules.CookbookOrder.waimai.ele
{
    public class EleTakeawayService : ITakeawayService
    {
        /// <summary>
        /// The constructor stores this dependency without a null check, so a null here surfaces as
        /// a NullReferenceException on the first request.
        /// </summary>
        private readonly ISysFenviZa _sysFenviZa;

        /// <summary>
        /// The takeaway relay; appSettings "EleTakeawayHost" overrides the built-in host.
        /// </summary>
        private static readonly string EleHost = System.Configuration.ConfigurationManager.AppSettings["EleTakeawayHost"] ?? "http://waimai.takeaway.example";

        /// <summary>
        /// Format slots: {0} is cert and {1} is cmd. EleHost is static and is set before any
        /// instance field, so the configured host is already in place when this line runs.
        /// </summary>
        private readonly string EleNewOrderUrl = EleHost + "/api/api/ele/NewOrder?cert={0}&cmd={1}";

        /// <summary>
        /// Adds {2} for the order number. The cmd values sent with it are accept, confirm, cancel,
        /// agreerefund, disagreerefund, acceptcancel and acceptallcanceled.
        /// </summary>
        private readonly string EleOrderUrl = EleHost + "/api/api/ele/Order?cert={0}&cmd={1}&id={2}";


        public EleTakeawayService(ISysFenviZa sysFenviZa)
        {
            _sysFenviZa = sysFenviZa;
        }

        /// <summary>
        /// 获取待处理订单
        /// </summary>
        /// <returns></returns>
        public ServerResultOrderDetail GetNewOrder()
        {
            // The null-conditional gives null when no "dog" entry exists. GetBytes then throws
            // ArgumentNullException, so the request is never sent.
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            // Base64 output may contain '+', '/' and '=', which have meaning inside a URL query;
            // swapping them keeps the value intact, so "ab+/c=" is sent as "ab()c-". The value is
            // read and encoded again on every call.
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // Sends cmd "new" to the NewOrder endpoint for pending orders, and GetXmlResponse
            // returns the reply typed as ServerResultOrderDetail.
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(EleNewOrderUrl, encode, "new"));
        }

        /// <summary>
        /// 接受订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> AcceptOrder(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // Single-order action: the order number fills the id slot exactly as passed.
            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl, encode, "accept", orderNo));
        }

        /// <summary>
        /// 确认订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> ConfirmOrder(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl, encode, "confirm", orderNo));
        }

        /// <summary>
        /// 拒绝订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> CancelOrder(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // Sends cmd "cancel" to the Order endpoint for one order. GetCancelOrder sends the
            // same word to the NewOrder endpoint instead, to list orders.
            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl, encode, "cancel", orderNo));
        }

        /// <summary>
        /// 同意退单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> AgreerefundOrder(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // The refund answers agreerefund and disagreerefund differ only in this cmd word.
            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl, encode, "agreerefund", orderNo));
        }
    
        /// <summary>
        /// 拒绝退单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> DisagreerefundOrder(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl, encode, "disagreerefund", orderNo));
        }

        /// <summary>
        /// 接受订单取消单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> AcceptcancelOrder(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // acceptcancel responds to a single order's cancellation.
            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl,encode, "acceptcancel", orderNo));
        }

        /// <summary>
        /// 获取取消订单
        /// </summary>
        /// <returns></returns>
        public ServerResultOrderDetail GetCancelOrder()
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // Uses the same cmd word as CancelOrder but on the NewOrder endpoint with no id, so it
            // fetches a list instead of acting on an order.
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(EleNewOrderUrl, encode, "cancel"));
        }

        /// <summary>
        /// 获取订单全部取消
        /// </summary>
        /// <returns></returns>
        public ServerResultOrderDetail GetAllCanceled()
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // Lists orders for cmd allcanceled; AcceptAllCanceled then answers each one by order
            // number.
            return HttpProvider.GetXmlResponse<ServerResultOrderDetail>(string.Format(EleNewOrderUrl, encode, "allcanceled"));
        }

        /// <summary>
        /// 同意订单全部取消
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ServerResult<object> AcceptAllCanceled(string orderNo)
        {
            var parym = _sysFenviZa.GetSysInfosByNames("dog").FirstOrDefault()?.PValue;
            var encode = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(parym)).Replace("=", "-").Replace("/", ")").Replace("+", "(");

            // Answers one order from the allcanceled list through the Order endpoint.
            return HttpProvider.GetXmlResponse<ServerResult<object>>(string.Format(EleOrderUrl, encode, "acceptallcanceled", orderNo));
        }
    }
}
