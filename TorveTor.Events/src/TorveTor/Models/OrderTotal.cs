namespace TorveTor.Models
{
    /// <summary>The totals of the current bill (FormEvents.GetOrderTotal); the page gets it as JSON from GetTotal.</summary>
    public class OrderTotal
    {
        /// <summary>会员减免金额</summary>
        public decimal MemberDisc { get; set; }
        /// <summary>特殊优惠减免, "0.00"</summary>
        public string SpDiscAmt { get; set; }
        /// <summary>减免金额: list-price total minus the amount due</summary>
        public string ReductionAmount { get; set; }
        /// <summary>应收金额 after the terminal's rounding</summary>
        public string ActualSaleAmt { get; set; }
        /// <summary>Quantity of the sold (SellWay A) lines</summary>
        public decimal QtyTotal { get; set; }
        /// <summary>账单原始总额 (list prices)</summary>
        public string SaleAmt { get; set; }
        /// <summary>取餐号: from the queue numbers given, else the last four characters of the flow number</summary>
        public string Paihao { get; set; }
        /// <summary>抹零: what the rounding took off the amount due</summary>
        public decimal maLing { get; set; }
    }
}
