/*
 * Data holder for one member dish change: dish and member numbers, a ChType code and ChQty amount,
 * date, transaction and POS flow numbers, a StockTId, and display fields.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary> 会员菜品流水记录表
    /// </summary>
    public class PosMbFoodFlow
    {
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string FoodNo { get; set; }
        public string MbNo { get; set; }
        public int ChType { get; set; }
        public decimal ChQty { get; set; }
        public DateTime OperDate { get; set; }
        public string TranFlowNo { get; set; }
        public string PosFlowNo { get; set; }
        public string Remark { get; set; }
        public int StockTId { get; set; }
        public string PicPath { get; set; }
        public string FoodName { get; set; }
    }
}
