/*
 * Data holder for a member's quantity of one dish between StartDate and EndDate, keeping FoodQty
 * alongside OrgFoodQty, plus a FlowTId and display fields such as StartEndDateDesc.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary> 会员菜品库存表
    /// </summary>
    public class PosMbFoodStock
    {
        public int TId { get; set; }
        public int TAccount { get; set; }
        public string FoodNo { get; set; }
        public string MbNo { get; set; }
        public decimal FoodQty { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int FlowTId { get; set; }
        public decimal OrgFoodQty { get; set; }
        public string PicPath { get; set; }
        public string FoodName { get; set; }
        public string StartEndDateDesc { get; set; }
    }
}
