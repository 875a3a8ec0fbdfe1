using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 客户的常用收货地址
    /// </summary>
    public class McUserInfoAddress
    {
        /// <summary>
        /// Saved delivery address.
        /// </summary>
        public int TId { get; set; }

        public string OpenId { get; set; }

        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>

        public string PostalCode { get; set; }

        /// <summary>
        /// 国标收货地址第一级地址 省
        /// </summary>
        public string ProvinceName { get; set; }

        /// <summary>
        /// 国标收货地址第二级地址 市
        /// </summary>

        public string CityName { get; set; }

        /// <summary>
        /// 国标收货地址第三级地址
        /// 区县
        /// </summary>

        public string CountryName { get; set; }

        /// <summary>
        /// 详细收货地址信息
        /// 比如
        /// 阳光100广场 01号窗口
        /// </summary>

        public string DetailInfo { get; set; }

        /// <summary>
        /// Address	String	收货地址
        /// </summary>

        public string NationalCode { get; set; }

        /// <summary>
        /// 收货人手机号码
        /// </summary>

        public string TelNumber { get; set; }

        /// <summary>
        /// 定位定位地址
        /// 比如
        /// 广州市天河区大观南路阳光100
        /// </summary>

        public string LocationAddress { get; set; }

        /// <summary>
        /// 定位短地址
        /// 比如
        /// 阳光100
        /// </summary>

        public string LocationAddressShort { get; set; }

        /// <summary>
        /// Latitude of the located address; null when there is no location.
        /// </summary>
        public decimal? Lat { get; set; }

        /// <summary>
        /// 定位定位地址——经度
        /// </summary>

        public decimal? Lng { get; set; }

        /// <summary>
        /// 地址类型
        /// </summary>

        public int Type { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
