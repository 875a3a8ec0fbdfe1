/*
 * Builds the transfer-log entity and the JSON strings that order screens read. ConvertTranLog
 * combines one sale row and a target desk with the current desk, warehouse and logged-in user held
 * in fields of this partial class. GetOrderPayDetail totals an order's sale lines and fills in
 * display names on its payment rows. It loads the shared _payments list only when that list is
 * empty. GetTakeOrderMenu lists pending orders and flags the one whose flow number equals
 * _quickFlowNo.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Linq;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 转换成TranLog 实体
        /// </summary>
        public TranLog ConvertTranLog(string targetFlowNo, int id)
        {
            // A HkSvrFlag of "Y" selects the services registered under the key "Secondary"; any
            // other value passes a null key to the desk and sale-flow lookups below.
            string posType = ServiceBase
                    .StaticGetService<IPosFenviZa>()
                    .GetPosInfo()
                    .HkSvrFlag == "Y" ? "Secondary" : null;
            var posInfo = ServiceBase
                    .StaticGetService<IPosFenviZa>()
                    .GetPosInfo();
            var posDeskInfo = ServiceBase
            .StaticGetServiceByKey<IPosDeskFenviZa>(posType)
                .GetPosDeskInfoByFlowNo(targetFlowNo);
            // The id picks the single sale-flow row whose amount, quantity, item and unit the log
            // records.
            var posTranFlowHd = ServiceBase
                .StaticGetServiceByKey<IPosTranFlowHDService>(posType)
                .GetPosTranFlowHDById(id);

            // The source desk, flow number and warehouse come from _currentPosDeskInfo, so that
            // field must be set before this call. The target desk appears only in the remark.
            // TAccount falls back to 0 when the warehouse account is null, and DcTime stays null
            // when the row has no OperDate.
            var trainLog = new TranLog
            {
                Amt = posTranFlowHd.SaleAmt,
                DcTime = posTranFlowHd.OperDate?.ToString("yyyy-MM-dd HH:mm:ss"),
                OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                DeskNo = _currentPosDeskInfo.DeskNo,
                Qty = posTranFlowHd.SaleQty,
                FoodName = posTranFlowHd.PluName,
                Foodno = posTranFlowHd.PluNo,
                PosNo = posInfo.PosNo,
                TranReason = "转菜",
                TAccount = _wareHouse.Account ?? 0,
                TranflowNo = _currentPosDeskInfo.TranFlowno,
                TranType = "ZDESK",
                TranRemark = $"拆桌({_currentPosDeskInfo.DeskNo})-->({posDeskInfo.DeskNo})品项({posTranFlowHd.PluName})数量({posTranFlowHd.SaleQty})",
                WarehouseID = _currentPosDeskInfo.WarehouseId,
                OperID = LoginUser.UserName,
                UnitName = posTranFlowHd.UnitName,
                TimeBand = "",
                AuthID = "",
                ShiftFlowNo = ""
            };
            return trainLog;
        }

        /// <summary>
        /// 返回疍到详情情况
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public string GetOrderPayDetail(string flowNo)
        {
            var result = new ServiceResult<dynamic>
            {
                IsSucceed = true
            };
            var posTranflows = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranFlowByFlowNo(flowNo);
            var posTranPay = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByFlowNo(flowNo);
            // The payment list is cached in the field and is fetched again only while it is null
            // or empty.
            if (_payments == null || _payments.Count() == 0)
            {
                _payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            }
            posTranPay.ForEach(p =>
            {
                p.SellWayName = ConvertSellWay(p.SellWay);
                // PayWayName stays null when no loaded payment has a PayNo equal to the row's
                // PayWay.
                p.PayWayName = _payments.Where(m => m.PayNo == p.PayWay).Select(m => m.PayName).FirstOrDefault();
            });


            // The payment row with the lowest Itemseq supplies the gift, gross and sale amounts.
            // These are null when the order has no payment rows.
            var pay = posTranPay.OrderBy(p => p.Itemseq).FirstOrDefault();
            var vip = posTranPay.Where(p => p.PayWay == "A" && !string.IsNullOrEmpty(p.VipNo)).FirstOrDefault();
            // fees is total SalePrice minus total SaleAmt. For example, prices 30 and 20 with
            // amounts 28 and 17 give fees of 5. A null DiscAmt counts as 0.
            return JsonConvert.SerializeObject(new
            {
                SalePrice = posTranflows.Sum(p => p.SalePrice),
                fees = posTranflows.Sum(p => p.SalePrice) - posTranflows.Sum(p => p.SaleAmt),
                DiscAmt = posTranflows.Sum(p => p.DiscAmt ?? 0),
                GiftAmt = pay?.DiscAmt,
                Wsfe = 0,
                GrosalAmt = pay?.GrosalAmt,
                SaleAmt = pay?.SaleAmt,
                PosTranPays = posTranPay
            });
        }

        /// <summary>
        /// 获取所有快速入单来自客享来的订单
        /// </summary>
        /// <returns>订单集合</returns>
        public string GetTakeOrderMenu()
        {
            var result = new ServiceResult<dynamic>() { IsSucceed = true };
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var posType = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var tranOrderService = ServiceBase.StaticGetService<IPosTranOrderService>();
            var tranOrders = tranOrderService.GetPosTranOrders();
            // budgetNo is the last four characters of the flow number, so "A0001234" gives "1234";
            // a shorter flow number makes Substring throw. amt uses two decimals, so 5 becomes
            // "5.00".
            result.Entity = tranOrders.Select(p => new
            {
                tranFlowNo = p.TranFlowNo,
                budgetNo = p.TranFlowNo.Substring(p.TranFlowNo.Length - 4),
                amt = p.TotalAmt?.ToString("#0.00"),
                createTime = p.CreateTime.ToString("HH:mm:ss"),
                isSelect = p.TranFlowNo == _quickFlowNo
            }).ToList<dynamic>();


            return JsonConvert.SerializeObject(result);
        }

    }
}
