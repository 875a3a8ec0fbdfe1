/*
 * Maps rows of the KitPrtInfo table to objects with a database-generated Id key, a required TId
 * and Account, and mostly string or nullable settings. The class holds data only.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("KitPrtInfo")]
    public class KitPrtInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and Account are required ints that default to 0, while TId_local may be null.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string KitName { get; set; }
        public int? KitOption { get; set; }
        public string KitInter { get; set; }
        /// <summary>
        /// BillCount, PaperSize, HavePrintCnt, PluLineCnt and PaperHeight are nullable ints, so
        /// null means no value was stored, distinct from 0.
        /// </summary>
        public int? BillCount { get; set; }
        public string DrvName { get; set; }
        public string PrtType { get; set; }
        /// <summary>
        /// PrtPort and PortRate are held as strings, so no numeric range is enforced on them here.
        /// </summary>
        public string PrtPort { get; set; }
        public string PortRate { get; set; }
        public string PrtIpAddr { get; set; }
        public string AutoCut { get; set; }
        public string BeepFlag { get; set; }
        public string KitStatus { get; set; }
        public string CnStatus { get; set; }
        public string PaperStyle { get; set; }
        public int? PaperSize { get; set; }
        public DateTime? OperDate { get; set; }
        public int? HavePrintCnt { get; set; }
        public int? PluLineCnt { get; set; }
        public string KitBillName { get; set; }
        public string KitKcBillName { get; set; }
        public string BkKitName { get; set; }
        public string OrdField { get; set; }
        public string PaperHeightStyle { get; set; }
        public int? PaperHeight { get; set; }
    }
}
