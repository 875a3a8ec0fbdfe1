/*
 * Maps rows of the MbInfoLog table, each pairing a MbNo with a state, remark, operator and
 * nullable Operdate; the database generates the Id key.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("MbInfoLog")]
    public class MbInfoLog
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and Account are required and default to 0; TId_local is nullable.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }
        public string UploadStatus { get; set; }
        public string MbNo { get; set; }
        public string MbState { get; set; }
        public string MbRemark { get; set; }
        public string OperID { get; set; }
        public DateTime? Operdate { get; set; }
        public string MbExt { get; set; }
    }
}
