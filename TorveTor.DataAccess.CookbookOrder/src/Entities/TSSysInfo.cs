/*
 * Maps a TSSysInfo row: a PName/PValue pair with the value as a string, alongside TId, a nullable
 * Account and a Remark.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("TSSysInfo")]
    public class TSSysInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId is saved as 0 when unset, while Account may be NULL.
        /// </summary>
        public int TId { get; set; }
        public int? Account { get; set; }
        public string PName { get; set; }
        public string PValue { get; set; }
        public string Remark { get; set; }
    }
}
