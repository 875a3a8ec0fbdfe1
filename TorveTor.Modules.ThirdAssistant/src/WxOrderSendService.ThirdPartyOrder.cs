/*
 * Wraps a local HTTP order service and the POS desk state for third-party orders placed outside
 * the ordering mode. Confirm, cancel, status-update and payment checks each send a parameterless
 * POST to a fixed endpoint through HttpPostReq, with arguments in the query string. That helper
 * returns either the response body or the exception message, so callers can only interpret the
 * returned text. MakeOrderSend needs an open desk, then takes a new POS flow number and a pick
 * code, then turns the update call's numeric reply into a give amount before building payment
 * rows. GetAccDate supplies the accounting date and moves a stale stored date forward to today.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using TorveTor.IServices.CCommon.Models;
using TorveTor.IServices.CCommon.Models.WxOrders;
using TorveTor.IServices.System;
using TorveTor.IServices.System.Models;
using Smart.Framework.Data.Service;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    /// <summary>
    /// 非点单模式下第三方下单下单处理实现
    /// </summary>
    public partial class WxOrderSendService : IWxOrderSendService
    {

        /// <summary>
        /// Returns false only when the reply contains the payment-method phrase; any other reply,
        /// including an exception message from a failed request, gives true.
        /// </summary>
        private bool IsPureQt(string tranflowNo)
        {
            string paramenter = $"flowno={tranflowNo}";
            string url = $"http://192.168.5.15:5000/api/get_posadv_flowno?{paramenter}";
            string result = HttpPostReq(url);
            if (result.Contains("付款方式为"))
                return false;
            else
                return true;

        }
        /// <summary>
        /// 确认领取请求方法
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string HttpConfirmNo(string orderNo)
        {
            // The order number goes into the query string as given, with no URL encoding, and the
            // raw reply text is returned to the caller.
            string paramenter = $"orderNo={orderNo}";
            string url = $"http://192.168.5.15:5000/api/confirm_no?{paramenter}";
            string result = HttpPostReq(url);
            return result;


        }
        //订单取消请求方法
        public string RetrunOrder(string orderNo)
        {
            // Uses the same request pattern as HttpConfirmNo, against the cancel endpoint; the
            // reply, or an exception message, is returned unchanged.
            string paramenter = $"orderNo={orderNo}";
            string url = $"http://192.168.5.15:5000/api/order_to_cancel?{paramenter}";
            string result = HttpPostReq(url);
            return result;


        }

        //标记出货方法,用户误输入或则出货不成功重新标记方法
        public string MakeOrderSend(string orderNo, string pickCode,string shiftNo)
        {
            DateTime? accDate = GetAccDate();
            // Marking an order as sent requires an opened desk, so the method stops here before a
            // flow number is taken.
            PosDeskInfo deskInfo = Service.Get<IPosDeskFenviZa>().GetPosDeskinfo();
            if(deskInfo == null)
            {
                return "请开台后再进行出货!";
            }
            string waitMsgForm = $"wxQront|wait,wxQCharged,{deskInfo.CustNumber},{deskInfo.CustWoManNumber},{deskInfo.CustManNumber},{deskInfo.CustChildNumber}";
            string tranflowNo = null;


            // A new POS flow number is taken before the pick-code check, so a null pick code still
            // consumes one.
            string flowNo1 = Service.Get<IPosTranpayService>().GetFlowNo("POS");
            decimal saleAmt1 = 0;
            decimal amt = 0 ;
            decimal? giveAmt = null;
            decimal? spAmt = 0;
            if (pickCode == null)
            {
                return "取餐码为空做演示";
            }
            //更新状态
            string parameter = $"orderNo={orderNo}&flownNo={flowNo1}&randomCode={pickCode}";
            string url = $"http://192.168.5.15:5000/api/update_posinfo?{parameter}";
            string resultStr = HttpPostReq(url);
            // Any non-digit character makes the reply count as a message and return it unchanged,
            // so "120" passes but "12.5", "-3" and exception texts are returned. An empty reply
            // has no characters and falls through to Convert.ToDecimal.
            if(resultStr.Any(c => !char.IsDigit(c)))
            {
                return resultStr;
            }
            else
            {
                // amt is still 0 here, so a reply of "120" gives giveAmt = 120 - 0 = 120, and
                // every payment row gets that value.
                giveAmt = Convert.ToDecimal(resultStr) - amt ;
            }
            int index = 0;
            User user = Service.Get<IUserService>().GetUser(LibSystem.Context.User.UserName);
            string msg = $"wxQueks|{orderNo}";
            
            List<PosTranPay> posTranFlows = new List<PosTranPay>();
            List<PosTranPayHD> payList = new List<PosTranPayHD>();
            dynamic total = null;
            
            PosTranPayHD discount = new PosTranPayHD();
            PosTranPayHD member = new PosTranPayHD();

            foreach (var p in payList)
            {
                // A payment line is written when it has a positive amount and no discount string,
                // or for every line once tranflowNo is set.
                if ((p.PayAmt > 0 && string.IsNullOrEmpty(p.DiscStr)) || !string.IsNullOrEmpty(tranflowNo))
                {
                    index++;
                    decimal saleAmt = 0;
                    decimal grosalAmt = 0;
                    decimal discAmt = 0;
                    // Only the first written line carries the sale, gross and discount totals.
                    // ActualSaleAmt replaces SaleAmt when the two differ, and the result is also
                    // stored in saleAmt1 and amt.
                    if (index == 1)
                    {
                        decimal.TryParse(total.SaleAmt, out saleAmt);
                        if (total.SaleAmt != total.ActualSaleAmt)
                        {
                            decimal.TryParse(total.ActualSaleAmt, out saleAmt);
                        }
                        decimal.TryParse(total.SaleAmt ?? 0, out grosalAmt);
                        if (discount != null)
                        {
                            decimal.TryParse(total.DiscSaleAmt, out discAmt);
                        }
                        saleAmt1 = amt = saleAmt;
                    }
                    else
                    {
                        // Later lines get fresh, empty discount and member objects, so their
                        // discount strings become "" and their VipNo is unset. Their amounts stay
                        // 0 because saleAmt, grosalAmt and discAmt are reset on each pass.
                        discount = new PosTranPayHD();
                        member = new PosTranPayHD();
                    }
                    posTranFlows.Add(new PosTranPay
                    {
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = discount?.AfterDiscAmt,
                        CardNo = p.CardNo ?? member.CardNo,
                        DiscAmt = discAmt,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        SaleQty = total.QtyTotal,
                        PrePayFlag = "N",
                        GiveAmt = giveAmt,
                        GrosalAmt = grosalAmt,
                        AccDate = GetAccDate()?.ToString("yyyy-MM-dd"),

                        DeskNo = deskInfo?.DeskNo,
                        CustWoManNumber = deskInfo?.CustWoManNumber,
                        CustChildNumber = deskInfo?.CustChildNumber,
                        CustManNumber = deskInfo?.CustManNumber,
                        CustNumber = deskInfo?.CustNumber,
                        CustType = deskInfo?.CustType,
                        DeskProperty = deskInfo?.DeskProperty,
                        DeskRemark = deskInfo?.DeskRemark,
                        DiscStr = discount?.DiscStr ?? "",
                        DiscStrCn = discount?.DiscStrCn ?? "",
                        SaleAmt = saleAmt,
                        Flowno = flowNo1,
                        ShiftFlowNo = shiftNo,
                        IsInRoom = "Y",
                        IsDirectDisc = p.IsDirectDisc,

                        OpenDeskDate = deskInfo?.OpenDeskTime,
                        OutTradeNo = p.OutTradeNo,
                        OperDate = p.OperDate,
                        OperId = p.OperId ?? user?.UserName ?? "wxUser",
                        PayWay = p.PayWay,
                        Itemseq = index,
                        UploadFlag = "N",
                        PayAmt = p.PayAmt,
                        RoomNo = deskInfo?.RoomNo,
                        Remark = p.Remark,
                        PaiHao = total.Paihao,
                        SaleMan = deskInfo?.SalesMan,
                        SpDiscAmt = spAmt.GetValueOrDefault(),
                        VipNo = member.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        SellWay = p.SellWay,
                        TId = p.TId
                    });
                }
            }

            return null;
        }

        /// <summary>
        /// 是否开台判断逻辑
        /// </summary>
        /// <returns></returns>
        public bool IfOpen()
        {
            // The desk counts as open exactly when the desk service returns desk info; null means
            // it is not open.
            PosDeskInfo deskInfo = Service.Get<IPosDeskFenviZa>().GetPosDeskinfo();
            if(deskInfo != null)
            {
                return true;

            }
            else
            {
                return false;
            }


        }

        public void SendWareHouse()
        {

            // 推送消息
            string message = $"wxQahh|true";
            // Pushes a fixed message through the WebSocket service and takes no input, so every
            // call sends the same text.
            Smart.Framework.Data.Service.Service.Get<IWebSocketService>().Send(message);
        }

        public DateTime? GetAccDate()
        {
            // An empty REPORT_ACC_DATE parameter yields null; any other value must parse with
            // Convert.ToDateTime under the current culture.
            string date = Smart.Framework.Data.Service.Service.Get<IPosControlBasicService>().GetParamValuesToStr("REPORT_ACC_DATE");
            if (date == "")
            {
                return null;
            }
            DateTime dt = Convert.ToDateTime(date);
            // A stored date before today is moved forward. Today's date is written back to
            // REPORT_ACC_DATE and returned, so a stored 3 March read on 5 March returns 5 March
            // and later calls read 5 March. A date of today or later is returned as stored, time
            // stripped.
            if (dt.Date < DateTime.Now.Date)
            {
                Smart.Framework.Data.Service.Service.Get<IControlService>().UpdateControlKey("REPORT_ACC_DATE", DateTime.Now.Date.ToString());
                return DateTime.Now.Date;
            }
            else
            {
                return dt.Date;
            }
        }
        /// <summary>
        /// http接口请求方法
        /// </summary>
        /// <param name="Url"></param>
        /// <returns></returns>
        protected string HttpPostReq(string Url)
        {
            try
            {
                // The request has no body and all arguments travel in the URL. The 50000 ms
                // timeout lets a call block for up to 50 seconds.
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.Timeout = 50000;
                var response = (HttpWebResponse)request.GetResponse();
                var responseString = new StreamReader(response.GetResponseStream()).ReadToEnd();
                return responseString;
            }
            catch(Exception e)
            {
                // A failure returns the exception text instead of throwing, so callers can tell it
                // from a real reply only by its content.
                return e.Message;
            }
        }
    }
}
