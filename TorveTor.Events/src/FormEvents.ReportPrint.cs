/*
 * Prints three point-of-sale reports and builds two report payloads as JSON strings. Each Print
 * method gets JSON text from a query method and deserializes it into a ServiceResult of the
 * matching print model. If every query succeeds, it reads this POS's info, resolves the terminal
 * list for its PosNo and hands everything to PrintCommon; otherwise it shows an error box. The
 * terminal lists are held in the shared _tsPosInfos dictionary, filled lazily per PosNo.
 * GetBillReportStatistics and GetNoPayReport total transaction rows into anonymous objects and
 * wrap them in a ServiceResult, which PrintNoPayReport reads back through GetNoPayReport.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Models;
using TorveTor.Print;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        /// <summary>
        /// 打印销售报表
        /// </summary>
        /// <param name="beginTimes"></param>
        /// <param name="endTimes"></param>
        public void PrintSaleReport(string beginTimes, string endTimes)
        {
            // DateTime.Parse throws on text it cannot read. The parsed values are turned back into
            // strings with ToString(), so the query methods receive current-culture date text.
            DateTime beginTime = DateTime.Parse(beginTimes);
            DateTime endTime = DateTime.Parse(endTimes);
            var strSaleReport = GetSaleStatisticsReport(beginTime.ToString(), endTime.ToString());
            var strSaleReport2 = GetPosTranPayByBeginTime(beginTime.ToString(), endTime.ToString());
            var saleResult = JsonConvert.DeserializeObject<ServiceResult<PosPrint.model.saleReport>>(strSaleReport);
            var salePayResult = JsonConvert.DeserializeObject<ServiceResult<PosPrint.model.itemTotal>>(strSaleReport2);
            // Both queries must report success; if either fails, control falls through to the
            // error message below.
            if (saleResult.IsSucceed && salePayResult.IsSucceed)
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                PrintCommon printCommon = new PrintCommon();

                var loginUser = LoginUser;

                List<TsPosInfo> tsPosInfos = new List<TsPosInfo>();

                // Terminal lists are cached per PosNo: the first print for a PosNo queries
                // ITsPosFenviZa and stores the list, and later prints for that PosNo reuse it
                // without querying again.
                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                {
                    // The dictionary is created on first use, so the field may start null.
                    _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                    tsPosInfos = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                    _tsPosInfos.Add(posInfo.PosNo, tsPosInfos);
                }
                else
                {
                    tsPosInfos = _tsPosInfos[posInfo.PosNo];
                }

                printCommon.salePrint("品项销售报表", saleResult.Entity,
                    salePayResult.Entity,
                    beginTime,
                    endTime,
                    posInfo.PosNo,
                    loginUser, tsPosInfos);
                return;
            }
            MessageBox.Show("报表查询出错，请重试！");
        }

        /// <summary>
        /// 打印收银报表
        /// </summary>
        public void PrintBillReport(string beginTime, string endTime, int type)
        {
            // type is passed to both the query and the printer. 0 picks the cashier report title,
            // and any other value picks the employee account title.
            string strSaleReport = GetCashierReportByTime(beginTime, endTime, type);
            var saleResult = JsonConvert.DeserializeObject<ServiceResult<PosPrint.model.cashierTotal>>(strSaleReport);
            if (saleResult.IsSucceed)
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                PrintCommon printCommon = new PrintCommon();

                var loginUser = LoginUser;

                List<TsPosInfo> tsPosInfos = new List<TsPosInfo>();

                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                {
                    _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                    tsPosInfos = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                    _tsPosInfos.Add(posInfo.PosNo, tsPosInfos);
                }
                else
                {
                    tsPosInfos = _tsPosInfos[posInfo.PosNo];
                }

                // The time strings are parsed again here, so they must also be valid for
                // DateTime.Parse.
                printCommon.cashierPrint(type == 0 ? "收银报表" : "员工X账目表", saleResult.Entity,
                    DateTime.Parse(beginTime),
                    DateTime.Parse(endTime),
                    posInfo.PosNo,
                    loginUser, tsPosInfos, type);
                return;
            }
            MessageBox.Show("报表查询出错，请重试！");
        }

        /// <summary>
        /// 打印未结账交易报表
        /// </summary>
        public void PrintNoPayReport()
        {
            // The detail rows and the totals come from two separate queries, and both must succeed
            // before printing.
            string strSaleReport = GetNoPayReport();
            string strNumReport = GetNoPayReportStatistics();

            var saleResult = JsonConvert.DeserializeObject<ServiceResult<PosPrint.model.saleReport>>(strSaleReport);
            var numResult = JsonConvert.DeserializeObject<ServiceResult<PosPrint.model.noPayTotal>>(strNumReport);

            if (saleResult.IsSucceed && numResult.IsSucceed)
            {
                var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

                PrintCommon printCommon = new PrintCommon();

                var loginUser = LoginUser;

                List<TsPosInfo> tsPosInfos = new List<TsPosInfo>();

                if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posInfo.PosNo))
                {
                    _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                    tsPosInfos = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posInfo.PosNo);
                    _tsPosInfos.Add(posInfo.PosNo, tsPosInfos);
                }
                else
                {
                    tsPosInfos = _tsPosInfos[posInfo.PosNo];
                }

                printCommon.noPayPrint("未结账交易报表", saleResult.Entity,
                    numResult.Entity, posInfo.PosNo, loginUser, tsPosInfos);
                return;
            }
            MessageBox.Show("报表查询出错，请重试！");
        }

        /// <summary>
        /// Both time strings are parsed even when type is non-zero, so they must be valid. With
        /// type 0, pay rows are read for the given range. Any other type ignores the range and
        /// reads rows for the shift at DateTime.Now.
        /// </summary>
        public string GetBillReportStatistics(string beginTimes, string endTimes, int type)
        {
            DateTime beginTime = DateTime.Parse(beginTimes);
            DateTime endTime = DateTime.Parse(endTimes);
            var result = new ServiceResult<object> { IsSucceed = false };
            PosInfo posFenviZa = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            var posTranPays = new List<PosTranPay>();
            if (type == 0)
            {
                posTranPays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByBeginTime(beginTime, endTime);
            }
            else
            {
                posTranPays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShift(DateTime.Now);
            }

            PosTranPay posTranPayForO = posTranPays.Where(p => p.SellWay == "O").FirstOrDefault();
            PosTranPay posTranPayForF = posTranPays.Where(p => p.SellWay == "F").FirstOrDefault();
            // The list names do not match the SellWay letters they filter on. Totals below add "A"
            // rows and subtract "B" rows, and "D" rows are also subtracted from pay.
            List<PosTranPay> _OposTranPays = posTranPays.Where(p => p.SellWay == "A").ToList();
            List<PosTranPay> _MposTranPays = posTranPays.Where(p => p.SellWay == "B").ToList();
            List<PosTranPay> _PposTranPays = posTranPays.Where(p => p.SellWay == "M").ToList();
            List<PosTranPay> _QposTranPays = posTranPays.Where(p => p.SellWay == "N").ToList();
            List<PosTranPay> _RposTranPays = posTranPays.Where(p => p.SellWay == "I").ToList();
            List<PosTranPay> _SposTranPays = posTranPays.Where(p => p.SellWay == "U").ToList();
            List<PosTranPay> _TposTranPays = posTranPays.Where(p => p.SellWay == "D").ToList();

            // A null DiscAmt counts as 0. For example, "A" rows with 5 and null and a "B" row with
            // 2 give 5 + 0 - 2 = 3.
            decimal _D_ALLDISC = _OposTranPays.Sum(p => p.DiscAmt ?? 0) - _MposTranPays.Sum(p => p.DiscAmt ?? 0);
            // Only negative PayAmt rows of SellWay "M" are summed, so this total is zero or below,
            // and the count on the next line uses the same filter.
            decimal _D_SELFDISC = _PposTranPays.Where(p => p.PayAmt < 0).Sum(p => p.PayAmt);
            int _I_SELFQTY = _PposTranPays.Where(p => p.PayAmt < 0).Count();
            decimal _D_TIP = _OposTranPays.Sum(p => p.OverAmt ?? 0) - _MposTranPays.Sum(p => p.OverAmt ?? 0);
            // Pay leaves out OverAmt. An "A" row paying 100 with OverAmt 10 adds 90, and "B" and
            // "D" rows are taken off in the same way.
            decimal _D_PAY = _OposTranPays.Sum(p => p.PayAmt - (p.OverAmt ?? 0)) - _MposTranPays.Sum(p => p.PayAmt - (p.OverAmt ?? 0))
                - _TposTranPays.Sum(p => p.PayAmt - (p.OverAmt ?? 0));
            // Sum over nullable ints skips null CustNumber values and gives 0 for an empty list.
            int? _I_YCUSTOM = _OposTranPays.Sum(p => p.CustNumber) - _MposTranPays.Sum(p => p.CustNumber);
            decimal _D_CUSTUNIT = -_MposTranPays.Sum(p => p.PayAmt);

            // The anonymous property names become the JSON keys. Amounts are formatted with
            // "#0.00", so 3 becomes "3.00". _I_RETAILED counts distinct Flowno values among the
            // "A" rows, so several pay rows of one flow count once.
            result.Entity = new
            {
                _I_YCUSTOM,
                _I_RETAILED = _OposTranPays.GroupBy(p => p.Flowno).Count(),
                _D_ALLDISC = _D_ALLDISC.ToString("#0.00"),
                _D_SELFDISC = _D_SELFDISC.ToString("#0.00"),
                _I_SELFQTY = _I_SELFQTY.ToString("#0.00"),
                _I_VOIDSALE = _MposTranPays.Count(),
                _D_TIP = _D_TIP.ToString("#0.00"),
                _D_PAY = _D_PAY.ToString("#0.00"),
                PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                _wareHouse.WareHouseName,
                posFenviZa.PosNo,
            };

            result.IsSucceed = true;

            return JsonConvert.SerializeObject(result);
        }

        public string GetNoPayReport()
        {
            var result = new ServiceResult<object> { IsSucceed = false };
            var query2 = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // When the POS has HkSvrFlag "Y", the service is resolved under the key "Secondary";
            // otherwise it is resolved with a null key.
            var tranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(query2.HkSvrFlag == "Y" ? "Secondary" : null).GetPosTranFlowHD();
            // Rows are grouped by the PluNo and PluName pair, so one name under two PluNo values
            // stays as two lines. Proportion is left at 0.
            var tranFlowHDStatistics = tranFlowHDs.GroupBy(q => new { q.PluNo, q.PluName }).Select(tmp => {
                return new NoPayData
                {
                    PluName = tmp.Key.PluName,
                    Qty = tmp.Sum(p => p.SaleQty),
                    Amt = tmp.Sum(p => p.SaleAmt),
                    Proportion = 0
                };
            }).ToList();

            // _I_RETAILED sums the grouped quantities, and GetValueOrDefault turns a null total
            // into 0. The amount total uses "#0.00", and _I_VOIDSALE is always 0.
            var tranFlowHDData = new
            {
                _I_RETAILED = tranFlowHDStatistics.Sum(p => p.Qty).GetValueOrDefault(),
                _D_PAY = tranFlowHDStatistics.Sum(p => p.Amt).ToString("#0.00"),
                _I_VOIDSALE = 0
            };
            tranFlowHDStatistics.ForEach(p =>
            {

            });
            // The totals go under the key tranFlowHDStatistics and the per-item rows under
            // tranFlowHDDetail, so the names are crossed against the local variables.
            result.Entity = new { tranFlowHDStatistics = tranFlowHDData, tranFlowHDDetail = tranFlowHDStatistics };
            result.IsSucceed = true;
            return JsonConvert.SerializeObject(result);
        }
    }
}
