/*
 * Holds the fields of an order command and turns them into a ClientCommand XML document through
 * XmlSerializer attributes, plus an MD5-based client signature. A caller fills the string
 * properties and the OrderDetail and OrderPay lists, then calls GenClientSign once Command,
 * DevSerial, UserID and UserPass are set. GenClientSign returns the signature without assigning
 * it, so the caller stores it in ClientSign before calling ToCommandXml. The constructor presets
 * Ver and CharSet, and ToCommandXml falls back to GB2312 to match that CharSet.
 */
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using TorveTor.Core.Common.Pay.CommonTool.Algorithms;
using TorveTor.Core.Common.Pay.CommonTool.Tool;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Client.PosServer.Builder
{
    /// <summary>
    /// 订单的数据包
    /// </summary>
    [XmlRoot("ClientCommand", Namespace = "", IsNullable = false)]
    public class OrderPackBuilder
    {
        /// <summary>
        /// 版本
        /// </summary>
        [XmlElement("Ver")]
        public string Version { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        [XmlElement("CharSet")]
        public string CharSet { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        [XmlElement("DevSerial")]
        public string DevSerial { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [XmlElement("DevType")]
        public string DevType { get; set; }
        /// <summary>
        /// 微信OpenId
        /// </summary>
        [XmlElement("wxOpenId")]
        public string WxOpenId { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        [XmlElement("FlowNo")]
        public string FlowNo { get; set; }
        /// <summary>
        /// 访问账户
        /// DevType=WEB时需前端传递
        /// </summary>
        [XmlElement("DogNo")]
        public string DogNo { get; set; }
        /// <summary>
        /// 锁验证密码
        /// </summary>
        [XmlElement("DcAuthPass")]
        public string DcAuthPass { get; set; }
        [XmlElement("fwAuthPass")]
        public string FwAuthPass { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        [XmlElement("UserID")]
        public string UserID { get; set; }
        /// <summary>
        /// 用户密码
        /// </summary>
        [XmlElement("UserPass")]
        public string UserPass { get; set; }
        /// <summary>
        /// 支付场景
        /// </summary>
        [XmlElement("CheckOnly")]
        public string CheckOnly { get; set; }
        /// <summary>
        /// 点菜方式
        /// </summary>
        [XmlElement("OrderPackStyle")]
        public string OrderPackStyle { get; set; }
        /// <summary>
        /// 点餐机号
        /// </summary>
        [XmlElement("PosNo")]
        public string PosNo { get; set; }
        /// <summary>
        /// 收银员号
        /// </summary>
        [XmlElement("CashierID")]
        public string CashierID { get; set; }
        /// <summary>
        /// 指令号
        /// </summary>
        [XmlElement("Command")]
        public string Command { get; set; }
        /// <summary>
        /// 菜台号
        /// </summary>
        [XmlElement("DeskNo")]
        public string DeskNo { get; set; }
        /// <summary>
        /// 服务员号
        /// </summary>
        [XmlElement("WaiterMan")]
        public string WaiterMan { get; set; }
        /// <summary>
        /// 菜台人数
        /// </summary>
        [XmlElement("CustCount")]
        public string CustCount { get; set; }
        /// <summary>
        /// 订单备注-默认
        /// </summary>
        [XmlElement("OrdRemarkDef")]
        public string OrdRemarkDef { get; set; }
        /// <summary>
        /// 订单备注-手工输入
        /// </summary>
        [XmlElement("OrdRemarkManual")]
        public string OrdRemarkManual { get; set; }
        /// <summary>
        /// 流水号-每次保证添加一条流水,用于确保写入流水的唯一性
        /// </summary>
        [XmlElement("UniqueFlowNo")]
        public string UniqueFlowNo { get; set; }
        /// <summary>
        /// 快速买单-默认N
        /// 快速买单N时POS机需要显示是否要打印账单
        /// </summary>
        [XmlElement("QuickMode")]
        public string QuickMode { get; set; }
        /// <summary>
        /// 自动打印客账-默认N,
        /// 如果为N只有pos机上会提示是否打印客账,
        /// 如果设置为Y则直接打印账单
        /// </summary>
        [XmlElement("AutoPrtBillReport")]
        public string AutoPrtBillReport { get; set; }
        /// <summary>
        /// POS机购物客到后打印的打印机名称,默认留空
        /// </summary>
        [XmlElement("PrintDriverName")]
        public string PrintDriverName { get; set; }
        /// <summary>
        /// md5(command+DevSerial+UserID+UserPass+skey)
        /// </summary>
        [XmlElement("ClientSign")]
        public string ClientSign { get; set; }

        /// <summary>
        /// 微信点单扩展
        /// 点菜方式-WxOrderType = 6微信点单
        /// </summary>
        [XmlElement("wxOrderType")]
        public string WxOrderType { get; set; }
        /// <summary>
        /// 微信点单客户名称
        /// </summary>
        [XmlElement("wxCustName")]
        public string WxCustName { get; set; }
        /// <summary>
        /// 微信点单客户地址
        /// </summary>
        [XmlElement("wxCustAddr")]
        public string WxCustAddr { get; set; }
        /// <summary>
        /// 微信点单备注
        /// </summary>
        [XmlElement("wxCustRemark")]
        public string WxCustRemark { get; set; }
        /// <summary>
        /// 微信点单用餐人数
        /// </summary>
        [XmlElement("wxBookPersons")]
        public string WxBookPersons { get; set; }
        /// <summary>
        /// 微信点单用餐时间
        /// </summary>
        [XmlElement("wxBookTime")]
        public string WxBookTime { get; set; }
        /// <summary>
        /// 微信点单用餐性别
        /// </summary>
        [XmlElement("wxCustSex")]
        public string WxCustSex { get; set; }
        /// <summary>
        /// 微信点单用餐手机
        /// </summary>
        [XmlElement("wxCustTel")]
        public string WxCustTel { get; set; }
        /// <summary>
        /// 微信点单房间号
        /// </summary>
        [XmlElement("wxRoom")]
        public string WxRoom { get; set; }
        /// <summary>
        /// 来源设备
        /// </summary>
        [XmlElement("FromDev")]
        public string FromDev { get; set; }
        /// <summary>
        /// 点菜头
        /// </summary>
        [XmlArrayItem("Data")]
        public List<OrderPackDetail> OrderDetail { get; set; }
        /// <summary>
        /// 支付头
        /// </summary>
        [XmlArrayItem("Data")]
        public List<OrderPackPayInfo> OrderPay { get; set; }


        /// <summary>
        /// 构造函数
        /// </summary>
        public OrderPackBuilder()
        {
            // Every instance starts with these two values, so Ver and CharSet appear in the XML
            // even when a caller sets neither. The gb2312 label agrees with the GB2312 encoding
            // that ToCommandXml uses by default. Every other string property stays null until set,
            // and XmlSerializer leaves out elements for null strings.
            this.Version = "20150908";
            this.CharSet = "gb2312";
        }
        /// <summary>
        /// 生成客户端签名字段
        /// </summary>
        public string GenClientSign()
        {
            // SortedDictionary enumerates in key order, so the signed text is always Command,
            // DevSerial, UserID, UserPass whatever the order of these Add calls. The four keys are
            // fixed, so Add never meets a duplicate.
            SortedDictionary<string, string> orderDict = new SortedDictionary<string, string>();
            orderDict.Add("Command", Command);
            orderDict.Add("DevSerial", DevSerial);
            orderDict.Add("UserID", UserID);
            orderDict.Add("UserPass", UserPass);
            // Only these four properties feed the signature, so changing any of them after this
            // call leaves an already stored ClientSign out of step with the data.
            return GenSignKey(orderDict, "&skey=YOUR_SIGN_KEY");
        }       
        /// <summary>
        /// 返回CommandXml
        /// </summary>
        public string ToCommandXml(Encoding encoding = null, Action<Exception> whenError = null)
        {
            // A null encoding means GB2312, which matches the CharSet set in the constructor.
            // Passing another encoding does not change the CharSet property.
            if (encoding == null)
            {
                encoding = EncodingExt.GB2312;
            }

            // Serializes the whole object, so every non-null property and both lists end up under
            // the ClientCommand root. The lists become OrderDetail and OrderPay elements with one
            // Data child per item.
            return XmlHelper.SerializeObject(this, encoding, whenError, false, true);
        }

        /// <summary>
        /// Joins the entries as key=value pairs in sorted key order, lowercases that text, appends
        /// the key suffix unchanged and hashes the result with MD5.
        /// </summary>
        private string GenSignKey(SortedDictionary<string, string> dict, string key)
        {
            var signOrder = string.Empty;
            foreach (KeyValuePair<string, string> item in dict)
            {
                // string.Concat turns a null value into an empty string, so an unset property
                // still adds its key; for example, a null DevSerial gives DevSerial=&.
                signOrder += string.Concat(item.Key, "=", item.Value, "&");
            }

            //MD5前的预料转换为小写后再拼接key
            signOrder = signOrder.TrimEnd('&').ToLower();
            // Appending after ToLower keeps the suffix's own case. Example:
            // Command=GetDeskSaleList, an empty DevSerial and UserID and UserPass of 0000 build
            // command=getdesksalelist&devserial=&userid=0000&userpass=0000, and the suffix is
            // added to that. TrimEnd strips every trailing '&', so a UserPass ending in '&' loses
            // those characters too.
            signOrder += key;

            // GenClientSign passes this hash straight back to its caller.
            var result = MD5Helper.ComputeMD5Hash(signOrder);
            return result;
        }
    }
}
