/*
 * Maps a Unit row: Unitno and Unitname as text, with nullable CreateTime, CreateDate and
 * ModifyDate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("Unit")]
    public class Unit
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Only Id and TId are non-nullable. Unitno and Unitname are strings that stay null unless
        /// set.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string Unitno { get; set; }
        public string Unitname { get; set; }
        public string Remark { get; set; }
    }
}
