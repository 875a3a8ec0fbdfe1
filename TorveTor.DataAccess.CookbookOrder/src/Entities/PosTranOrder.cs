/*
 * Maps one row of the PosTranOrder table: a database-assigned Id with TId, Account, WarehouseID,
 * an optional total, TranFlowNo, Status, Remark and CreateTime.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosTranOrder")]
    public class PosTranOrder
    {
        /// <summary>
        /// 记录顺序号，可用于内部排序
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int TId { get; set; }
        public int Account { get; set; }
        public string WarehouseID { get; set; }

        /// <summary>
        /// 总价
        /// </summary>
        [DefaultValue(0)]
        public decimal? TotalAmt { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string TranFlowNo { get; set; }

        /// <summary>
        /// DefaultValue(0) only describes a default. Status is 0 on a new instance because Int16
        /// defaults to 0, while TotalAmt stays null until it is set.
        /// </summary>
        [DefaultValue(0)]
        public Int16 Status { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// CreateTime is not nullable and nothing here sets it, so an instance that is never
        /// assigned carries DateTime.MinValue.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
