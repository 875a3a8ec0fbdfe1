/*
 * Pairs a TranFlowNo with a store, a nullable TotalAmt, a short Status and a CreateTime.
 * CreateTime is non-nullable, so an unset value reads as DateTime.MinValue.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PosTranOrder
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int Account { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public string WarehouseID { get; set; }
        public decimal? TotalAmt { get; set; }
        public string TranFlowNo { get; set; }

        public short Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 记录时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
