/*
 * Holds image data for one Foodno as three byte arrays, plus FoodText, PicCrc and PicPath strings,
 * all plain properties with no logic.
 */
namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PosFoodPicDef
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public string ResType { get; set; }
        public string Foodno { get; set; }
        public byte[] FoodBigPic { get; set; }
        public byte[] FoodSmPic { get; set; }
        public byte[] JdPic { get; set; }
        public string FoodText { get; set; }
        /// <summary>
        /// Set by the caller and not derived from the arrays.
        /// </summary>
        public string PicCrc { get; set; }
        public string PicPath { get; set; }
        public string YSWarehouseNo { get; set; }
    }
}
