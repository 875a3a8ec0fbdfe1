/*
 * Defines the XML shapes of messages exchanged with the socket server. TransportClient
 * deserializes each decoded incoming frame into ClientCommand, whose root element is
 * ClientCommand. It then passes the command on to the located service entry as Newtonsoft JSON.
 * Data and Pay carry repeated Data rows inside OrderDetail and OrderPay, and OrderDisc carries its
 * values as attributes. ClientDeskPayInfo and DeskRowData also keep their fields as XML
 * attributes. Every scalar value except SessionId is a string, so numbers, dates and flags are not
 * checked here; a SessionId element must hold GUID text, and SessionId is echoed back in error
 * replies.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MELMEMEX.Common.Client.PosServer.Entity;

namespace SocketClient.Message
{
    /// <summary>
    /// Element names are matched case-sensitively, and several differ in case from their
    /// properties, such as roomNo and the wx-prefixed elements. A property without an XmlElement
    /// attribute still maps to an element named exactly like the property. The JSON handed to
    /// service entries ignores these attributes and uses property names, so RoomNo is "roomNo" in
    /// XML but "RoomNo" in JSON.
    /// </summary>
    [XmlRoot(ElementName = "ClientCommand")]
    public class ClientCommand
    {

        #region 基本属性值

        /// <summary>
        /// An element the sender leaves out keeps its property null, so code reading any string
        /// field here must allow null.
        /// </summary>
        [XmlElement(ElementName = "Ver")]
        public String Ver { get; set; }

        /// <summary>
        /// 命令类型
        /// </summary>  
        [XmlElement(ElementName = "Command")]
        public String Command { get; set; }

        /// <summary>
        /// 数据属性
        /// </summary>
        [XmlElement(ElementName = "JwKeyCode")]
        public String JwKeyCode { get; set; }

        /// <summary>
        /// 数据值
        /// </summary>
        [XmlElement(ElementName = "JwKeyValue")]
        public String JwKeyValue { get; set; }

        /// <summary>
        /// TransportClient decodes frames and serializes replies as gb2312 without reading this
        /// value.
        /// </summary>
        [XmlElement(ElementName = "CharSet")]
        public String CharSet { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [XmlElement(ElementName = "DevType")]
        public String DevType { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        [XmlElement(ElementName = "UserID")]
        public String UserID { get; set; }

        /// <summary>
        /// 加密锁编号
        /// </summary>
        [XmlElement(ElementName = "DogNo")]
        public String DogNo { get; set; }

        /// <summary>
        /// 查询开始时间
        /// </summary>
        [XmlElement(ElementName = "BeginDate")]
        public String BeginDate { get; set; }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        [XmlElement(ElementName = "EndDate")]
        public String EndDate { get; set; }

        /// <summary>
        /// 服务类型
        /// </summary>
        [XmlElement(ElementName = "ServiceType")]
        public String ServiceType { get; set; }

        /// <summary>
        /// 桌台号
        /// </summary>
        [XmlElement(ElementName = "DeskNo")]
        public String DeskNo { get; set; }

        //与服务端的验证码
        [XmlElement(ElementName = "ClientSign")]
        public String ClientSign { get; set; }

        /// <summary>
        /// 客户端设备唯一编号
        /// </summary>
        [XmlElement(ElementName = "DevSerial")]
        public String DevSerial { get; set; }

        /// <summary>
        /// 餐厅编ENAME
        /// </summary>
        [XmlElement(ElementName = "roomNo")]
        public String RoomNo { get; set; }


        /// <summary>
        /// 时间戳
        /// </summary>
        [XmlElement(ElementName = "SessionId")]
        public Guid SessionId { get; set; }

        [XmlElement(ElementName = "DestDeskNo")]
        public String DestDeskNo { get; set; }

        [XmlElement(ElementName = "SourceDeskNo")]
        public String SourceDeskNo { get; set; }

        #region 特殊属性值

        /// <summary>
        /// 折扣信息
        /// </summary>
        [XmlElement(ElementName = "OrderDisc")]
        public OrderDisc OrderDisc { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        public string ClientVer { get; set; }

        /// <summary>
        /// 服务员工号
        /// </summary>
        [XmlElement(ElementName = "CashierID")]
        public string CashierID { get; set; }

        /// <summary>
        /// 服务简码
        /// </summary>
        [XmlElement(ElementName = "PosNo")]
        public string PosNo { get; set; }

        [XmlElement(ElementName = "OrderPackStyle")]
        public String OrderPackStyle { get; set; }

        [XmlElement(ElementName = "WaiterMan")]
        public String WaiterMan { get; set; }

        /// <summary>
        /// Counts and quantities such as CustCount and FoodQty are plain text; a non-numeric value
        /// deserializes without error and fails only where a consumer parses it.
        /// </summary>
        [XmlElement(ElementName = "CustCount")]
        public String CustCount { get; set; }

        [XmlElement(ElementName = "FoodNo")]
        public String FoodNo { get; set; }

        [XmlElement(ElementName = "FoodQty")]
        public String FoodQty { get; set; }

        [XmlElement(ElementName = "ReturnReason")]
        public String ReturnReason { get; set; }

        /// <summary>
        /// With no attribute, the element name is the property name, so renaming this property
        /// changes what is read from and written to both the XML and the JSON.
        /// </summary>
        public String OrdRemarkDef { get; set; }

        [XmlElement(ElementName = "OrdRemarkManual")]
        public String OrdRemarkManual { get; set; }

        [XmlElement(ElementName = "UniqueFlowNo")]
        public String UniqueFlowNo { get; set; }


        /// <summary>
        /// 客户姓名
        /// </summary>
        [XmlElement(ElementName = "wxCustName")]
        public String WxCustName { get; set; }

        /// <summary>
        /// 客户地址
        /// </summary>
        [XmlElement(ElementName = "wxCustAddr")]
        public String WxCustAddr { get; set; }

        /// <summary>
        /// 客户备注
        /// </summary>
        [XmlElement(ElementName = "wxCustRemark")]
        public String WxCustRemark { get; set; }

        /// <summary>
        /// 预约人数
        /// </summary>
        [XmlElement(ElementName = "wxBookPersons")]
        public String WxBookPersons { get; set; }

        /// <summary>
        /// 预约时间
        /// </summary>
        [XmlElement(ElementName = "wxBookTime")]
        public String WxBookTime { get; set; }

        /// <summary>
        /// Rows arrive as repeated Data children directly under OrderDetail, e.g.
        /// &lt;OrderDetail&gt;&lt;Data .../&gt;&lt;Data .../&gt;&lt;/OrderDetail&gt;, and each is
        /// read as an OrderPackDetail.
        /// </summary>
        [XmlElement(ElementName = "OrderDetail")]
        public Data OrderDetail { get; set; }

        //内部调用 YyPosServer
        public string RcCmd { get; set; }

        //内部调用
        public String YyZlPass { get; set; }

        /// <summary>
        /// Like the internal-call fields around it, this is a public read-write property, so it is
        /// part of both the XML and the JSON form of the command.
        /// </summary>
        public string WxdcPass { get; set; }

        //内部调用
        public String VmDogNo { get; set; }

        //内部调用 功能选项标识
        public String FuncType { get; set; }

        //内部调用 库存自动原料单生成
        public string WxKcAutoGenPaiHao { get; set; }

        //内部调用 后台管理是否开通桌台管理
        public String WxTableManage { get; set; }

        //内部调用 线上支付类型
        public string WxOnlinePayStyle { get; set; }

        //内部调用 起送金额
        public String WxWmStartAmt { get; set; }

        //内部调用 外卖下单时间
        public String WxESaleTime { get; set; }

        //内部调用 堂食点餐时间
        public String WxBSaleTime { get; set; }

        //内部调用 定餐是否开通账单确认功能
        public string DcConfirmPaidBill { get; set; }

        //内部调用 功能选项标识
        public String DcFuncStr { get; set; }

        //内部调用 后台配置菜品是否在收银端显示
        public String DcCatView { get; set; }

        //内部调用 快点验证密码
        public string BsAuthPass { get; set; }

        //内部调用 微信的AppID
        public String WxAppId { get; set; }

        //内部调用 微信的AppSecret
        public String WxAppSecret { get; set; }

        #region
        public string StoreName { set; get; }
        public string Version { set; get; }
        public string MenuState { set; get; }
        public string URL { set; get; }
        public string MenuFunc { set; get; }
        public string MenuType { set; get; }
        public string MenuName { set; get; }
        public string MenuPrtId { set; get; }
        public string MenuId { set; get; }
        public String CltVersion { set; get; }
        public string UserLevel { set; get; }
        public string JxsToken { set; get; }
        public string RealDevType { set; get; }
        public string CommandMode { set; get; }

        [XmlElement(ElementName = "UserPass")]
        public string UserPass { set; get; }

        public String UserOldPass { set; get; }

        public string UserNewPass
        {
            set;
            get;
        }

        //提交客户资料
        public string CustName { set; get; }
        public string CustProv { set; get; }
        public string CustArea { set; get; }
        public string CustAddr { set; get; }
        public string CustTel { set; get; }
        public string CustMan { get; set; }
        public string CustNum { set; get; }
        public string SoftType { set; get; }
        public string UserCount { set; get; }
        public string SnCode { get; set; }
        public string Remark { get; set; }
        public string CmPro { get; set; }//定制模块
        public string CmProExt { get; set; }//定制扩展信息
        public string CustRemark { set; get; }
        public string FollowType { set; get; }
        public string DataType { set; get; }
        #endregion



        public string QryType { set; get; }
        public string FlowID { set; get; }
        public string StoreNo { set; get; }

        [XmlElement(ElementName = "wxOpenId")]
        public string WxOpenId { set; get; }
        public string WxAccount { set; get; }
        public string WxToken { set; get; }
        public string MobileNo { set; get; }
        public string WxBindType { set; get; }
        public string WxMenuKey { set; get; }
        public string WxUserMsgStr { set; get; }
        public string DogPass { set; get; }

        [XmlElement(ElementName = "FlowNo")]
        public string FlowNo { set; get; }

        public string ClientType { set; get; }

        public string DogCertify { set; get; }

        public string PayType { set; get; }

        public string NickName { set; get; }
   
        public string OrderCount { set; get; }
        public string DeskCount { set; get; }

        [XmlElement(ElementName = "DcAuthPass")]
        public string DcAuthPass { set; get; }


        [XmlElement(ElementName = "FwAuthPass")]
        public string FwAuthPass { set; get; }

        public String SuportRmbPay { set; get; }

        [XmlElement(ElementName = "wxOrderType")]
        public String WxOrderType { set; get; }

        public String ValidCode { set; get; }
        public String WxTextMsg { set; get; }

        public String WxPaidFlag { set; get; }
        public string WxUnPaidKitMode { set; get; }
        public string WxWaiMaiRemark { set; get; }
        public string WxRoundOptionExt { set; get; }
        public string TerminalSn { get; set; }
        /// <summary>
        /// With no attribute, the element is &lt;OrderPay&gt;, and it holds repeated &lt;Data&gt;
        /// rows as Pay defines, mirroring the OrderDetail layout.
        /// </summary>
        public Pay OrderPay { set; get; }

        public String ClickedPay { set; get; }

        public string YyzlDogState { get; set; }
        public string WxdcDogState { get; set; }
        public string FwzlDogState { get; set; }
        public string QrpayDogState { get; set; }

        [XmlElement(ElementName = "PrintDriverName")]
        public String PrintDriverName { get; set; }

        /// <summary>
        /// 自动打印报表
        /// </summary>
        [XmlElement(ElementName = "AutoPrtBillReport")]
        public String AutoPrtBillReport
        {
            get;
            set;
        }

        /// <summary>
        /// 快点快吃
        /// </summary>
        [XmlElement(ElementName = "QuickMode")]
        public String QuickMode
        {
            get;
            set;
        }
        /// <summary>
        /// Because this is a string, any XML placed in it is escaped as text when serialized, not
        /// nested as child elements.
        /// </summary>
        public String XmlTokenStr { set; get; }

        public String CardNo { set; get; }
        public String UseMemberPrice { set; get; }

        /// <summary>
        /// 只验证 不修改员工账户信息
        /// </summary>
        [XmlElement(ElementName = "CheckOnly")]
        public String CheckOnly { set; get; }


        #endregion

        #endregion
    }

    /// <summary>
    /// An XmlElement attribute on a list makes the serializer write and read each item as its own
    /// Data element, with no wrapping list element.
    /// </summary>
    public class Data
    {
        [XmlElement(ElementName = "Data")]
        public List<OrderPackDetail> RowData { get; set; }
    }

    /// <summary>
    /// Same layout as Data, but for OrderPay rows; both use the element name Data, so the enclosing
    /// element decides which row type is read.
    /// </summary>
    public class Pay
    {
        [XmlElement(ElementName = "Data")]
        public List<OrderPay> OrderPay { get; set; }
    }

    /// <summary>
    /// The amounts are attributes on one element whose text content is Value; all are strings, so
    /// no arithmetic happens in this type.
    /// </summary>
    public class ClientDeskPayInfo
    {
        /// <summary>
        /// The constructor runs before deserialization, so an absent subamt, discamt, SmallAmt,
        /// ShouldAmt or HavePaidAmt attribute reads back as "0", and these five are written as "0"
        /// unless changed. The other attributes stay null and are then left out of the output.
        /// </summary>
        public ClientDeskPayInfo()
        {
            SubAmt = "0";
            DiscAmt = "0";
            SmallAmt = "0";
            ShouldAmt = "0";
            HavePaidAmt = "0";
        }

        [XmlAttribute("subamt")]
        public String SubAmt { get; set; }

        [XmlAttribute("discamt")]
        public String DiscAmt { get; set; }

        [XmlAttribute("SmallAmt")]
        public String SmallAmt { get; set; }

        [XmlAttribute("ShouldAmt")]
        public String ShouldAmt { get; set; }

        [XmlText]
        public String Value { get; set; }

        [XmlAttribute("PosFlowNo")]
        public String PosFlowNo { get; set; }

        [XmlAttribute("HavePaidAmt")]
        public String HavePaidAmt { get; set; }

        [XmlAttribute("MbDiscAmt")]
        public String MbDiscAmt { get; set; }

        [XmlAttribute("ServiceAmt")]
        public String ServiceAmt { get; set; }

        /// <summary>
        /// 客户端结账方式 DEF默认 也可脚本定义
        /// </summary>
        [XmlAttribute("ClientCheckPay")]
        public String ClientCheckPay { get; set; }
    }

    /// <summary>
    /// Its three values are written as attributes of the OrderDisc element, e.g. &lt;OrderDisc
    /// DiscType="..." DiscValue="..." AuthId="..."/&gt;, and are not interpreted here.
    /// </summary>
    public class OrderDisc
    {
        /// <summary>
        /// 折扣类型
        /// </summary>
        [XmlAttribute("DiscType")]
        public String DiscType { get; set; }

        /// <summary>
        /// 折扣值
        /// </summary>
        [XmlAttribute("DiscValue")]
        public String DiscValue { get; set; }

        /// <summary>
        /// 授权人
        /// </summary>
        [XmlAttribute("AuthId")]
        public String AuthId { get; set; }
    }

    /// <summary>
    /// Every field is an attribute, and several attribute names start in lowercase (deskNo, roomno,
    /// salesName). Renaming a property leaves the wire name unchanged, while editing an
    /// AttributeName changes it.
    /// </summary>
    public class DeskRowData
    {
        [XmlAttribute(AttributeName = "deskNo")]
        public String DeskNo { get; set; }

        [XmlAttribute(AttributeName = "deskName")]
        public String DeskName { get; set; }

        [XmlAttribute(AttributeName = "roomno")]
        public String RoomNo { get; set; }

        [XmlAttribute(AttributeName = "deskCatno")]
        public String DeskCatNo { get; set; }

        [XmlAttribute(AttributeName = "orderNo")]
        public String OrderNo { get; set; }

        [XmlAttribute(AttributeName = "CustNumber")]
        public String CustNumber { get; set; }

        /// <summary>
        /// Wire names differ from property names here and below: CustMan, CustWoMan and CustChild
        /// fill CustManNumber, CustWoManNumber and CustChildNumber, and salesName fills SalesMan.
        /// </summary>
        [XmlAttribute(AttributeName = "CustMan")]
        public String CustManNumber { get; set; }

        [XmlAttribute(AttributeName = "CustWoMan")]
        public String CustWoManNumber { get; set; }

        [XmlAttribute(AttributeName = "CustChild")]
        public String CustChildNumber { get; set; }

        [XmlAttribute(AttributeName = "salesName")]
        public String SalesMan { get; set; }

        [XmlAttribute(AttributeName = "tranFlowno")]
        public String TranFlowno { get; set; }

        [XmlAttribute(AttributeName = "disableFlag")]
        public String DisableFlag { get; set; }

        [XmlAttribute(AttributeName = "OpenDeskTime")]
        public String OpenDeskTime { get; set; }

        [XmlAttribute(AttributeName = "TotalAmt")]
        public String TotalAmt { get; set; }

        [XmlAttribute(AttributeName = "foodCount")]
        public String FoodCount { get; set; }

        /// <summary>
        /// The attribute is OKfoodCount with a lowercase f, unlike the property.
        /// </summary>
        [XmlAttribute(AttributeName = "OKfoodCount")]
        public String OKFoodCount { get; set; }

        [XmlAttribute(AttributeName = "PrintTime")]
        public String PrintTime { get; set; }

        [XmlAttribute(AttributeName = "PrePayAmt")]
        public String PrePayAmt { get; set; }

        [XmlAttribute(AttributeName = "LinkFlowNo")]
        public String LinkFlowNo { get; set; }

        [XmlAttribute(AttributeName = "DeskRemark")]
        public String DeskRemark { get; set; }

        [XmlAttribute(AttributeName = "LinkSvsAmt")]
        public String LinkSvsAmt { get; set; }

        [XmlAttribute(AttributeName = "CustType")]
        public String CustType { get; set; }

        [XmlAttribute(AttributeName = "useIndex")]
        public String UseIndex { get; set; }

        [XmlAttribute(AttributeName = "salesID")]
        public String SalesID { get; set; }
    }

}
