/*
 * Maps a SysNotice row in which every column is non-nullable. A notice created without values
 * saves Type 0, IsRead false and DateTime.MinValue for both times.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// System notice; Type 1 is a takeaway order.
    /// </summary>
    [Table("SysNotice")]
    public class SysNotice
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int Type { get; set; }
        public bool IsRead { get; set; }
        public DateTime UpdateTime { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
