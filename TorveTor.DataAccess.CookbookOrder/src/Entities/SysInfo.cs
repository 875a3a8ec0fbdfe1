using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Plain name/value setting row; the value is kept as a string.
    /// </summary>
    [Table("SysInfo")]
    public class SysInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string PName { get; set; }
        public string PValue { get; set; }
    }
}
