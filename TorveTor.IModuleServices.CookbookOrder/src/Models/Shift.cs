/*
 * Holds one shift summary: cashier, times, sales, return and discount amounts, customer and
 * transaction counts, pay and card totals, flow number range and upload flags. Only Id, TId and
 * Account are non-nullable; every other number or date may be null.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class Shift
    {
        public int Id { get; set; }
        public int TId { get; set; }
        /// <summary>
        /// Account is used here, where the send models use TAccount.
        /// </summary>
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string Flowno { get; set; }
        public string CashierId { get; set; }
        /// <summary>
        /// EndTime and AccDate are strings, while BTime, ETime and OperDate below are nullable
        /// DateTime values.
        /// </summary>
        public string EndTime { get; set; }
        public string OperName { get; set; }
        public string AccDate { get; set; }
        public decimal? GrosalAmt { get; set; }
        public decimal? DiscAmt { get; set; }
        public decimal? RtnAmt { get; set; }
        public decimal? SaleAmt { get; set; }
        /// <summary>
        /// Counts such as TranInCount and CustNumber are nullable ints, so null and 0 differ.
        /// </summary>
        public int? TranInCount { get; set; }
        public int? TranOutCount { get; set; }
        public int? CustNumber { get; set; }
        public int? CustManNumber { get; set; }
        public int? CustWoManNumber { get; set; }
        public int? CustChildNumber { get; set; }
        public string PayWay { get; set; }
        public decimal? PayAmt { get; set; }
        public decimal? OverAmt { get; set; }
        public decimal? ShiftAmt { get; set; }
        public decimal? PaidInAmt { get; set; }
        public decimal? PaidOutAmt { get; set; }
        public decimal? CardAddAmt { get; set; }
        public decimal? CardRealAmt { get; set; }
        public int? CardAddCnt { get; set; }
        public decimal? CardRtnAmt { get; set; }
        public decimal? CardRealRtnAmt { get; set; }
        /// <summary>
        /// CardRtnCnt is a nullable decimal while CardAddCnt and payCnt are nullable ints.
        /// </summary>
        public decimal? CardRtnCnt { get; set; }
        public int? payCnt { get; set; }
        public DateTime? BTime { get; set; }
        public DateTime? ETime { get; set; }
        public DateTime? OperDate { get; set; }
        public string Remark { get; set; }
        public string UploadFlag { get; set; }
        /// <summary>
        /// UniqueID is a nullable decimal, not an int.
        /// </summary>
        public decimal? UniqueID { get; set; }
        public decimal? GiveAmt { get; set; }
        public string TimeBand { get; set; }
        /// <summary>
        /// MinFlowNo and MaxFlowNo are strings holding the ends of a flow number range.
        /// </summary>
        public string MinFlowNo { get; set; }
        public string MaxFlowNo { get; set; }
        public decimal? RealRmbAmt { get; set; }
        public int? LkCount { get; set; }
        public int? FkCount { get; set; }
        public int? TkCount { get; set; }
        public decimal? MeCnt { get; set; }
        public decimal? AgentAmt { get; set; }
        public string ShiftUpdateFlag { get; set; }
    }
}
