/*
 * Summarises one shift for a cashier. It holds sales totals, transfer and guest counts, payment
 * amounts, paid-in and paid-out amounts, CardAdd and CardRtn figures, start and end times, and
 * flow number bounds. Apart from TId and TAccount, every numeric and date field is nullable, so an
 * unrecorded figure stays null rather than 0.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class Shift
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseID { get; set; }

        public String flowno { get; set; }

        public String CashierId { get; set; }

        public String Accdate { get; set; }

        public Decimal? GrosalAmt { get; set; }

        public Decimal? DiscAmt { get; set; }

        public Decimal? RtnAmt { get; set; }

        public Decimal? SaleAmt { get; set; }

        public Int32? tranInCount { get; set; }

        public Int32? tranOutCount { get; set; }

        public Int32? CustNumber { get; set; }

        public Int32? CustManNumber { get; set; }

        public Int32? CustWoManNumber { get; set; }

        public Int32? CustChildNumber { get; set; }

        public String payWay { get; set; }

        public Decimal? payAmt { get; set; }

        public Decimal? OverAmt { get; set; }

        public Decimal? shiftAmt { get; set; }

        public Decimal? PaidInAmt { get; set; }

        public Decimal? PaidOutAmt { get; set; }

        public Decimal? CardAddAmt { get; set; }

        public Decimal? CardRealAmt { get; set; }

        public Int32? CardAddCnt { get; set; }

        public Decimal? CardRtnAmt { get; set; }

        public Decimal? CardRealRtnAmt { get; set; }

        /// <summary>
        /// CardRtnCnt is a nullable decimal while CardAddCnt and payCnt are nullable Int32, so the
        /// counts do not share a type and mixing them in arithmetic yields a decimal.
        /// </summary>
        public Decimal? CardRtnCnt { get; set; }

        public Int32? payCnt { get; set; }

        /// <summary>
        /// bTime and eTime are independent nullable dates, and nothing here requires eTime to be
        /// after bTime.
        /// </summary>
        public DateTime? bTime { get; set; }

        public DateTime? eTime { get; set; }

        public DateTime? operDate { get; set; }

        public String Remark { get; set; }

        public String UploadFlag { get; set; }

        public String AccDateID { get; set; }

        public Decimal? uniqueID { get; set; }

        public Decimal? GiveAmt { get; set; }

        public String TimeBand { get; set; }

        /// <summary>
        /// minFlowNo and maxFlowNo are strings, so any ordering between them is by text, where "9"
        /// sorts after "10".
        /// </summary>
        public String minFlowNo { get; set; }

        public String maxFlowNo { get; set; }

        public Decimal? RealRmbAmt { get; set; }

        public Int32? LkCount { get; set; }

        public Int32? FkCount { get; set; }

        public Int32? TkCount { get; set; }

        public Decimal? MeCnt { get; set; }

        public Decimal? agentAmt { get; set; }

        public String ShiftUpdateFlag { get; set; }
    }
}
