/*
 * Maps rows of the FoodSuitExt table, pairing a SuitNo and FoodNo with a ChangeFoodNo and a
 * nullable ChangeAmt; it holds data only.
 */
namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("FoodSuitExt")]
    public class FoodSuitExt
    {
        /// <summary>
        /// The database generates Id on insert; TId is a separate non-nullable column.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int? Account { get; set; }
        public string SuitNo { get; set; }
        public string FoodNo { get; set; }
        public string ChangeFoodNo { get; set; }
        public decimal? ChangeAmt { get; set; }
        public string YSWarehouseNo { get; set; }
    }
}
