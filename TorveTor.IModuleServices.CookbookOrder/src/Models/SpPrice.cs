/*
 * Holds one promotion row for a product: sheet number, type and style, old and promotional price,
 * discount, sold and saleable quantities, date, time and week windows and group fields.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 特价促销表
    /// </summary>
    public class SpPrice
    {
        /// <summary>
        /// Id and TId are non-nullable; TId_local and TAccount may be null.
        /// </summary>
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int? TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string ProductNo { get; set; }
        public string PmSheetNo { get; set; }
        public string SpType { get; set; }
        public decimal? OldPrice { get; set; }
        /// <summary>
        /// Named spPrice in lower case; a member may not share its enclosing type's name, so
        /// SpPrice would not compile here.
        /// </summary>
        public decimal? spPrice { get; set; }
        public decimal? Discount { get; set; }
        public decimal? SaleQty { get; set; }
        public decimal? SoldQty { get; set; }
        /// <summary>
        /// StartDate, EndDate, StartTime and EndTime are strings, as is WeekStr.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string WeekStr { get; set; }
        public string SpStyle { get; set; }
        public string DtlPluNo { get; set; }
        public string GrpID { get; set; }
    }
}
