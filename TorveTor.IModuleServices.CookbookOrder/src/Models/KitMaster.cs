/*
 * Holds the header row of the pos_KitMaster table named in the summary: warehouse, flow numbers,
 * desk, staff, guest count and print settings. It has only auto-properties and no logic.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 模具单据头表(pos_KitMaster)
    /// </summary>
    public class KitMaster
    {
        public long TId { get; set; }
        public string WarehouseID { get; set; }
        public string flowno { get; set; }
        public string printName { get; set; }
        public string tranFlowNo { get; set; }
        public string Caption { get; set; }
        public string printType { get; set; }
        public string deskno { get; set; }
        public string deskName { get; set; }
        public string salesMan { get; set; }
        public string DCMan { get; set; }
        public string operID { get; set; }
        public string operName { get; set; }
        /// <summary>
        /// custNumber is a non-nullable long, so an unset value is 0.
        /// </summary>
        public long custNumber { get; set; }
        public string PaiHao { get; set; }
        public string printFlag { get; set; }
        public string tableManage { get; set; }
        /// <summary>
        /// OperDate is a non-nullable DateTime, so an unset value is DateTime.MinValue. printTime,
        /// on the next line, is a string and must be parsed before any time arithmetic.
        /// </summary>
        public DateTime OperDate { get; set; }
        public string printTime { get; set; }
        public string CaptionCn { get; set; }
        public string TakeOutFlowNo { get; set; }
        public string InRoomFlag { get; set; }
        public string deskRemark { get; set; }
        public string DetailErrIndex { get; set; }
        public string CancelReason { get; set; }
        public string CatName { get; set; }
        public string kitType { get; set; }
        public string JumpMsg { get; set; }
    }
}
