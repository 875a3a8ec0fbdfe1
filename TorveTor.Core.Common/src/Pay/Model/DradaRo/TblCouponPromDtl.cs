namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// One rule row of a coupon promotion, tied to its header by WarehouseId plus PromNo. It does
    /// not inherit TDEntityBase, so it has no create or modify audit fields.
    /// </summary>
    public class TblCouponPromDtl
    {
        /// <summary>
        /// Row key. It is kept apart from PromNo, which groups rows under one promotion.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// Same account field as TDEntityBase.TAccount, repeated because this class does not
        /// inherit it.
        /// </summary>
        public int TAccount { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public int PromNo { get; set; }

        /// <summary>
        /// 优惠券类别。0 购物领取的优惠券;1 充值充减类优惠券
        /// </summary>
        public int CpMark { get; set; }

        /// <summary>
        /// 排除优惠券
        /// </summary>
        public int GivecpNo { get; set; }

        /// <summary>
        /// 赠送优惠券数量
        /// </summary>
        public int GivecpQty { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal SaleAmt { get; set; }
    }
}
