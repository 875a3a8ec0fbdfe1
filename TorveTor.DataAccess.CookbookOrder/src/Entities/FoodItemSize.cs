/*
 * Maps rows of the FoodItemSize table to objects holding a foodno and itemsize text pair with
 * several nullable price and rate values; it carries data only and checks nothing.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("FoodItemSize")]
    public class FoodItemSize
    {
        /// <summary>
        /// Here TId itself is the primary key and the database generates it on insert, unlike the
        /// entities whose key is Id.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int TId { get; set; }
        public DateTime? TCreateTime { get; set; }
        public int? TAccount { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string foodno { get; set; }
        public string itemsize { get; set; }
        public decimal? salePrice1 { get; set; }
        public decimal? salePrice2 { get; set; }
        public decimal? salePrice3 { get; set; }
        public decimal? MemberPrice { get; set; }
        public decimal? batchPrice { get; set; }
        public decimal? StockRate { get; set; }
    }
}
