/*
 * Maps a TsPosInfo row: a named parameter (ParaName, ParaValue) held as text. Its DataType,
 * ValueNames and ValueKeys are also text and sit alongside the ParaBcat and ParaScat columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("TsPosInfo")]
    public class TsPosInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        /// <summary>
        /// Account, ParaSys and ParaIndex are non-nullable ints, so each is 0 when unset. EditFlag
        /// is nullable.
        /// </summary>
        public int Account { get; set; }
        public string WareHouseId { get; set; }
        public string PosNo { get; set; }
        public string ParaBcat { get; set; }
        public string ParaScat { get; set; }
        public int ParaSys { get; set; }
        public int ParaIndex { get; set; }
        public string ParaName { get; set; }
        public string ParaNameCn { get; set; }
        /// <summary>
        /// ParaValue is always a string, so code that needs a number must parse it. Nothing here
        /// checks the value against DataType.
        /// </summary>
        public string ParaValue { get; set; }
        public string DataType { get; set; }
        public string ValueNames { get; set; }
        public string ValueKeys { get; set; }
        public int? EditFlag { get; set; }
        public string Remark { get; set; }
        public string UploadFlag { get; set; }
    }
}
