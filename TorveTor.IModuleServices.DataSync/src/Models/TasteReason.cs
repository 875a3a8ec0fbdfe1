/*
 * Describes one taste reason item by number, category number and name. It also holds an optional
 * amount, the AmtStyle and QtyStyle strings, and create and modify stamps.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class TasteReason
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

        /// <summary>
        /// TAccount is nullable here, so unlike the models with a plain Int32 account id it can be
        /// null.
        /// </summary>
        public Int32? TAccount { get; set; }

        public String ModifyMan { get; set; }

        public DateTime? ModifyDate { get; set; }
        public String CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public String TasteNo { get; set; }
        public String TasteCatno { get; set; }
        public String TasteName { get; set; }
        public Decimal? ReasonAmt { get; set; }
        public String Remark { get; set; }
        public String AmtStyle { get; set; }
        public String QtyStyle { get; set; }
    }
}
