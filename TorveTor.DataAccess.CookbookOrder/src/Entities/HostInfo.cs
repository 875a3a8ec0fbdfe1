/*
 * Maps rows of the HostInfo table holding an IpAddress and Port with an int Status and two
 * timestamps.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("HostInfo")]
    public class HostInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int Port { get; set; }
        public string IpAddress { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// CreateTime and UpdateTime are not nullable, so an unset value is DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
