/*
 * Logs one transaction event: its type, reason and remark, who did it and who authorised it, and
 * the food item with its quantity and amount. It also records the desk, POS, shift and flow
 * numbers the event belongs to.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class TranLog
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseID { get; set; }

        public String tranType { get; set; }

        public String tranReason { get; set; }

        public String tranRemark { get; set; }

        /// <summary>
        /// operDate and dcTime are strings, not DateTime?, so they hold whatever text the writer
        /// supplies and are never parsed by this class.
        /// </summary>
        public String operDate { get; set; }

        public String operID { get; set; }

        public String AuthID { get; set; }

        public String foodno { get; set; }

        public String foodName { get; set; }

        public Decimal? qty { get; set; }

        public Decimal? amt { get; set; }

        public String DeskNo { get; set; }

        public String UnitName { get; set; }

        public String PosNo { get; set; }

        public String TimeBand { get; set; }

        public String dcTime { get; set; }

        public String shiftFlowNo { get; set; }

        public String tranflowNo { get; set; }
    }
}
