/*
 * Holds per-store client settings for ordering: dine-in confirmation flags, cover charge options,
 * takeout pricing and range, store images and text, and business hours. Two computed properties
 * compare the current local time against the stored DateTime windows each time they are read, so
 * their results change as the clock advances.
 */
using System;
using CL.CommonTool;
using CL.CommonTool.Extension;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    public class SaasMcMenuClientSetting
    {
        public bool ShowBigCate { get; set; }

        public int PaywayChannel { get; set; }
        public string SaleMode { get; set; }
        public bool IsJiuLouNeedWaiterConfirm { get; set; }
        public bool IsJiuLouAutoConfirm { get; set; }
        public bool IsKuaiCanPayFirstThenAutoConfirm { get; set; }
        public bool IsDeskShared { get; set; }
        public string CoverChargeFoodNo { get; set; }
        public bool CoverChargeEnable { get; set; }
        public bool CoverChargeByDesk { get; set; }
        public bool CoverChargeByCustomer { get; set; }
        public string StoreNotice { get; set; }

        /// <summary>
        /// 门店图片
        /// </summary>
        public string StoreLogo { get; set; }

        public bool IsKuaiCanAutoGenPaiHao { get; set; }
        public bool IsDisabledDiancan { get; set; }
        public bool IsDisabledJiezhang { get; set; }
        public bool IsDisabledHuiyuan { get; set; }
        public bool EnableSellOut { get; set; }
        public bool EnableTakeout { get; set; }
        /// <summary>
        /// Neither computed property below reads these string times; only the DateTime fields feed
        /// the open-time checks.
        /// </summary>
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public DateTime TakeoutBeginTime { get; set; }
        public DateTime TakeoutEndTime { get; set; }
        /// <summary>
        /// 是否是外卖的营业时间
        /// </summary>
        public bool IsTakeoutOpenTime
        {
            // Evaluated on every read from DateTime.Now against TakeoutBeginTime and
            // TakeoutEndTime through the IsDateBetween extension; the result is never cached.
            get { return DateTime.Now.IsDateBetween(this.TakeoutBeginTime, this.TakeoutEndTime, true); }
        }

        /// <summary>
        /// 是否是门店 的营业时间
        /// </summary>
        public bool IsShopOpenTime
        {
            // Reads ShopStartTime and ShopEndTime, not the ShopStartHour and ShopEndHour strings,
            // so setting only the strings leaves this check working on whatever the DateTime
            // fields hold.
            get { return DateTime.Now.IsDateBetween(this.ShopStartTime, this.ShopEndTime, true); }
        }

        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public double SaleRange { get; set; }
        public decimal TakeoutMinAmt { get; set; }
        public decimal TakeoutDeliveryAmt { get; set; }
        public decimal TakeoutBoxPrice { get; set; }
        public int ZyWm_UseSalePrice { get; set; }
        /// <summary>
        /// Text forms of the shop hours that IsShopOpenTime ignores, so whoever fills this object
        /// keeps them consistent with ShopStartTime and ShopEndTime.
        /// </summary>
        public string ShopStartHour { get; set; }
        public string ShopEndHour { get; set; }

        /// <summary>
        /// 门店营业起始时间
        /// </summary>
        public DateTime ShopStartTime { get; set; }

        /// <summary>
        /// 门店营业结束时间
        /// </summary>

        public DateTime ShopEndTime { get; set; }

        public string ShopAdvPicUrl1 { get; set; }
        public string ShopAdvPicUrl2 { get; set; }
        public string ShopAdvPicUrl3 { get; set; }
        public string ShopNotice { get; set; }
        public string ShopBrandStory { get; set; }
        public string StorePushMainPic { get; set; }
    }
}
