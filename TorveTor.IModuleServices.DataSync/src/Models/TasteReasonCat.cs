/*
 * Describes one taste reason category with its number, name, style, display settings and status
 * strings, plus create and modify stamps. It has no behaviour.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class TasteReasonCat
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? TId_local { get; set; }//非开单机不填值
        public DateTime? TCreateTime { get; set; }

        public Int32? TAccount { get; set; }

        public String ModifyMan { get; set; }

        public DateTime? ModifyDate { get; set; }
        public String CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public String TasteCatNo { get; set; }
        public String TasteCatName { get; set; }
        public String TasteCatStyle { get; set; }
        /// <summary>
        /// fDefColor and fIndex are nullable integers, so a category without them reads null rather
        /// than 0.
        /// </summary>
        public Int32? fDefColor { get; set; }
        public String SelMulti { get; set; }
        public Int32? fIndex { get; set; }
        public String TstCatStatus { get; set; }
        public String TstCatStock { get; set; }
    }
}
