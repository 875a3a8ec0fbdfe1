/*
 * Maps an XML order-detail document for XmlSerializer. The root OrderDetail element holds repeated
 * Data elements, and each one is read into a ClientOrderDetailData. Every field of that class is
 * an XML attribute kept as a string, so quantities, prices and flags arrive as text. A caller that
 * needs numbers must parse them itself.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.ServerResult
{
    [XmlRoot("OrderDetail", Namespace = "", IsNullable = false)]
    public class ClientOrderDetail
    {
        /// <summary>
        /// XmlElement on a List writes each item as a Data element directly under OrderDetail, with
        /// no wrapping list element. Nothing in this class creates the list, so a new
        /// ClientOrderDetail built in code has DataList null.
        /// </summary>
        [XmlElement("Data")]
        public List<ClientOrderDetailData> DataList { get; set; }
    }

    /// <summary>
    /// This XmlRoot only applies when a ClientOrderDetailData is serialized on its own as the
    /// document root. Inside OrderDetail, the element name comes from XmlElement("Data") on
    /// DataList.
    /// </summary>
    [XmlRoot("Data", Namespace = "", IsNullable = false)]
    public class ClientOrderDetailData
    {
        /// <summary>
        /// Attribute names are matched case-sensitively and their casing is mixed: foodNo and
        /// foodName start lower-case, the rest upper-case. Changing any name string changes the XML
        /// this class reads and writes.
        /// </summary>
        [XmlAttribute("ItemSeq")]
        public string ItemSeq { get; set; }
        /// <summary>
        /// 必填：商品编号
        /// </summary>
        [XmlAttribute("foodNo")]
        public string FoodNo { get; set; }
        /// <summary>
        /// 必填：商品名称
        /// </summary>
        [XmlAttribute("foodName")]
        public string FoodName { get; set; }

        /// <summary>
        /// 商品类别 取值范围：A=套餐 B=时价，O=普通。如果不符合，那就按照O处理。
        /// </summary>
        [XmlAttribute("FoodType")]
        public string FoodType { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        [XmlAttribute("ItemSize")]
        public string ItemSize { get; set; }

        /// <summary>
        /// 必填：商品数量
        /// </summary>
        [XmlAttribute("SaleQty")]
        public string SaleQty { get; set; }

        /// <summary>
        /// 必填：商品价格，可以是0元
        /// </summary>
        [XmlAttribute("SalePrice")]
        public string SalePrice { get; set; }

        /// <summary>
        /// 套餐序号
        /// </summary>
        [XmlAttribute("SuitNo")]
        public string SuitNo { get; set; }

        /// <summary>
        /// 原商品编号,主要用于时价结单
        /// </summary>
        [XmlAttribute("OrgFoodNo")]
        public string OrgFoodNo { get; set; }

        /// <summary>
        /// 套餐子明细编码
        /// </summary>
        [XmlAttribute("SuitIndex")]
        public string SuitIndex { get; set; }

        /// <summary>
        /// 菜品自动加入的口味和做法
        /// </summary>
        [XmlAttribute("TasteDef")]
        public string TasteDef { get; set; }

        /// <summary>
        /// 用户手工修改的口味和做法
        /// </summary>
        [XmlAttribute("TasteManual")]
        public string TasteManual { get; set; }

        /// <summary>
        /// 销售记录的打印状态 0=未打印 1=已打印
        /// </summary>
        [XmlAttribute("PrintState")]
        public string PrintState { get; set; }

        /// <summary>
        /// 是否临时菜：0=否 1=是
        /// </summary>
        [XmlAttribute("TempFoodFlag")]
        public string TempFoodFlag { get; set; }

        /// <summary>
        /// 是否是时价商品
        /// </summary>
        [XmlAttribute("CurrpriceFlag")]
        public string CurrpriceFlag { get; set; }

        /// <summary>
        /// Sets every string to empty, so a Data element that lacks an attribute reads back as ""
        /// instead of null. XmlSerializer runs this parameterless constructor before filling in the
        /// attributes it finds. On writing, empty strings appear as attr="", whereas a null string
        /// would omit the attribute.
        /// </summary>
        public ClientOrderDetailData()
        {
            ItemSeq = string.Empty;
            FoodNo = string.Empty;
            FoodName = string.Empty;
            FoodType = string.Empty;
            ItemSize = string.Empty;
            SaleQty = string.Empty;
            SalePrice = string.Empty;
            SuitNo = string.Empty;
            OrgFoodNo = string.Empty;
            SuitIndex = string.Empty;
            TasteDef = string.Empty;
            TasteManual = string.Empty;
            PrintState = string.Empty;
            TempFoodFlag = string.Empty;
            CurrpriceFlag = string.Empty;
        }
    }
}
