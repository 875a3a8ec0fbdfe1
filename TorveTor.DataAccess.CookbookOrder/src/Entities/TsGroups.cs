/*
 * Maps a TsGroups row as a plain property bag. Apart from Id and TId every column is nullable. The
 * Auth and Flag columns (CostAuth, PosGrpAuth, ScGrpAuth, PromotFlag, ServiceFlag) are strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("TsGroups")]
    public class TsGroups
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        /// <summary>
        /// Nothing in this class or in User links User.PosGroupID to GroupID. Any join between them
        /// is a comparison of two strings.
        /// </summary>
        public string GroupID { get; set; }
        public string GroupType { get; set; }
        public string GroupName { get; set; }
        public string GroupStatus { get; set; }
        public string CostAuth { get; set; }
        /// <summary>
        /// PosDiscAmt and PosSpDiscAmt may be NULL, so arithmetic on them needs a fallback value.
        /// </summary>
        public decimal? PosDiscAmt { get; set; }
        public decimal? PosSpDiscAmt { get; set; }
        public string PosGrpAuth { get; set; }
        public string PromotFlag { get; set; }
        public string ServiceFlag { get; set; }
        public string GrpTcStyle { get; set; }
        public string ScGrpAuth { get; set; }
    }
}
