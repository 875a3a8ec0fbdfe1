/*
 * Holds the store fields shared by TDWarehouse: id, name, contact and address, printer binding,
 * map coordinates, mini-program and delivery settings, and opening hours. DistanceDesc turns the
 * nullable Distance, in meters, into short text. ShopStartTime and ShopEndTime join today's date
 * with the stored hour strings.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 此类只用来区分 WebErp 与 Admin 两个代码版本之间差异比较大的地方
    /// 以方便在共享代码中最大限度的使用通用的 TDWarehouse 属性访问
    /// </summary>
    public class TDWarehouseBase : TDEntityBase
    {
        public string WareHouseID { get; set; }

        public string WareHouseName { get; set; }

        public string WareHouseMan { get; set; }

        public string WareHouseAddr { get; set; }

        public string WareShipAddr { get; set; }

        public string WareHouseZip { get; set; }

        public string WareHouseEmail { get; set; }

        public string WareHouseTel { get; set; }

        /// <summary>
        /// 直连打印机绑定电脑名
        /// </summary>
        public string BindPcName { get; set; }

        public string WareProp { get; set; }

        /// <summary>
        /// 小程序地图坐标。形如：xxx,yyy
        /// 例如：114.312645,30.540225
        /// </summary>
        public string StoreMapPoint { get; set; }

        /// <summary>
        /// 纬度，例如：30.540225
        /// </summary>
        public string Latitude { get; set; }
        /// <summary>
        /// 经度，例如：114.312645
        /// </summary>
        public string Longitude { get; set; }

        /// <summary>
        /// 小程序门店打烊状态。Y：打烊，N：营业（未打烊的 都表示门店营业中）
        /// </summary>
        public string ScMiniProg_Active { get; set; }


        /// <summary>
        /// 免外带盒费起始点（外带盒费对同家大门店合并的情况）
        /// </summary>
        public decimal ZyWm_SendBoxPrice { get; set; }


        /// <summary>
        /// 多少钱免配送费 （送到家的情况）
        /// </summary>
        public decimal ZyWm_SendAmt { get; set; }
        /// <summary>
        /// 餐厅功能开通天数
        /// </summary>
        public int? MiniFoodFuncDays { get; set; }

        /// <summary>
        /// 小程序功能状态
        /// </summary>
        public string MiniFoodFuncState { get; set; }

        /// <summary>
        /// 自营外送配送端提供方。FengNiao或YiDianDt
        /// </summary>
        public string ZyWm_DlvPlatform { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public double? Distance { get; set; }

        /// <summary>
        /// 距离_友好表达
        /// </summary>
        public string DistanceDesc
        {
            // Null gives an empty string and zero or below gives "0.1m". Under 1000 gives whole
            // meters, otherwise kilometers with one decimal, so 850.4 gives "850m" and 1234 gives
            // "1.2km". Rounding happens after the 1000 test, so 999.6 gives "1000m". Formatting
            // uses the current culture's decimal separator.
            get
            {
                if (!Distance.HasValue) return string.Empty;

                if (!Distance.HasValue) return string.Empty;
                if (Distance <= 0) return "0.1m";

                if (Distance < 1000) return Distance.Value.ToString("f0") + "m";

                var km = Distance / 1000;
                return km.Value.ToString("f1") + "km";
            }
        }

        /// <summary>
        /// 门店的营业开始时间，例如21:00，针对大门店的具体业态门店
        /// </summary>
        public string ShopStartHour { get; set; }
        /// <summary>
        /// 门店的营业结束时间，可能存在跨天，例如02:00
        /// </summary>
        public string ShopEndHour { get; set; }

        /// <summary>
        /// An empty ShopStartHour gives the current local time to the minute. Otherwise the result
        /// is today's date in yyyy-MM-dd, a space and ShopStartHour exactly as stored, without
        /// parsing or checking.
        /// </summary>
        public string ShopStartTime
        {
            get
            {
                if (string.IsNullOrEmpty(ShopStartHour))
                {
                    return DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                }

                return DateTime.Now.ToString("yyyy-MM-dd") + " " + ShopStartHour;
            }
        }

        /// <summary>
        /// Built the same way from ShopEndHour, and it also always uses today's date.
        /// </summary>
        public string ShopEndTime
        {
            get
            {
                if (string.IsNullOrEmpty(ShopEndHour))
                {
                    return DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                }

                return DateTime.Now.ToString("yyyy-MM-dd") + " " + ShopEndHour;
            }
        }
    }
}
