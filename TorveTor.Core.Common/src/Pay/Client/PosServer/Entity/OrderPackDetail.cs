using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Entity
{
    /// <summary>
    /// 账单菜品明细信息
    /// </summary>
    [XmlRootAttribute("OrderDetail", Namespace = "", IsNullable = false)]
    public class OrderPackDetail
    {
        /// <summary>
        /// 菜品的内部产生的唯一流水号 
        /// </summary>
        [XmlAttribute("ItemSeq")]
        public string ItemSeq { get; set; }

        /// <summary>
        /// 菜品号
        /// </summary>
        [XmlAttribute("foodNo")]
        public string FoodNo { get; set; }

        /// <summary>
        /// 菜品名称 
        /// </summary>
        [XmlAttribute("foodName")]
        public string FoodName { get; set; }

        /// <summary>
        /// 类型(3a=微信菜目,微信=微餐厅,3e-PC机微餐厅，3d-掌机餐厅，3b-pad餐厅，3c-外卖手机)
        /// </summary>
        [XmlAttribute("FoodType")]
        public string FoodType { get; set; }

        /// <summary>
        /// 规格类型(规格值1(999)#规格值2(999)) 
        /// </summary>
        [XmlAttribute("ItemSize")]
        public string ItemSize { get; set; }

        /// <summary>
        ///  数量
        /// </summary>
        [XmlAttribute("SaleQty")]
        public string SaleQty { get; set; }

        /// <summary>
        /// 菜价 = 单价 + 规格加价
        /// </summary>
        [XmlAttribute("SalePrice")]
        public string SalePrice { get; set; }

        /// <summary>
        /// 套餐编号
        /// </summary>
        [XmlAttribute("SuitNo")]
        public string SuitNo { get; set; }

        /// <summary>
        /// 原菜品编号(1.0版的多规格菜品都是用的两个或两个以上的菜目来进行计费; 例如：菜品号24：普通炸猪排，可选的编码项目有3、5、8、13)典型方便面条单点
        /// </summary>
        [XmlAttribute("OrgFoodNo")]
        public string OrgFoodNo { get; set; }

        /// <summary>
        /// 套餐明细编号
        /// </summary>
        [XmlAttribute("SuitIndex")]
        public string SuitIndex { get; set; }

        /// <summary>
        /// 菜品加码 （菜品做法属性引用的编码记录)
        /// </summary>
        [XmlAttribute("TasteDef")]
        public string TasteDef { get; set; }

        /// <summary>
        /// 一菜一做法要求
        /// </summary>
        [XmlAttribute("TasteManual")]
        public string TasteManual { get; set; }

        /// <summary>
        /// 打印状态(0=未打印，1=已打印) 
        /// </summary>
        [XmlAttribute("PrintState")]
        public string PrintState { get; set; }

        /// <summary>
        /// 临时菜标识
        /// </summary>
        [XmlAttribute("TempFoodFlag")]
        public string TempFoodFlag { get; set; }

        /// <summary>
        /// 时价菜目号，如果有则不为null并可以根据相应时价类型标签打印
        /// </summary>
        [XmlAttribute("CurrpriceFlag")]
        public string CurrpriceFlag { get; set; }

        /// <summary>
        /// The exact attribute names, including the lowercase foodNo, are what gets serialized.
        /// Renaming one changes the XML the server receives.
        /// </summary>
        [XmlAttribute("FromWxOpenId")]
        public string FromWxOpenId { get; set; }

    }
}
