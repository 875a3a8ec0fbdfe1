/*
 * Maps one row of the FoodInfo table to an object through data-annotation attributes, so a data
 * layer can read and write the row as properties. The class holds data only: it has no methods,
 * and every property is a plain automatic getter and setter with no checks. The database assigns
 * the key. Value-type properties without a question mark hold zero when not set, while nullable
 * ones and strings hold null.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;


    /// <summary>
    /// The Table attribute fixes the table name, so renaming the class leaves the mapping to
    /// FoodInfo unchanged.
    /// </summary>
    [Table("FoodInfo")]
    public class FoodInfo
    {
        /// <summary>
        /// Id is the primary key and the database generates it on insert; TId below is a separate
        /// ordinary column and is not part of the key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId is not nullable, so an object whose TId is never set holds 0 and is written as 0.
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// Unlike TId, Id_local may be null, which leaves the column empty instead of holding 0.
        /// </summary>
        public int? Id_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string YSWarehouseNo { get; set; }
        public string FoodNo { get; set; }
        public string ItemNo { get; set; }
        public string FoodName { get; set; }
        public string FoodSubName { get; set; }
        public string SpellName { get; set; }
        public string CatNo { get; set; }
        public string UnitNo { get; set; }
        public string BrandNo { get; set; }
        public string OrderUnit { get; set; }
        /// <summary>
        /// The decimal? amounts from here on may be null; in C# arithmetic with a null operand
        /// yields null, so code that adds or compares them must handle null first.
        /// </summary>
        public decimal? OrdPack { get; set; }
        public string Supno { get; set; }
        public decimal? CostPrice { get; set; }
        public decimal? SalePrice1 { get; set; }
        public decimal? SalePrice2 { get; set; }
        public decimal? SalePrice3 { get; set; }
        public decimal? MemberPrice { get; set; }
        public decimal? PurchaseTax { get; set; }
        public decimal? DeliveryTax { get; set; }
        /// <summary>
        /// Flag fields such as DisableFlag are strings, not booleans, and the class puts no limit
        /// on their text, so any test of a flag is a string comparison.
        /// </summary>
        public string DisableFlag { get; set; }
        public string PrintFlag { get; set; }
        public string DiscFlag { get; set; }
        public string TcFlag { get; set; }
        public decimal? TcRate { get; set; }
        public string CurrpriceFlag { get; set; }
        public string FoodType { get; set; }
        public string NewfoodFlag { get; set; }
        public string PrinterName { get; set; }
        public string PrinterNameExt1 { get; set; }
        public string PrinterNameExt2 { get; set; }
        public string ChangepxFlag { get; set; }
        public string CanScoreFlag { get; set; }
        public string CanOrderFlag { get; set; }
        public string CanStockFlag { get; set; }
        public string ItemSize { get; set; }
        public string ProductArea { get; set; }
        public int? FColor { get; set; }
        public string Remark { get; set; }
        public string FlagGroup { get; set; }
        public decimal? CanSellDay { get; set; }
        public string PrintKitAndKC { get; set; }
        public string TXFlag { get; set; }
        public decimal? TXAmt { get; set; }
        public string DCFlag { get; set; }
        public decimal? DCAmt { get; set; }
        public string WarehouseID { get; set; }
        public string StockSolution { get; set; }
        public string KitSolution { get; set; }
        public decimal? BuyCycle { get; set; }
        public decimal? ArriveCycle { get; set; }
        public decimal? BatchPrice { get; set; }
        public decimal? ScoreRate { get; set; }
        public string BatStyle { get; set; }
        public decimal? BatAmt { get; set; }
        public decimal? OrdPoint { get; set; }
        public decimal? OrdFull { get; set; }
        public string BalPluNo { get; set; }
        public string Grade { get; set; }
        public string ProductProp { get; set; }
        public decimal? LyRate { get; set; }
        public int? FIndex { get; set; }
    }
}
