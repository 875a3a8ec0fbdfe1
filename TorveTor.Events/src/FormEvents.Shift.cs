/*
 * Builds and prints a staff shift-handover report for one shift number. The shift's payment
 * records are loaded and split by their SellWay code. They are totalled into one shift-wide
 * summary and into one set of totals for each payment way among the "A" records.
 * ConvertSingleShift merges each set of totals with the summary into a dynamic row. The rows
 * become Shift records, which go to a background print job together with the terminal's settings,
 * cached per terminal number in _tsPosInfos.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Print;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TorveTor.Events
{
    public partial class FormEvents
    {


        //班次打印
        public void PrintShift(string shiftNo)
        {
            // Holds the dynamic rows from ConvertSingleShift, one for each payment-way group, or a
            // single row when there are none.
            var list = new List<dynamic>();
            var shifts = new List<Shift>();
            var tranpays = ServiceBase.StaticGetService<IPosTranpayService>().GetPosTranPayByShiftNo(shiftNo);
            // Loads the flow records for the flow numbers of this shift's payments. They are used
            // only for NoPayAmt, which sums the SaleAmt of their "B" records.
            var tranflows = ServiceBase.StaticGetService<IPosTranflowService>().GetUpPosTranFlowByFlowNos(tranpays.Select(p => p.Flowno).ToArray());
            // Only the first "O" row is used. tranPayCur is null for a shift with no "O" row,
            // so its fields are read null-conditionally further down.
            var tranPayCur = tranpays.Where(p => p.SellWay == "O").FirstOrDefault();//本班开始
            var tranPay = tranpays.Where(p => p.SellWay == "F").FirstOrDefault();//备用金
            // Most totals below take the "A" records (tranPayD) and subtract the matching "B"
            // records (tranPayE). For example, "A" sale amounts of 100 and 50 with a "B" pay
            // amount of 30 give a SaleAmt of "120.00".
            var tranPayD = tranpays.Where(p => p.SellWay == "A").ToList();
            var tranPayE = tranpays.Where(p => p.SellWay == "B").ToList();
            var tranPayK = tranpays.Where(p => p.SellWay == "D").ToList();
            var tranPayL = tranpays.Where(p => p.SellWay == "M").ToList();
            var tranPayM = tranpays.Where(p => p.SellWay == "I").ToList();
            var tranPayN = tranpays.Where(p => p.SellWay == "U").ToList();
                                                                          //总计
            var amts = tranpays.Where(p => p.SellWay == "A").GroupBy(p => p.PayWay).Select(p =>
            {
                // tranPayAs stays empty for every group except PayWay "A", which uses the "D"
                // records instead. For example, an "A" group paying 200 against "D" records paying
                // 20 gives an ActAmt of "180.00".
                var tranPayAs = new List<PosTranPay>();
                if (p.Key == "A")
                {
                    tranPayAs = tranPayK;
                }
                return new
                {
                    SaleAmt = p.Sum(m => m.SaleAmt.GetValueOrDefault()).ToString("#0.00"),//总金额
                    GiveAmt = p.Sum(m => m.GiveAmt.GetValueOrDefault()).ToString("#0.00"),//赠送
                    DiscAmt = p.Sum(m => m.DiscAmt.GetValueOrDefault()).ToString("#0.00"),//折扣
                    SaleReceiveAmt = p.Sum(m => m.SaleAmt.GetValueOrDefault()).ToString("#0.00"),//总金额
                    ActAmt = (p.Sum(m => m.PayAmt) - tranPayAs.Sum(m => m.PayAmt)).ToString("#0.00"),//实收金额
                    PayWay = p.Key,//支付方式
                    PayCnt = (p.Count()),//支付笔数
                };
            }).ToList();


            // Index passed to ConvertSingleShift; it counts the rows added so far.
            int num = 0;
            var o = tranPayCur?.TimeBand;
            // When the shift has no "O" record, the time band passed here is null.
            var reasonName = ServiceBase.StaticGetService<ICodeFenviZa>().GetReasonNameByTimeBand(o);
            // FirstOrDefault can return null, so user.Name is read null-conditionally.
            var user = ServiceBase.StaticGetService<IUserService>().GetUserByUserName(new[] { tranPayCur?.OperId }).FirstOrDefault();
            // Sum of the positive pay amounts of the "M" records. It is reported as CouponAmt and
            // stored as CardAddAmt on every Shift record.
            var mb = tranPayL.Where(p => p.PayAmt > 0).Sum(p => p.PayAmt);
            // Shift-wide summary shared by every row. Most amounts are formatted "#0.00". Records
            // with a null SaleAmt add nothing to the nullable sums, because LINQ Sum skips nulls.
            var items = new
            {
                OpenDeskTime = tranPayCur?.OpenDeskDate?.ToString("yyyy-MM-dd HH:mm"),//开机时间
                OutAccTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),//关机时间
                BegBusDate = tranPayCur?.AccDate.ToString(),//开机营业日
                TimeBandName = reasonName,//开机班次名称
                OperName = user?.Name,//员工姓名
                ShiftFlowNo = tranPayCur?.ShiftFlowNo,//班次流水号
                CustNumber = tranPayD.Sum(p => p.CustNumber) - tranPayE.Sum(p => p.CustNumber),//就餐总人数
                CustActNum = tranPayD.Count(),//结账笔数
                SaleAmt = (tranPayD.Sum(p => p.SaleAmt) - tranPayE.Sum(p => p.PayAmt))?.ToString("#0.00"),//收款金额
                GiveAmt = (tranPayD.Sum(p => p.GiveAmt) - tranPayE.Sum(p => p.GiveAmt))?.ToString("#0.00"),//赠送
                DiscAmt = (tranPayD.Sum(p => p.DiscAmt.GetValueOrDefault()) - tranPayE.Sum(p => p.DiscAmt.GetValueOrDefault())).ToString("#0.00"),//折扣
                SaleReceiveAmt = (tranPayD.Sum(p => p.SaleAmt - (p.OverAmt ?? 0)) - tranPayE.Sum(p => p.PayAmt - (p.OverAmt ?? 0)))?.ToString("#0.00"),//实际产生金额
                ActDishesAmt = (tranPayD.Sum(p => p.SaleAmt - (p.OverAmt ?? 0)) - tranPayE.Sum(p => p.PayAmt - (p.OverAmt ?? 0)))?.ToString("#0.00"),//实际金额合计
                NoPayAmt = tranflows.Where(p => p.SellWay == "B").Sum(p => p.SaleAmt),//未支付
                GrantCheckAmt = tranPayM.Sum(p => p.PayAmt).ToString("#0.00"),//转挂账合计
                CardRealAmt = tranPayN.Sum(p => p.PayAmt).ToString("#0.00"),//会员卡合计
                NotActAmt = tranPayL.Where(p => p.PayAmt < 0).Sum(p => p.PayAmt).ToString("#0.00"),
                CouponAmt = mb.ToString("#0.00"),
                NotActNum = tranPayL.Count(p => p.PayAmt < 0),
                PayAmt = tranPayCur?.PayAmt.ToString("#0.00"),
                HandIncomeAmt = tranPayE.Sum(p => p.PayAmt).ToString("#0.00"),
                RoomAmt = (tranPayD.Where(p => p.IsInRoom == "Y").Sum(p => p.PayAmt) - tranPayE.Where(p => p.IsInRoom == "Y").Sum(p => p.PayAmt)).ToString("#0.00"),//客房消费
                NotRoomAmt = (tranPayD.Where(p => p.IsInRoom == "N").Sum(p => p.PayAmt) - tranPayE.Where(p => p.IsInRoom == "N").Sum(p => p.PayAmt)).ToString("#0.00"),//现金消费
                OverFeeAmt = (tranPayD.Sum(p => p.OverAmt.GetValueOrDefault()) - tranPayE.Sum(p => p.OverAmt.GetValueOrDefault())).ToString("#0.00"),//服务费
                RoomNum = tranPayD.Where(p => p.IsInRoom == "Y").Count() - tranPayE.Where(p => p.IsInRoom == "Y").Count(),//客房消费笔数
                NotRoomNum = tranPayD.Where(p => p.IsInRoom == "N").Count() - tranPayE.Where(p => p.IsInRoom == "N").Count()
            };

            // Each payment-way group is combined with the same summary and with its own index, in
            // the order the groups were produced.
            foreach (var amt in amts)
            {
                if (num == 0)
                {
                    list.Add(ConvertSingleShift(items, amt, num));

                }
                else
                {
                    list.Add(ConvertSingleShift(items, amt, num));
                    
                }
                num++;
            }
            // With no "A" records there are no groups, so one row with a null group is added and
            // the summary is still stored and printed.
            if (amts.Count()==0)
            {
                list.Add(ConvertSingleShift(items, null, num));
            }

            var posinfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();

            #region 更改员工交班数据库
            foreach (var item in list)
            {
                // Fields are read from the dynamic rows at run time. A missing member, an
                // unparsable EndTime or a BeginTime that is set but unparsable throws here.
                var item2 = new Shift
                {
                    AccDate = item.AccDate,
                    Account = _wareHouse.Account ?? 0,
                    BTime = item.BeginTime == null ? (DateTime?)null : DateTime.Parse(item.BeginTime),
                    ETime = DateTime.Parse(item.EndTime),
                    WarehouseID = _wareHouse.WareHouseID,
                    CustChildNumber = 0,//客户儿童数量
                    CustManNumber = 0,//客户成人数量
                    CustNumber = item.CustNum,
                    CustWoManNumber = 0,//客户女性数量
                    CashierId = LoginUser.UserName,
                    DiscAmt = Convert.ToDecimal(item.DiscAmt),
                    Flowno = item.ShiftNo,
                    GiveAmt = Convert.ToDecimal(item.GiveAmt),
                    GrosalAmt = Convert.ToDecimal(item.GrosalAmt),
                    MaxFlowNo = tranpays.Where(p => !string.IsNullOrEmpty(p.Flowno)).Max(p => p.Flowno),
                    MinFlowNo = tranpays.Where(p => !string.IsNullOrEmpty(p.Flowno)).Min(p => p.Flowno) ?? "",
                    OperDate = DateTime.Now,
                    OverAmt = Convert.ToDecimal(item.OverAmt),
                    PaidInAmt = Convert.ToDecimal(item.PaidInAmt),
                    PaidOutAmt = Convert.ToDecimal(item.PaidOutAmt),
                    PayAmt = Convert.ToDecimal(item.PayAmt),
                    PayWay = item.PayWay,
                    RtnAmt = Convert.ToDecimal(item.RtnAmt),
                    UploadFlag = "N",
                    Remark = "",
                    ShiftAmt = Convert.ToDecimal(item.BorrowChange),
                    ShiftUpdateFlag = "N",
                    TimeBand = tranPayCur?.TimeBand,
                    TranInCount = item.TranInCNT,
                    TranOutCount = item.TranOutCNT
                    ,
                    SaleAmt = Convert.ToDecimal(item.SaleAmt),
                    payCnt = item.PayCnt,
                    MeCnt = item.TranCnt,
                   CardAddAmt = mb,//卡充值
                    CardRealAmt = 0,//卡消费
                    CardRealRtnAmt = 0,//余额
                    CardRtnAmt = 0,//卡退
                    RealRmbAmt = 0,//卡清余额
                    AgentAmt = 0//员工签单
                };
                // This list is what gets printed below.
                shifts.Add(item2);
            }
            #endregion

            var tsPosInfoItems = new List<TsPosInfo>();
            // The terminal settings are loaded from the service once per terminal number and then
            // reused from _tsPosInfos. The dictionary itself is created on first use.
            if (_tsPosInfos == null || !_tsPosInfos.ContainsKey(posinfo.PosNo))
            {
                _tsPosInfos = _tsPosInfos == null ? new Dictionary<string, List<TsPosInfo>>() : _tsPosInfos;
                tsPosInfoItems = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByScat(posinfo.PosNo);
                _tsPosInfos.Add(posinfo.PosNo, tsPosInfoItems);
            }
            else
            {
                tsPosInfoItems = _tsPosInfos[posinfo.PosNo];
            }

            // The print job runs on the thread pool and is not awaited, so PrintShift returns
            // before printing finishes. Exceptions thrown inside the job do not reach the caller.
            Task.Factory.StartNew(() =>
            {
                PrintCommon printCommon = new PrintCommon();
                // The "PrinterType" setting is read again here on every print rather than taken
                // from the cached items. Printing is skipped only when its value is exactly "无".
                if (ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("PrinterType").ParaValue != "无")
                {
                    printCommon.sucessPrint("员工交班报表", shifts, posinfo.PosNo, LoginUser, tsPosInfoItems);

                }
            });
        }
    }
}
