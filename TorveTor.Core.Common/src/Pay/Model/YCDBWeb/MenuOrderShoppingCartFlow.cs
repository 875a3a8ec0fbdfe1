using System;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// XML树 食品对象
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Data", Namespace = "", IsNullable = false)]
    public class MenuOrderShoppingCartFlow
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("TId")]
        public int TId { get; set; }

        /// <summary>
        /// 点菜屋账套
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DogNo")]
        public string DogNo { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DeskNo")]
        public string DeskNo { get; set; }

        /// <summary>
        /// 购物车客户端流水号
        /// </summary>
        /// <remarks>
        ///  客户端Guid 临时产生的流水号
        /// </remarks>
        [System.Xml.Serialization.XmlAttribute("FlowNo")]
        public string FlowNo { get; set; }

        /// <summary>
        /// 微信OpenId
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string WxOpenId { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        /// <remarks>
        /// CustomerName
        /// </remarks>
        [System.Xml.Serialization.XmlAttribute("CustomerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// 头像地址
        /// </summary>
        /// <remarks>
        /// HeadImgUrl
        /// </remarks>
        [System.Xml.Serialization.XmlAttribute("Avatar")]
        public string HeadImgUrl { get; set; }


        /// <summary>
        /// 食品编号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("FoodNo")]
        public string FoodNo { get; set; }

        /// <summary>
        /// 食品名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("FoodName")]
        public string FoodName { get; set; }

        /// <summary>
        /// 小类名称
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CateName { get; set; }

        /// <summary>
        /// 小类编号
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CateNo { get; set; }

        /// <summary>
        /// 口味等信息(备用)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Content { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("SaleQty")]
        public float SaleQty { get; set; }

        /// <summary>
        /// 构成内容 加上内容生成校验和用
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("SalePrice")]
        public float SalePrice { get; set; }

        /// <summary>
        /// 特征内容校验位
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("ContentHash")]
        public string ContentHash { get; set; }

        /// <summary>
        /// 购物车状态 0 普通,1 已下订单
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Status { get; set; }

        /// <summary>
        /// 商城订单支付状态 0:默认没有支付不需人工审核；101：需要审核；102：审核通过正式提交处理(后续流程需要支持审核通过和下单的过程)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int PayStatus { get; set; }

        /// <summary>
        /// 客户人数
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int CustomerNumber { get; set; }

        /// <summary>
        /// 下单模式 2 微商城下单 ,新增3 微商城外带下单
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Mode { get; set; }

        /// <summary>
        /// 下单日期时间
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("CreateTime")]
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string SaleQtyDesc
        {
            // Zero is returned as "0" directly. Any other quantity goes through two-place
            // formatting and trailing-zero trimming, so 1.50 shows as the trimmed form.
            get
            {
                if (this.SaleQty == 0)
                {
                    return "0";
                }

                return this.SaleQty.FormatDecimal(2).TrimZeroScale();
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string SalePriceDesc
        {
            get
            {
                // "&yen;" is an HTML entity, so this text only renders correctly where it is
                // written out without HTML-encoding. It is XmlIgnore, so it never reaches the cart
                // XML.
                return "&yen; " + this.SalePrice.FormatDecimal(2);
            }
        }
    }
}
