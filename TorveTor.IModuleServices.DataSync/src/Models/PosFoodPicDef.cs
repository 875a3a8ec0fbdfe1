/*
 * Carries picture data for one food item: two images and a further image as byte arrays, plus a
 * PicCrc string and a path.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosFoodPicDef
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? TId_local { get; set; }//非开单机不填值
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String resType { get; set; }

        public String foodno { get; set; }

        /// <summary>
        /// Byte arrays are reference types, so an unset picture is null rather than an empty array.
        /// </summary>
        public Byte[] foodBigPic { get; set; }

        public Byte[] foodSmPic { get; set; }

        public Byte[] jdPic { get; set; }

        public String foodText { get; set; }

        public String PicCrc { get; set; }

        public String PicPath { get; set; }

        public String YSWarehouseNo { get; set; }
    }
}
