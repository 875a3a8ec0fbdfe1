using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 餐台信息
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Row")]
    public class PosDeskInfo
    {
        /// <summary>
        /// TID
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 本地TID
        /// </summary>
        public int? Id_local { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public int Account { get; set; }
        /// <summary>
        /// 仓库
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 台位编号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "deskNo")]
        public string DeskNo { get; set; }
        /// <summary>
        /// 桌号名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "deskName")]
        public string DeskName { get; set; }
        /// <summary>
        /// 所属区域编号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "roomno")]
        public string RoomNo { get; set; }
        /// <summary>
        /// 台位类编号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "deskCatno")]
        public string DeskCatNo { get; set; }
        /// <summary>
        /// 餐台次序
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "orderNo")]
        public int? OrderNo { get; set; }
        /// <summary>
        /// 实际就餐人数
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustNumber")]
        public int? CustNumber { get; set; }
        /// <summary>
        /// 就餐人数-男性
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustMan")]
        public int? CustManNumber { get; set; }
        /// <summary>
        /// 就餐人数-女性
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustWoMan")]
        public int? CustWoManNumber { get; set; }
        /// <summary>
        /// 就餐人数-小孩
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustChild")]
        public int? CustChildNumber { get; set; }
        /// <summary>
        /// 服务员姓名
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "salesName")]
        public string SalesMan { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "tranFlowno")]
        public string TranFlowno { get; set; }
        /// <summary>
        /// 支付单号
        /// </summary>
        public string PayFlowno { get; set; }
        /// <summary>
        /// 停用标志
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "disableFlag")]
        public string DisableFlag { get; set; }
        /// <summary>
        /// 台位特性
        /// </summary>
        public string DeskProperty { get; set; }
        /// <summary>
        /// 开台时间
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "OpenDeskTime")]
        public DateTime? OpenDeskTime { get; set; }
        /// <summary>
        /// 餐台消费额
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "TotalAmt")]
        public decimal? TotalAmt { get; set; }
        /// <summary>
        /// 已点菜数量
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "foodCount")]
        public decimal? FoodCount { get; set; }
        /// <summary>
        /// 已下厨菜数量
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "OKfoodCount")]
        public decimal? OKFoodCount { get; set; }
        /// <summary>
        /// This property has no XmlAttribute. XmlSerializer therefore writes it as a child element
        /// of Row, not as an attribute.
        /// </summary>
        public string DeskPro { get; set; }
        /// <summary>
        /// 点单打印时间
        /// </summary>
        public string PrintTime { get; set; }
        /// <summary>
        /// 预打印时间
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "PrintTime")]
        public string PrePrintTime { get; set; }
        /// <summary>
        /// 预付金额
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "PrePayAmt")]
        public decimal? PrePayAmt { get; set; }
        /// <summary>
        /// 连台主流水号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "LinkFlowNo")]
        public string LinkFlowNo { get; set; }
        /// <summary>
        /// 餐台备注
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "DeskRemark")]
        public string DeskRemark { get; set; }
        /// <summary>
        /// 连台附加费
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "LinkSvsAmt")]
        public decimal? LinkSvsAmt { get; set; }
        /// <summary>
        /// 来客类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "CustType")]
        public string CustType { get; set; }
        /// <summary>
        /// 预订号
        /// </summary>
        public string BookNo { get; set; }
        /// <summary>
        /// QueueNo and CheckPay have no XmlAttribute, so they are serialized as child elements.
        /// </summary>
        public string QueueNo { get; set; }
        /// <summary>
        /// CheckPay is a string flag. Compare it by value.
        /// </summary>
        public string CheckPay { get; set; }
        /// <summary>
        /// The create and modify times are serialized as child elements, unlike OpenDeskTime, which
        /// is written as an attribute.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// The non-nullable bool and int properties below default to false and 0. A table that was
        /// never set up therefore reads as not ordered, not confirmed and not combined.
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 台位最大入座人数
        /// </summary>
        public int MaxPerson { get; set; }
        /// <summary>
        /// 餐桌二维码
        /// </summary>
        public string WxptDeskQrCode { get; set; }
        /// <summary>
        /// 是否下单
        /// </summary>
        public bool IsPlaceOrder { get; set; }
        /// <summary>
        /// 是否确认
        /// </summary>
        public bool IsConfirm { get; set; }
        /// <summary>
        /// 是否被合桌
        /// </summary>
        public bool IsCombined { get; set; }
        /// <summary>
        /// 合桌数量
        /// </summary>
        public int CombinedDeskCount { get; set; }
        /// <summary>
        /// 使用顺序
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "useIndex")]
        public int UseIndex { get; set; }
        /// <summary>
        /// ＲＦＩＤＩＤ
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "salesID")]
        public string SalesID { get; set; }
    }
}
