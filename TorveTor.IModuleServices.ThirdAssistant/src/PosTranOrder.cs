/*
 * Gives XmlSerializer the shape of a set of desk orders: an Orders root holds Desk elements, and
 * each Desk holds Data elements built from MenuOrderShoppingCartFlow. Properties marked as
 * attributes read like <Orders><Desk DeskNo="A1"><Data TId="5" FlowNo="..."/></Desk></Orders>.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    [XmlRoot("Orders", Namespace = "", IsNullable = false)]

    public class TranOrder
    {
        /// <summary>
        /// XmlElement on a list writes each DeskModel as a repeated Desk element directly under
        /// Orders, with no wrapper element; a null list writes no Desk at all.
        /// </summary>
        [XmlElement(ElementName = "Desk")]
        public List<DeskModel> Desk { get; set; }
    }


    public class MenuOrderShoppingCartFlow
    {
        [XmlAttribute("TId")]
        public int TId { get; set; }
        /// <summary>
        /// 点菜机程序编号 用于区分由哪个提供程序产生的订单
        /// </summary>
        [XmlAttribute("DogNo")]
        public string DogNo { get; set; }
        [XmlAttribute("FlowNo")]
        public string FlowNo { get; set; }
        [XmlIgnore]
        public string WxOpenId { get; set; }

        [XmlAttribute("CustomerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// This property is written and read under the attribute name Avatar, not HeadImgUrl.
        /// </summary>
        [XmlAttribute("Avatar")]
        public string HeadImgUrl { get; set; }
        [XmlAttribute("FoodNo")]
        public string FoodNo { get; set; }
        [XmlAttribute("FoodName")]
        public string FoodName { get; set; }
        [XmlIgnore]
        public string CateName { get; set; }
        [XmlIgnore]
        public string CateNo { get; set; }
        [XmlIgnore]
        public string Content { get; set; }
        [XmlAttribute("SaleQty")]
        public string SaleQty { get; set; }

        [XmlAttribute("SalePrice")]
        public string SalePrice { get; set; }

        [XmlAttribute("ContentHash")]
        public string ContentHash { get; set; }

        /// <summary>
        /// This property, like the other XmlIgnore ones, is skipped by the serializer, so it is
        /// lost in an XML round trip and reads back as its default.
        /// </summary>
        [XmlIgnore]
        public int Status { get; set; }

        [XmlIgnore]
        public int PayStatus { get; set; }

        [XmlIgnore]
        public int CustomerNumber { get; set; }
        [XmlIgnore]
        public int  Mode { get; set; }
        [XmlAttribute("CreateTime")]
        public string CreateTime { get; set; }
    }

    [XmlRoot("Desk", Namespace = "", IsNullable = false)]
    public class DeskModel
    {

        [XmlAttribute("DeskNo")]
        public string DeskNo { get; set; }

        [XmlElement(ElementName = "Data")]
        public List<MenuOrderShoppingCartFlow> Data { get; set; }
    }
}
