/*
 * Describes one store open for local service: identity, brand, contact, images, text, dine-in and
 * takeout hours, delivery pricing, coordinates and per-user fields. Hours are kept both as strings
 * and as DateTime fields. The open-time properties use the strings only to detect an unset
 * schedule and use the DateTime fields for the range check against DateTime.Now on every access.
 */
using System;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using CL.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 开通收本地服务的门店列表
    /// </summary>
    public class McWarehouse
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        /// <summary>
        /// 库Id
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string WarehouseBrand { get; set; }

        /// <summary>
        /// 门店地址
        /// </summary>
        public string WarehouseAddress { get; set; }

        /// <summary>
        /// 门店电话
        /// </summary>
        public string WarehousePhone { get; set; }

        /// <summary>
        /// 门店所属区域
        /// </summary>
        public string WarehouseZone { get; set; }

        public string WarehouseLogo { get; set; }

        public string WarehouseAdvPic1 { get; set; }

        public string WarehouseAdvPic2 { get; set; }

        public string WarehouseAdvPic3 { get; set; }

        /// <summary>
        /// 门店公告
        /// </summary>
        public string WarehouseAnnouncement { get; set; }

        /// <summary>
        /// 品牌故事
        /// </summary>
        public string WarehouseStory { get; set; }

        /// <summary>
        /// 门店营业开始时间_堂食
        /// 在营业时间 这个时间段内 会显示 会允许下单
        /// </summary>
        public string OpenTime { get; set; }

        /// <summary>
        /// 门店营业结束时间_堂食
        /// </summary>
        public string CloseTime { get; set; }

        /// <summary>
        /// 门店营业开始时间_外卖
        /// 在营业时间 这个时间段内 会显示 会允许下单
        /// </summary>
        public string TakeoutOpenTime { get; set; }

        /// <summary>
        /// 门店营业结束时间_外卖
        /// </summary>
        public string TakeoutCloseTime { get; set; }

        /// <summary>
        /// 外卖的配送范围
        /// </summary>
        public double SaleRange { get; set; }

        /// <summary>
        /// 外卖的起送价格
        /// </summary>
        public decimal TakeoutMinAmt { get; set; }

        /// <summary>
        /// 外卖的配送费
        /// </summary>
        public decimal TakeoutDeliveryAmt { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public string Latitude { get; set; }

        /// <summary>
        /// 经度
        /// </summary>

        public string Longitude { get; set; }

        public string GeoHash { get; set; }

        public int Stars { get; set; }

        public int Rate { get; set; }

        public int Status { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        // 根据客户端请求传入获取的值
        public double Distance { get; set; }

        /// <summary>
        /// Formats Distance, which the units treat as metres. For example, 350.4 gives "350m",
        /// 999.6 rounds to "1000m" because the threshold is tested before rounding, and 2345 gives
        /// "2.3km"; separators follow the current culture.
        /// </summary>
        public string DistanceDesc
        {
            get
            {
                // double.MaxValue yields an empty string, so a caller can set it to suppress the
                // label.
                if (this.Distance == double.MaxValue)
                {
                    return string.Empty;
                }
                // Zero or negative distances show a fixed minimum label instead of "0m" or a
                // negative number.
                if (this.Distance <= 0)
                {
                    return "0.1m";
                }
                if (Distance < 1000)
                {
                    return this.Distance.ToString("f0") + "m";
                }
                else
                {
                    // Values of 1000 and above are shown in kilometres to one decimal, e.g. 1000
                    // gives "1.0km"; NaN fails every comparison above and ends here as "NaNkm".
                    return (Distance / 1000).ToString("f1") + "km";
                }
            }
        }

        /// <summary>
        /// Per-user values with the same names and types as IsFavorite and VisitTime on
        /// McUserWarehouse.
        /// </summary>
        public string IsFavorite { get; set; }

        public DateTime UserUpdateTime { get; set; }

        public DateTime? VisitTime { get; set; }

        /// <summary>
        /// DateTime forms of OpenTime, CloseTime, TakeoutOpenTime and TakeoutCloseTime; the
        /// open-time checks compare against these, so they must be filled together with the
        /// strings.
        /// </summary>
        public DateTime OpenTimeDt { get; set; }
        public DateTime CloseTimeDt { get; set; }
        public DateTime TakeoutOpenTimeDt { get; set; }
        public DateTime TakeoutCloseTimeDt { get; set; }

        /// <summary>
        /// 是否是外卖的营业时间
        /// </summary>
        public bool IsTakeoutOpenTime
        {
            get
            {
                // When IsNullOrTrimEmpty reports TakeoutOpenTime as blank, the result is false
                // whatever the DateTime fields hold; TakeoutCloseTime is not checked.
                if (this.TakeoutOpenTime.IsNullOrTrimEmpty())
                {
                    return false;
                }

                return DateTime.Now.IsDateBetween(this.TakeoutOpenTimeDt, this.TakeoutCloseTimeDt, true);
            }
        }

        /// <summary>
        /// 是否是门店 的营业时间
        /// </summary>
        public bool IsShopOpenTime
        {
            get
            {
                // Same rule for dine-in: a blank OpenTime forces false before CloseTime or the
                // DateTime range are looked at.
                if (this.OpenTime.IsNullOrTrimEmpty())
                {
                    return false;
                }

                return DateTime.Now.IsDateBetween(this.OpenTimeDt, this.CloseTimeDt, true);
            }
        }
    }
}
