/*
 * Holds one transaction log entry: type, reason, remark, operator and authorizer, food, quantity
 * and amount, desk, POS, time band and shift and tran flow numbers.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class TranLog
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string TranType { get; set; }
        public string TranReason { get; set; }
        public string TranRemark { get; set; }
        /// <summary>
        /// OperDate and DcTime are strings here, not DateTime values as in SendMaster or Shift.
        /// </summary>
        public string OperDate { get; set; }
        public string OperID { get; set; }
        public string AuthID { get; set; }
        public string Foodno { get; set; }
        public string FoodName { get; set; }
        /// <summary>
        /// Qty and Amt are nullable decimals, so a log entry may carry neither.
        /// </summary>
        public decimal? Qty { get; set; }
        public decimal? Amt { get; set; }
        public string DeskNo { get; set; }
        public string UnitName { get; set; }
        public string PosNo { get; set; }
        public string TimeBand { get; set; }
        public string DcTime { get; set; }
        /// <summary>
        /// ShiftFlowNo and TranflowNo are kept as separate strings.
        /// </summary>
        public string ShiftFlowNo { get; set; }
        public string TranflowNo { get; set; }
    }
}
