/*
 * Maps rows of the FoodTaste table, each tying a foodno to a TasteNo with a nullable TasteAmt.
 */
namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("FoodTaste")]
    public class FoodTaste
    {
        /// <summary>
        /// TId is the database-generated key here, and TAccount is required, holding 0 when not
        /// set.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int TId { get; set; }
        public int TAccount { get; set; }

        public string foodno { get; set; }
        public string TasteNo { get; set; }
        public decimal? TasteAmt { get; set; }
        public int? TId_local { get; set; }
        public string YSWarehouseNo { get; set; }
    }
}
