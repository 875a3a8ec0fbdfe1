/*
 * Maps one row of the ScInfo table: a PName and PValue string pair with TAccount, WarehouseId and
 * Remark, plus the database key Id and a required TId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("ScInfo")]
    public class ScInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public Int32? TAccount { get; set; }
        public string WarehouseId { get; set; }
        public string PName { get; set; }
        /// <summary>
        /// PValue is stored as text, so any typed value must be converted by the code that reads
        /// it.
        /// </summary>
        public string PValue { get; set; }
        public string Remark { get; set; }
    }
}
