using TorveTor.Core.Common;
using System.Xml.Serialization;

namespace SocketClient.Message
{
    /// <summary>
    /// 台号检索
    /// </summary>
    [XmlRoot(ElementName = "Row", Namespace = "", IsNullable = false)]
    public class DeskStateRowData
    {
        /// <summary>
        /// 台号
        /// </summary>		
        [XmlAttribute("deskNo")]
        public string DeskNo { get; set; }

        /// <summary>
        /// deskName
        /// </summary>		
        [XmlAttribute("deskName")]
        public string DeskName { get; set; }

        /// <summary>
        /// 餐厅编号
        /// </summary>		
        [XmlAttribute("roomno")]
        public string RoomNo { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>		
        [XmlAttribute("deskCatno")]
        public string DeskCatNo { get; set; }

        /// <summary>
        /// 交易序号
        /// </summary>		
        [XmlAttribute("tranFlowno")]
        public string TranFlowno { get; set; }

        /// <summary>
        /// 台位状态
        /// </summary>		
        [XmlAttribute("useIndex")]
        public string UseIndex { get; set; }

        /// <summary>
        /// 客人人数
        /// </summary>		
        [XmlAttribute("CustNumber")]
        public string CustNumber { get; set; }

        /// <summary>
        /// 男人数
        /// </summary>		
        [XmlAttribute("CustMan")]
        public string CustMan { get; set; }

        /// <summary>
        /// 女人数
        /// </summary>		
        [XmlAttribute("CustWoMan")]
        public string CustWoMan { get; set; }

        /// <summary>
        /// 小孩人数
        /// </summary>		
        [XmlAttribute("CustChild")]
        public string CustChild { get; set; }

        /// <summary>
        /// 预打印時間
        /// </summary>		
        [XmlAttribute("PrePrintTime")]
        public string PrePrintTime { get; set; }

        /// <summary>
        /// 结帐打印时间
        /// </summary>		
        [XmlAttribute("PrintTime")]
        public string PrintTime { get; set; }

        /// <summary>
        /// 禁用
        /// </summary>		
        [XmlAttribute("disableFlag")]
        public string DisableFlag { get; set; }

        /// <summary>
        /// 服务员编号
        /// </summary>		
        [XmlAttribute("salesID")]
        public string SalesID { get; set; }

        /// <summary>
        /// 服务员
        /// </summary>		
        [XmlAttribute("salesName")]
        public string SalesName { get; set; }

        /// <summary>
        /// 开台时间
        /// </summary>		
        [XmlAttribute("OpenDeskTime")]
        public string OpenDeskTime { get; set; }

        /// <summary>
        /// 菜品数量
        /// </summary>		
        [XmlAttribute("foodCount")]
        public string FoodCount { get; set; }

        /// <summary>
        /// 有效菜品数量
        /// </summary>		
        [XmlAttribute("OKfoodCount")]
        public string OKfoodCount { get; set; }

        /// <summary>
        /// totalamt
        /// </summary>		
        [XmlAttribute("TotalAmt")]
        public string TotalAmt { get; set; }

        /// <summary>
        /// PrePayAmt
        /// </summary>		
        [XmlAttribute("PrePayAmt")]
        public string PrePayAmt { get; set; }

        /// <summary>
        /// LinkFlowNo
        /// </summary>		
        [XmlAttribute("LinkFlowNo")]
        public string LinkFlowNo { get; set; }

        /// <summary>
        /// 备注
        /// </summary>		
        [XmlAttribute("DeskRemark")]
        public string DeskRemark { get; set; }

        /// <summary>
        /// 客人类型
        /// </summary>		
        [XmlAttribute("CustType")]
        public string CustType { get; set; }

        /// <summary>
        /// LinkSvsAmt
        /// </summary>		
        [XmlAttribute("LinkSvsAmt")]
        public string LinkSvsAmt { get; set; }

        /// <summary>
        /// 订位单号
        /// </summary>		
        [XmlAttribute("orderNo")]
        public string OrderNo { get; set; }
    }
}
