/*
 * Maps rows of the KitMaster table, whose key is a database-generated long TId; the rest are
 * mostly strings plus a long custNumber and a required OperDate. It holds data only and sets no
 * defaults of its own.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("KitMaster")]
    public class KitMaster
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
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
        /// custNumber is a non-nullable long, so a count never assigned is stored as 0.
        /// </summary>
        public long custNumber { get; set; }
        public string PaiHao { get; set; }
        public string printFlag { get; set; }
        public string tableManage { get; set; }
        /// <summary>
        /// OperDate is not nullable, so an object never given one carries DateTime.MinValue;
        /// printTime, by contrast, is kept as text and this class does not parse it.
        /// </summary>
        public DateTime OperDate { get; set; }
        public string printTime { get; set; }
        public string CaptionCn { get; set; }
        public string TakeOutFlowNo { get; set; }
        public string InRoomFlag { get; set; }
        public string DetailErrIndex { get; set; }
        public string CancelReason { get; set; }
        public string CatName { get; set; }
        public string JumpMsg { get; set; }
        public string deskRemark { get; set; }
        public string kitType { get; set; }
    }
}
