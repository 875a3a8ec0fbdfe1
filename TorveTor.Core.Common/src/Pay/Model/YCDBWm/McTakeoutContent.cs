using System;
using System.Collections.Generic;
using TorveTor.Core.Common.Pay.Model.DradaRo;
using TorveTor.Core.Common.Pay.Model.YCDBWeb;

namespace TorveTor.Core.Common.Pay.Model.YCDBWm
{
    /// <summary>
    /// Takeout order payload sent with customer contact, location, fees, foods, coupons and stock
    /// deductions.
    /// </summary>
    public class McTakeoutContent
    {
        /// <summary>
        /// Customer name shown on the order.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 客户详细地址
        /// </summary>

        public string Address { get; set; }

        /// <summary>
        /// 客户电话
        /// </summary>

        public string Phone { get; set; }

        /// <summary>
        /// client 纬度，百度加密ｘ
        /// </summary>

        public Decimal Latitude { get; set; }

        /// <summary>
        /// client 经度 百度加密ｙ
        /// </summary>

        public Decimal Longitude { get; set; }

        /// <summary>
        /// true 为要求立即配送骑手上门
        /// </summary>

        public bool DeliverNow { get; set; }

        /// <summary>
        /// 预约配送时间，格式为"yyyy-MM-dd'T'HH:mm:ss。
        /// </summary>

        public string DeliverTime { get; set; }

        /// <summary>
        /// 微信头像URL
        /// </summary>

        public string HeadImgUrl { get; set; }

        /// <summary>
        /// 订单备注
        /// </summary>

        public string Remark { get; set; }

        /// <summary>
        /// 微信OpenId
        /// </summary>

        public string OpenId { get; set; }

        /// <summary>
        /// 外卖快递费
        /// </summary>

        public decimal TakeoutDeliveryAmt { get; set; }

        /// <summary>
        /// 外卖打包费
        /// </summary>

        public decimal TakeoutBoxPrice { get; set; }

        /// <summary>
        /// 食物集合
        /// </summary>

        public List<McTakeoutFood> FoodList { get; set; }

        /// <summary>
        /// 使用的优惠券
        /// </summary>

        public List<CouponBarcode> UsedCoupons { get; set; }

        /// <summary>
        /// 抢卡减库存
        /// </summary>

        public List<PosMbFoodStock> UsedStocks { get; set; }
    }
}
