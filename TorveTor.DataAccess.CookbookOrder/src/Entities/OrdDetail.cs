/*
 * Maps rows of the OrdDetail table, each carrying a FlowNo and ItemSeq with food, size, quantity,
 * price and taste fields; TId is the database-generated key.
 */
namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("OrdDetail")]
    public class OrdDetail
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int TId { get; set; }
        public string WmFrom { get; set; }
        public string FlowNo { get; set; }
        public int ItemSeq { get; set; }
        public string FoodNo { get; set; }
        public string FoodName { get; set; }
        public string FoodType { get; set; }
        public string ItemSize { get; set; }
        /// <summary>
        /// SaleQty and SalePrice are non-nullable decimals that read 0 when unset.
        /// </summary>
        public decimal SaleQty { get; set; }
        public decimal SalePrice { get; set; }
        public string TasteManual { get; set; }
        public string TasteDef { get; set; }
        public string SkuNo { get; set; }
    }
}
