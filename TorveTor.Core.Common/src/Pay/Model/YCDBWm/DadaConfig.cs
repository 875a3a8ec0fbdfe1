using System;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.YCDBWm
{
    /// <summary>
    /// 达达配置
    /// </summary>
    public class DadaConfig
    {
        /// <summary>
        /// 供商城Id
        /// </summary>

        public int TId { get; set; }

        /// <summary>
        /// 商品唯一号
        /// </summary>

        public string DogNo { get; set; }

        /// <summary>
        /// 来源编号id
        /// </summary>

        public string SourceId { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>

        public string CompanyName { get; set; }

        /// <summary>
        /// 商家门店编号
        /// </summary>

        public string ShopNo { get; set; }

        /// <summary>
        /// 发单城市代码
        /// </summary>

        public string CityCode { get; set; }

        /// <summary>
        /// Only timestamp on this config; there is no update time.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
