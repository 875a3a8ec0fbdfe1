using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Log entry. Levevel and Type hold the numbers of the LogLevevel and LogType enums.
    /// </summary>
    [Table("SysLog")]
    public class SysLog
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int Levevel { get; set; }
        public int Type { get; set; }
        public string Message { get; set; }
        public string TraceInfo { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
