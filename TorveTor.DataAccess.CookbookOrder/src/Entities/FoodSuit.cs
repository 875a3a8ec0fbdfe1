/*
 * Maps rows of the FoodSuit table, each linking a Suitno to a FoodNo and ItemSize with a nullable
 * FoodQty and ordering index; the class carries data only and checks none of its values.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("FoodSuit")]
    public class FoodSuit
    {
        /// <summary>
        /// Id is the database-generated key; TId is an ordinary required int that stays 0 unless
        /// assigned.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        public string ModifyMan { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public string Suitno { get; set; }
        public string FoodNo { get; set; }
        public string ItemSize { get; set; }
        /// <summary>
        /// FoodQty may be null, so a missing quantity stays distinct from a quantity of 0.
        /// </summary>
        public decimal? FoodQty { get; set; }
        public string ForceChange { get; set; }
        public int? FIndex { get; set; }
        public string YSWarehouseNo { get; set; }
    }
}
