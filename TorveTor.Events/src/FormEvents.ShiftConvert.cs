/*
 * Flattens one shift record and one optional payment-method record into a single anonymous object
 * for the shift work sheet. Each figure is read through Field, which accepts either of two
 * property names, so shift and payment objects of two different shapes feed the same output. The
 * index i decides which row carries the shift-wide totals: only row 0 takes them from the shift,
 * while every row takes its own payment figures. A null payment record yields zero amounts and pay
 * way "A".
 */
using System;
using System.Linq;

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
                // Each name pair lists the property of one record shape, then the other. With no
                // payment record, amounts fall back to the string "0.00", not a number.
                var SummarySumB = posTranPay == null ? "0.00" : Field(posTranPay, "SalAmt", "SaleAmt");
                // GiveAmt is read directly rather than through Field, so both payment shapes must
                // expose a property with exactly this name, or the dynamic binder throws at run
                // time.
                var SummarySumD = posTranPay == null ? "0.00" : posTranPay.GiveAmt;
                var SummarySumE = posTranPay == null ? "0.00" : Field(posTranPay, "DisAmt", "DiscAmt");
                var SummarySumF = posTranPay == null ? "0.00" : Field(posTranPay, "AmtDisAmt", "SaleReceiveAmt");
                var SummarySumG = posTranPay == null ? "0.00" : Field(posTranPay, "PayAmt", "ActAmt");
                // Counts default to integer 0 while amounts default to the string "0.00", so the
                // same output field can differ in type between rows with and without a payment
                // record.
                var SummarySumC = posTranPay == null ? 0 : Field(posTranPay, "PayNumber", "PayCnt");
                // Shift fields have no null guard: a null shift makes Field throw a
                // NullReferenceException from obj.GetType().
                var SummaryStartTime = Field(shift, "OpenTime", "OpenDeskTime");
                var SummaryEndTime = Field(shift, "PrintTime", "OutAccTime");
                var SummaryAccDate = Field(shift, "StartAccDate", "BegBusDate");//工作日
                var SummaryTimeBand = Field(shift, "StartCashTime", "TimeBandName");//班次
                var SummaryUser = Field(shift, "StartOperName", "OperName");//操作员名
                var SummaryNo = Field(shift, "StartShiftNo", "ShiftFlowNo");//班次编号
                var PayId = posTranPay == null ? "A" : posTranPay.PayWay;
                // Shift totals go only into row 0. For i = 1, 2 and so on, CustNum and TranCnt
                // become 0 and the amounts "0.00", so each shift total appears in just one row.
                var SummaryStartCustnum = i == 0 ? Field(shift, "SellTranAspirationAmt", "CustNumber") : 0;
                var SummaryEndCustnum = i == 0 ? Field(shift, "SellTranNum", "CustActNum") : 0;
                var SummaryArrears = i == 0 ? Field(shift, "SellTranRecAmtX", "HandIncomeAmt") : "0.00";
                var SummaryPaidInAmount = i == 0 ? Field(shift, "SellTranRecAmt", "GrantCheckAmt") : "0.00";
                var SummaryPaidOutAmount = i == 0 ? Field(shift, "SellTranRecAmtA", "CardRealAmt") : "0.00";
                var SummarySumAddYingShou = i == 0 ? Field(shift, "SellTranPayAmtAA", "NotActAmt") : "0.00";//应收增加金额
                var SummarySumAddJiShu = i == 0 ? Field(shift, "SellTranPayNumberAA", "NotActNum") : 0;//应收增加人数
                var SummaryCuId = i == 0 ? Field(shift, "SellTranPayAmtAAA", "CouponAmt") : "0.00";
                var SummarySumIcPay = i == 0 ? Field(shift, "SellTranPayAmt", "PayAmt") : "0.00";
                var SummarySumIcCancel = i == 0 ? Field(shift, "SellTranFavorAmt", "NoPayAmt") : "0.00";
                var DishPay_Deposit = i == 0 ? Field(shift, "SellTranIngroomAmt", "RoomAmt") : "0.00";
                var SummarySumDaiJinQuanXFJE = i == 0 ? Field(shift, "SellTranOutgroomAmt", "NotRoomAmt") : "0.00";
                var SummarySumFuWuFeiZWFJE = i == 0 ? Field(shift, "SellTranOverAmt", "OverFeeAmt") : "0.00";
                var SummarySumJinJiKOut = i == 0 ? Field(shift, "SellTranIngroomNumberAA", "RoomNum") : 0;//流入次数
                var SummarySumJinJiKOutCNT = i == 0 ? Field(shift, "SellTranOutgroomNumberAAA", "NotRoomNum") : 0;//流出次数

                // Some output names replace the local ones, such as SummarySumB becoming GrosalAmt
                // and SummarySumF becoming SaleAmt. Others keep the local name, so callers read a
                // mix of both naming styles.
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
                    SummaryTimeBand,
                    SummaryUser,
                    ShiftNo = SummaryNo,
                    PayWay = PayId,
                    CustNum = SummaryStartCustnum,
                    TranCnt = SummaryEndCustnum,
                    RtnAmt = SummaryArrears,
                    PaidInAmt = SummaryPaidInAmount,
                    PaidOutAmt = SummaryPaidOutAmount,
                    SummarySumAddYingShou,
                    MemberRecharge = SummaryCuId,
                    SummarySumAddJiShu,
                    BorrowChange = SummarySumIcPay,
                    SummarySumIcCancel,
                    DishPay_Deposit,
                    SummarySumDaiJinQuanXFJE,
                    OverAmt = SummarySumFuWuFeiZWFJE,
                    TranInCNT = SummarySumJinJiKOut,
                    TranOutCNT = SummarySumJinJiKOutCNT
                };
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The value of the first of names that obj has: GetEmployeeShiftReport and PrintShift hand this method
        /// the same shift and payment figures under different names.
        /// </summary>
        private static object Field(object obj, params string[] names)
        {
            // Select is lazy, so the names are tried in order and lookup stops at the first public
            // property found. For "SalAmt", "SaleAmt" on an object with only SaleAmt, GetProperty
            // returns null for the first name and SaleAmt's value is returned. If obj has none of
            // the names, First throws InvalidOperationException.
            return names.Select(n => obj.GetType().GetProperty(n)).First(p => p != null).GetValue(obj, null);
        }

        #endregion
    }
}
