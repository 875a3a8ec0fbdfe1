/*
 * Builds sales statistics for a time window or for currently open tables, and returns each result
 * as a JSON string of a ServiceResult whose Entity is an anonymous object. The two ranged methods
 * parse the begin and end strings, then fetch payment or flow rows from services resolved through
 * ServiceBase. They net those rows by SellWay code: A rows add, B rows subtract, and in some
 * totals D rows subtract too. The open-table method instead reads desk and flow-header data from
 * services chosen by a key taken from the POS info.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Models;
using TorveTor.WebUI;

namespace TorveTor.Events
{
    /// <summary>
    /// 事件管理
    /// </summary>
    public partial class FormEvents
    {
        /// <summary>
        /// Gift, discount and paid totals come from the payment rows; sales amount, quantity and
        /// flow count come from the flow rows.
        /// </summary>
        public string GetPosTranPayByBeginTime(string beginTimes, string endTimes)
        {
            // DateTime.Parse throws on null or unparseable text, so the exception escapes and no
            // JSON with IsSucceed false is produced.
            var dateTimeBegin = DateTime.Parse(beginTimes);
            var dateTimeEnd = DateTime.Parse(endTimes);
            var ret = new ServiceResult<object>() { IsSucceed = false };
            //查询
            var list = ServiceBase.StaticGetService<TorveTor.IModuleServices.CookbookOrder.IPosTranpayService>().GetPosTranPayByBeginTime(dateTimeBegin, dateTimeEnd);

            var listflow = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranflowByBeginTime(dateTimeBegin, dateTimeEnd);


            var rmb = list.Where(p => p.SellWay == "O").FirstOrDefault();
            var cash = list.Where(p => p.SellWay == "F").FirstOrDefault();
            var wxpay = list.Where(p => p.SellWay == "A").ToList();
            var alipay = list.Where(p => p.SellWay == "B").ToList();
            var ums = list.Where(p => p.SellWay == "M").ToList();
            var umsdigit = list.Where(p => p.SellWay == "D").ToList();

            // Only A and B rows affect these three totals; D rows are not subtracted here, unlike
            // the paid-amount net below.
            var SaleAmts = wxpay.Sum(p => p.GrosalAmt.GetValueOrDefault()) - alipay.Sum(p => p.GrosalAmt.GetValueOrDefault());
            var GiveAmt = wxpay.Sum(p => p.GiveAmt.GetValueOrDefault()) - alipay.Sum(p => p.GiveAmt.GetValueOrDefault());
            var DiscAmt = wxpay.Sum(p => p.DiscAmt.GetValueOrDefault()) - alipay.Sum(p => p.DiscAmt.GetValueOrDefault());


            // Each row contributes PayAmt minus OverAmt, and B and D rows are subtracted; e.g. an
            // A row paying 120 with 20 over and a B row paying 30 give 70.
            var SaleAmts2 = wxpay.Sum(p => p.PayAmt - p.OverAmt.GetValueOrDefault()) - alipay.Sum(p => p.PayAmt - p.OverAmt.GetValueOrDefault()) - umsdigit.Sum(p => p.PayAmt - p.OverAmt.GetValueOrDefault());

            var SaleAmt = listflow.Sum(p => p.SaleAmt);
            var SaleQty = listflow.Sum(p => p.SaleQty.GetValueOrDefault());
            // Rows sharing a Flowno count once, so SaleMan is the number of distinct flows.
            var SaleMan = listflow.GroupBy(p => p.Flowno).Count();//流水条数

            // The zero guards avoid DivideByZeroException on an empty window; e.g. SaleAmt 300
            // over quantity 12 gives 25, and over 4 flows gives 75.
            var orderPrice = SaleQty == decimal.Zero ? decimal.Zero : SaleAmt / SaleQty;
            var customerPrice = SaleMan == 0 ? decimal.Zero : SaleAmt / SaleMan;

            // The SaleAmts key carries the paid-amount net and the SaleAmt key carries the gross
            // net; "#0.00" renders 75 as "75.00".
            ret.Entity = new
            {
                GiveAmt = GiveAmt.ToString("#0.00"),
                DiscAmt = DiscAmt.ToString("#0.00"),
                SaleAmts = SaleAmts2.ToString("#0.00"),
                SaleAmt = SaleAmts.ToString("#0.00"),
                SaleMan,
                orderPrice = orderPrice.ToString("#0.00"),
                customerPrice = customerPrice.ToString("#0.00"),
            };
            ret.IsSucceed = true;
            return JsonConvert.SerializeObject(ret);
        }
        public string GetSaleStatisticsReport(string beginTimes, string endTimes)
        {
            var dateTimeBegin = DateTime.Parse(beginTimes);
            var dateTimeEnd = DateTime.Parse(endTimes);
            var ret = new ServiceResult<object>() { IsSucceed = false };
            //查询
            var list = ServiceBase.StaticGetService<IPosTranflowService>().GetPosTranflowByBeginTime(dateTimeBegin, dateTimeEnd);
            //销售
            var wxpay = list.Where(p => p.SellWay == "A").ToList();
            //退菜
            var alipay = list.Where(p => p.SellWay == "B").ToList();
            var ums = list.Where(p => p.SellWay == "M").ToList();
            var umsdigit = list.Where(p => p.SellWay == "D").ToList();


            // For each Pluno, A rows add their quantity and amount, B or D rows subtract them, and
            // other codes add zero; e.g. A 3, B 1 and D 1 give Qty 1.
            var noPayDatas = list.GroupBy(q => new { q.Pluno }).Select(tmp => new NoPayData()
            {
                Pluno = tmp.Key.Pluno,
                Qty = tmp.Sum(p => (p.SellWay == "A" ? p.SaleQty : (p.SellWay == "B" || p.SellWay == "D" ? -p.SaleQty : decimal.Zero))),
                Amt = tmp.Sum(p => (p.SellWay == "A" ? p.SaleAmt : (p.SellWay == "B" || p.SellWay == "D" ? -p.SaleAmt : decimal.Zero))),
                Proportion = decimal.Zero
            }).ToList();
            var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(list.Select(p => p.Pluno).ToList());

            noPayDatas.ForEach(p =>
            {
                // PluName stays null when no food info matches the Pluno.
                var foodInfo = foodInfos.Where(m => m.FoodNo == p.Pluno).FirstOrDefault();
                p.PluName = foodInfo?.FoodName;
            }); var _Qty = (wxpay.Sum(p => p.SaleQty) - alipay.Sum(p => p.SaleQty) - umsdigit.Sum(p => p.SaleQty)).GetValueOrDefault();
            // The summary applies the same A minus B minus D netting as the per-item rows, but
            // across all items.
            var _Amt = wxpay.Sum(p => p.SaleAmt) - alipay.Sum(p => p.SaleAmt) - umsdigit.Sum(p => p.SaleAmt);

            ret.Entity = new { summaryData = new { Qty = _Qty, Amt = _Amt }, noPayDatas };
            ret.IsSucceed = true;
            return JsonConvert.SerializeObject(ret);
        }

        public string GetNoPayReportStatistics()
        {
            var ret = new ServiceResult<object>() { IsSucceed = false };
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // A Y flag selects the services registered under the Secondary key; otherwise the null
            // key is used.
            var key = posInfo.HkSvrFlag == "Y" ? "Secondary" : null;
            var deskInfos = ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByRoomNo("");
            var flowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(key).GetPosTranFlowHD();

            // Only desks with a non-empty TranFlowno count as in use; deskCount sums their
            // customers, while persPrice counts the desks themselves.
            var deskCount = deskInfos.Where(p => !string.IsNullOrEmpty(p.TranFlowno)).Sum(p => p.CustNumber);
            var deskPrice = flowHDs.Sum(p => p.SaleAmt);
            var persPrice = deskInfos.Where(p => !string.IsNullOrEmpty(p.TranFlowno)).Count();
            ret.Entity = new
            {
                tableUsed = persPrice,
                custNumber = deskCount,
                totalAmt = deskPrice,
                averageAmt = persPrice == 0 ? decimal.Zero : deskPrice / persPrice,
                averageTable = deskCount == 0 ? decimal.Zero : deskPrice / deskCount,
                warehouseName = _wareHouse.WareHouseName,
                posNo = posInfo.PosNo,
            };
            ret.IsSucceed = true;
            return JsonConvert.SerializeObject(ret);
        }
    }

}
