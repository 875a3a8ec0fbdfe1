namespace PosPrint.model
{
    /// <summary>
    /// Takeaway options for a checkout bill.
    /// </summary>
    public class WmSet
    {
        /// <summary>
        /// 外卖单
        /// </summary>
        public bool isWm { get; set; }
        /// <summary>
        /// 自营外卖; when false the takeaway flow number is printed as a QR code
        /// </summary>
        public bool isZY { get; set; }
        /// <summary>
        /// 食品安心卡 "Y" prints the food safety card
        /// </summary>
        public string PeaceCard { get; set; }
    }
}
