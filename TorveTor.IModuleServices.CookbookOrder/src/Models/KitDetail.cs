/*
 * Holds one detail row of the pos_KitDetail table named in the summary. It has only
 * auto-properties, with no checks or defaults, so any rule about its values belongs to callers.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    ///模具单明细表(pos_KitDetail)
    /// </summary>
    public class KitDetail
    {
        public long TId { get; set; }
        public string WarehouseID { get; set; }
        public string flowno { get; set; }
        public long itemseq { get; set; }
        public string siteno { get; set; }
        public string foodType { get; set; }
        public string pluName { get; set; }
        /// <summary>
        /// Qty and unitPrice are non-nullable decimals, so an unset value reads as 0, not null.
        /// </summary>
        public decimal Qty { get; set; }
        public decimal unitPrice { get; set; }
        public string tasteStr { get; set; }
        public decimal CanSellDay { get; set; }
        public string unitName { get; set; }
        public string bcatno { get; set; }
        public string scatno { get; set; }
        public string itemsize { get; set; }
        public string Remark { get; set; }
        public string pluno { get; set; }
        public string plusubName { get; set; }
        public string suitPluName { get; set; }
        public string RtnReason { get; set; }
        public string MainPrtName { get; set; }
        public string HcFlag { get; set; }
        /// <summary>
        /// HcQty is a string, unlike the decimal Qty, so callers must parse it before any
        /// arithmetic.
        /// </summary>
        public string HcQty { get; set; }
        public string QtyMark { get; set; }
    }
}
