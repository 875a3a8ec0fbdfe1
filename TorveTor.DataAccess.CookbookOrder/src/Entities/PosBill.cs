/*
 * Maps one row of the PosBill table, whose columns include width, line height, font name, size and
 * style, alignment and color fields for each item. Id is the database key. TId, Account and the
 * Int32 size fields are required value columns, while TId_local and DisColor may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosBill")]
    public class PosBill
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public Int32? TId_local { get; set; }
        public int Account { get; set; }
        public string WarehouseId { get; set; }
        public string ItemNo { get; set; }
        public string ItemName { get; set; }
        public string ParentNo { get; set; }
        public Int32 ItemIndex { get; set; }
        public string AreaNo { get; set; }
        public string AreaName { get; set; }
        public string ItemAlias { get; set; }
        /// <summary>
        /// ItemWidth, LFCount, LineHeight and DrvFontSize are non-nullable Int32 values, so each
        /// starts at 0 on a new instance and cannot represent a null column value.
        /// </summary>
        public Int32 ItemWidth { get; set; }
        /// <summary>
        /// ItemVisible, LineLF and the other flag-like fields are plain strings, so this class does
        /// not check their allowed values.
        /// </summary>
        public string ItemVisible { get; set; }
        public string LineLF { get; set; }
        public Int32 LFCount { get; set; }
        public Int32 LineHeight { get; set; }
        public string ItemAndValue { get; set; }
        public string DisFormat { get; set; }
        /// <summary>
        /// DisColor is the only nullable integer among these display fields, and null means no
        /// value was stored.
        /// </summary>
        public Int32? DisColor { get; set; }
        public Int32 DrvFontSize { get; set; }
        public string DrvFontName { get; set; }
        public string DrvFontStyle { get; set; }
        public string CodeFontStyle { get; set; }
        public string CodeDeepFlag { get; set; }
        public string Alignment { get; set; }
        public string OverRange { get; set; }
        public string FlagGroup { get; set; }
        public string SpLineStyle { get; set; }
        public string LineMarkStr { get; set; }
        public string SysFlag { get; set; }
        public string StepFlag { get; set; }
        public string ValueStyle { get; set; }
        public string ItemRemark { get; set; }
    }
}
