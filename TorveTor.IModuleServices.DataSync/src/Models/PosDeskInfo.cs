/*
 * Holds one desk's state as plain properties: its numbers and names, guest counts, linked flow
 * numbers, amounts and timestamps. No property checks its value, so keeping the fields consistent
 * with each other rests on whatever code sets them.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosDeskInfo
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? Id_local { get; set; }//非开单机不填值
        /// <summary>
        /// The local id above is named Id_local, not TId_local as in the desk category and room
        /// models, so code that maps properties by name must use that spelling. TAccount is a
        /// non-nullable Int32 and starts at 0 on a new instance.
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseId { get; set; }

        public String DeskNo { get; set; }

        public String DeskName { get; set; }

        public String RoomNo { get; set; }

        public String DeskCatNo { get; set; }

        public Int32? OrderNo { get; set; }

        /// <summary>
        /// The four guest counts are separate nullable integers, and nothing here keeps CustNumber
        /// equal to the sum of the man, woman and child counts.
        /// </summary>
        public Int32? CustNumber { get; set; }

        public Int32? CustManNumber { get; set; }

        public Int32? CustWoManNumber { get; set; }

        public Int32? CustChildNumber { get; set; }

        public String SalesMan { get; set; }

        public String TranFlowno { get; set; }

        public String PayFlowno { get; set; }

        public String DisableFlag { get; set; }

        public String DeskProperty { get; set; }

        public DateTime? OpenDeskTime { get; set; }

        public Decimal? TotalAmt { get; set; }

        public Decimal? FoodCount { get; set; }

        public Decimal? OKFoodCount { get; set; }

        public String DeskPro { get; set; }

        public String PrintTime { get; set; }

        public String PrePrintTime { get; set; }

        public Decimal? PrePayAmt { get; set; }

        public String LinkFlowNo { get; set; }

        public String DeskRemark { get; set; }

        public Decimal? LinkSvsAmt { get; set; }

        public String CustType { get; set; }

        public String BookNo { get; set; }

        public String QueueNo { get; set; }

        public String CheckPay { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? ModifyDate { get; set; }

        public String Remark { get; set; }

        public String WxptDeskQrCode { get; set; }
    }
}
