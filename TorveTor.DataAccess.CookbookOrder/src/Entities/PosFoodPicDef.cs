/*
 * Maps one row of the PosFoodPicDef table, which pairs a Foodno with picture bytes, FoodText, a
 * PicCrc string and a PicPath.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosFoodPicDef")]
    public class PosFoodPicDef
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public Int32? TId_local { get; set; }
        public int Account { get; set; }
        public string ResType { get; set; }
        public string Foodno { get; set; }
        /// <summary>
        /// The three byte arrays are ordinary mapped columns, so loading an entity brings all of
        /// its picture data into memory, and null means no picture is stored.
        /// </summary>
        public byte[] FoodBigPic { get; set; }
        public byte[] FoodSmPic { get; set; }
        public byte[] JdPic { get; set; }
        public string FoodText { get; set; }
        public string PicCrc { get; set; }
        public string PicPath { get; set; }
        public string YSWarehouseNo { get; set; }
    }
}
