using System;

namespace TorveTor.Events
{
    //自定义事件的入口
    public partial class FormEvents
    {

        #region 开启关闭班次，打印班次工作单

        //打印班次工作单
        public dynamic ConvertSingleShift(dynamic shift,dynamic posTranPay,int i)
        {
            try
            {
                // Every payment figure falls back independently when posTranPay is null, so a
                // shift with no payment total still yields a printable row with zero amounts.
                var SummarySumB = posTranPay == null ? "0.00" : posTranPay.GrosalAmt;
                var SummarySumD = posTranPay == null ? "0.00" : posTranPay.GiveAmt;
                var SummarySumE = posTranPay == null ? "0.00" : posTranPay.DiscAmt;
                var SummarySumF = posTranPay == null ? "0.00" : posTranPay.SaleAmt;
                var SummarySumG = posTranPay == null ? "0.00" : posTranPay.PayAmt;
                // The count falls back to the number 0 while the amounts fall back to the string
                // "0.00", so the fields are not all of one type.
                var SummarySumC = posTranPay == null ? 0 : posTranPay.PayCount;
                var SummaryStartTime = shift.BeginTime;
                var SummaryEndTime = shift.EndTime;
                var SummaryAccDate = shift.AccDate;//工作日
                var SummaryTimeBand = shift.TimeBand;//班次
                var SummaryUser = shift.UserName;//操作员名
                var SummaryNo = shift.ShiftNo;//班次编号
                // "A" is the pay-way code used when there is no payment total.
                var PayId = posTranPay == null ? "A" : posTranPay.PayWay;
                // Shift-wide figures go only on the row where i is 0; every other row carries 0 or
                // "0.00", so adding the rows together counts each shift figure once. With three
                // payment rows, the shift's CustNum appears on the first and 0 on the other two.
                var SummaryStartCustnum = i == 0 ? shift.CustNum : 0;
                var SummaryEndCustnum = i == 0 ? shift.TranCnt : 0;
                var SummaryArrears = i == 0 ? shift.RtnAmt : "0.00";
                var SummaryPaidInAmount = i == 0 ? shift.PaidInAmt : "0.00";
                var SummaryPaidOutAmount = i == 0 ? shift.PaidOutAmt : "0.00";
                var SummarySumAddYingShou = i == 0 ? shift.NegICAddAmt : "0.00";//应收增加金额
                var SummarySumAddJiShu = i == 0 ? shift.NegICAddCNT : 0;//应收增加人数
                var SummaryCuId = i == 0 ? shift.MemberRecharge : "0.00";
                var SummarySumIcPay = i == 0 ? shift.BorrowChange : "0.00";
                var SummarySumIcCancel = i == 0 ? shift.AntiCheckout : "0.00";
                var DishPay_Deposit = i == 0 ? shift.DineAmt : "0.00";
                var SummarySumDaiJinQuanXFJE = i == 0 ? shift.TakeawayAmt : "0.00";
                var SummarySumFuWuFeiZWFJE = i == 0 ? shift.OverAmt : "0.00";
                var SummarySumJinJiKOut = i == 0 ? shift.TranInCNT : 0;//流入次数
                var SummarySumJinJiKOutCNT = i == 0 ? shift.TranOutCNT : 0;//流出次数

                // The anonymous object is returned as dynamic, so the caller finds each field by
                // its property name, and renaming a field changes what the report reads.
                // Its fields carry the names they were read under: PostShift reads them so.
                return new
                {
                    GrosalAmt = SummarySumB,
                    GiveAmt = SummarySumD,
                    DiscAmt = SummarySumE,
                    SaleAmt = SummarySumF,
                    PayAmt = SummarySumG,
                    PayCnt = SummarySumC,
                    BeginTime = SummaryStartTime,
                    EndTime = SummaryEndTime,
                    AccDate = SummaryAccDate,
                    TimeBand = SummaryTimeBand,
                    UserName = SummaryUser,
                    ShiftNo = SummaryNo,
                    PayWay = PayId,
                    CustNum = SummaryStartCustnum,
                    TranCnt = SummaryEndCustnum,
                    RtnAmt = SummaryArrears,
                    PaidInAmt = SummaryPaidInAmount,
                    PaidOutAmt = SummaryPaidOutAmount,
                    NegICAddAmt = SummarySumAddYingShou,
                    MemberRecharge = SummaryCuId,
                    NegICAddCNT = SummarySumAddJiShu,
                    BorrowChange = SummarySumIcPay,
                    AntiCheckout = SummarySumIcCancel,
                    DineAmt = DishPay_Deposit,
                    TakeawayAmt = SummarySumDaiJinQuanXFJE,
                    OverAmt = SummarySumFuWuFeiZWFJE,
                    TranInCNT = SummarySumJinJiKOut,
                    TranOutCNT = SummarySumJinJiKOutCNT
                };
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" restarts the stack trace at this method.
                throw ex;
            }
        }

        #endregion
    }
}
