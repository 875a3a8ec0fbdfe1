using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Coupon definition. CpTimeFlag decides whether the CpStartDate/CpEndDate pair or the
    /// CpStartDay/CpExpiredDay pair holds the validity. The other pair should be ignored.
    /// </summary>
    public class TblCouponInfo : TDEntityBase
    {
        /// <summary> 门店编码 </summary>
        public string WarehouseId { get; set; }

        /// <summary> 优惠券编号 </summary>
        public int CpNo { get; set; }

        /// <summary> 优惠券名称 </summary>
        public string CpName { get; set; }

        /// <summary> 优惠券说明 </summary>
        public string CpRemark { get; set; }

        /// <summary> 优惠券类型。N：正常，C：兑换，G：赠送 </summary>
        public string CpType { get; set; }

        /// <summary> 优惠券面值 </summary>
        public decimal CpAmt { get; set; }

        /// <summary> 抵用上限（大于0表示抵用上限） </summary>
        public Decimal CpLmtAmt { get; set; }

        /// <summary> 优惠券时效类型（0：绝对日期范围 1：使用相对全部优惠券有效时间的约数（从发放开始计算） </summary>
        public int CpTimeFlag { get; set; }
        
        /// <summary> 优惠券起用日期（cp_time_flag=0） </summary>
        public DateTime CpStartDate { get; set; }

        /// <summary> 优惠券过期日期（cp_time_flag=0） </summary>
        public DateTime CpEndDate { get; set; }

        /// <summary> 优惠券起用天数（cp_time_flag=1） </summary>
        public int CpStartDay { get; set; }

        /// <summary> 优惠券过期天数（cp_time_flag=1） </summary>
        public int CpExpiredDay { get; set; }

        /// <summary> 优惠券投放数量 </summary>
        public int CpStockQty { get; set; }

        /// <summary> 优惠券已使用数量 </summary>
        public int CpUsedQty { get; set; }

        /// <summary> 优惠券已审核数量 </summary>
        public int CpCheckedQty { get; set; }

        /// <summary> 优惠券用户限领数量 </summary>
        public int CpUserLmtQty { get; set; }

        /// <summary> 限制种类编码 </summary>
        public string CpLmtCat { get; set; }

        /// <summary> 限制周（1,2,3,4,5,6,7） </summary>
        public string CpLmtWeekStr { get; set; }

        /// <summary> 限制使用时段(hh:mm) </summary>
        public string CpLmtStartTime { get; set; }

        /// <summary> 限制使用时段(hh:mm) </summary>
        public string CpLmtEndTime { get; set; }

        /// <summary> 限制门店 </summary>
        public string CpLmtWareId { get; set; }

        /// <summary> 优惠券短描述 </summary>
        public string CpShortHint { get; set; }

        /// <summary> 优惠券长描述 </summary>
        public string CpLongHint { get; set; }

        /// <summary> 限制是否可与其他优惠券同时使用 </summary>
        public int CpMixFlag { get; set; }

        /// <summary> 优惠券使用次数 </summary>
        public int CpPromotCnt { get; set; }

        /// <summary>
        /// 赠送商品编号
        /// </summary>
        public string CpFoodNo { get; set; }

        /// <summary>
        /// 赠送商品数量
        /// </summary>
        public int CpFoodQty { get; set; }

        /// <summary>
        /// 优惠券类别。0：促销活动赠送的优惠券；1：充值类优惠券
        /// </summary>
        public int CpMark { get; set; }

        /// <summary>
        /// 促销领取数量
        /// </summary>
        public int GivecpQty { get; set; }

        /// <summary>
        /// 赠送商品名称
        /// </summary>
        public string FoodName { get; set; }

        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal SaleAmt { get; set; }
    }
}
