using TorveTor.Core.Common.Pay.CommonTool.Extension;
using System;
using System.Security;
using System.Text;

namespace TorveTor.Core.Common.Pay.Model.Command
{
    /// <summary>
    /// 客户端请求类：客户端命令请求
    /// </summary>
    public class ClientCmdBase
    {
        /// <summary>
        /// This default feeds the CharSet getter and is also fixed into XML_DECLARATION. The
        /// declaration therefore always names gb2312, even when CharSet is set to something else.
        /// </summary>
        private const string DEFAULT_CHARSET = "gb2312";
        private string charSet;

        /// <summary>
        /// 请求客户端版本
        /// </summary>
        public string ClientVer { get; set; }
        /// <summary>
        /// 客户端请求签名
        /// </summary>
        public string ClientSign { get; set; }
        /// <summary>
        /// 编码方式：默认GB2312
        /// </summary>
        public string CharSet
        {
            get
            {
                // Null, empty or whitespace-only values read back as gb2312. The setter stores
                // whatever it is given.
                return charSet.IsNullOrTrimEmpty() ? DEFAULT_CHARSET : charSet;
            }
            set
            {
                charSet = value;
            }
        }

        /// <summary>
        /// 收银员编号
        /// </summary>
        public string CashierID { get; set; }
        /// <summary>
        /// 座台号
        /// </summary>
        public string PosNo { get; set; }
        /// <summary>
        /// 收银机台号
        /// </summary>
        public string DevSerial { get; set; }
        /// <summary>
        /// 联机点菜打包方式
        /// </summary>
        public string OrderPackStyle { get; set; }
        /// <summary>
        /// 桌台号
        /// </summary>
        public string DeskNo { get; set; }
        /// <summary>
        /// 服务员
        /// </summary>
        public string WaiterMan { get; set; }
        /// <summary>
        /// 顾客数
        /// </summary>
        public string CustCount { get; set; }
        /// <summary>
        /// 单据备注
        /// </summary>
        public string OrdRemarkDef { get; set; }
        /// <summary>
        /// 单据备注
        /// </summary>
        public string OrdRemarkManual { get; set; }
        /// <summary>
        /// 唯一流水号，数据唯一性校验
        /// </summary>
        public string UniqueFlowNo { get; set; }

        /// <summary>
        /// 客人名称
        /// </summary>
        public string WxCustName { get; set; }
        /// <summary>
        /// 客人地址
        /// </summary>
        public string WxCustAddr { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        public string WxCustRemark { get; set; }
        /// <summary>
        /// 预订人数
        /// </summary>
        public string WxBookPersons { get; set; }
        /// <summary>
        /// 预订到达时间
        /// </summary>
        public string WxBookTime { get; set; }

        public string RcCmd { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string Ver { get; set; }
        /// <summary>
        /// 预约资料密钥
        /// </summary>
        public string YyZlPass { get; set; }
        /// <summary>
        /// 微信点餐密钥
        /// </summary>
        public string WxdcPass { get; set; }
        /// <summary>
        /// 加密狗编号
        /// </summary>
        public string VmDogNo { get; set; }
        /// <summary>
        /// 功能类型：410 微信点菜；420 微信预约管理；430 微店管理；440 微信公众号管理
        /// </summary>
        public string FuncType { get; set; }
        /// <summary>
        /// 是否自动生成排号
        /// </summary>
        public string WxKcAutoGenPaiHao { get; set; }
        /// <summary>
        /// 是否开启桌台管理
        /// </summary>
        public string WxTableManage { get; set; }
        /// <summary>
        /// 支付方式：0（货到付款）；1（在线支付）
        /// </summary>
        public string WxOnlinePayStyle { get; set; }
        /// <summary>
        /// 起送价格
        /// </summary>
        public string WxWmStartAmt { get; set; }
        /// <summary>
        /// 微店可订餐时间端，格式：13:03:58-14:00:00
        /// </summary>
        public string WxESaleTime { get; set; }
        /// <summary>
        /// 微店可带走时间端，格式：13:03:58-14:00:00
        /// </summary>
        public string WxBSaleTime { get; set; }
        /// <summary>
        /// 微点菜已支付账单能否要求确认开单
        /// </summary>
        public string DcConfirmPaidBill { get; set; }
        /// <summary>
        /// 移动点餐客户端点开单出现哪些功能
        /// </summary>
        public string DcFuncStr { get; set; }
        /// <summary>
        /// 移动点餐客户端菜单的分类查看
        /// </summary>
        public string DcCatView { get; set; }
        /// <summary>
        /// 房前点菜密钥
        /// </summary>
        public string BsAuthPass { get; set; }

        /// <summary>
        /// 应用标识
        /// </summary>
        public string WxAppId { get; set; }
        /// <summary>
        /// 应用密钥
        /// </summary>
        public string WxAppSecret { get; set; }
        /// <summary>
        /// 商户名称
        /// </summary>
        public string StoreName { get; set; }
        /// <summary>
        /// 输入当前微信菜单版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 菜单状态：0(发布)1(未发布)
        /// </summary>
        public string MenuState { get; set; }
        /// <summary>
        /// 图片上传对应APP服务器环境
        /// </summary>
        public string URL { get; set; }
        /// <summary>
        /// 菜单功能
        /// </summary>
        public string MenuFunc { get; set; }
        /// <summary>
        /// 菜单类型
        /// </summary>
        public string MenuType { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>
        public string MenuName { get; set; }
        /// <summary>
        /// 父菜单编号
        /// </summary>
        public string MenuPrtId { get; set; }
        /// <summary>
        /// 菜单编号
        /// </summary>
        public string MenuId { get; set; }
        /// <summary>
        /// 客户端当前版本
        /// </summary>
        public string CltVersion { get; set; }
        /// <summary>
        /// 用户级别
        /// </summary>
        public string UserLevel { get; set; }
        /// <summary>
        /// USB加密狗KeyValue
        /// </summary>
        public string JwKeyValue { get; set; }
        /// <summary>
        /// USB加密狗KeyCode
        /// </summary>
        public string JwKeyCode { get; set; }
        /// <summary>
        /// 检连接通性密钥
        /// </summary>
        public string JxsToken { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string DevType { get; set; }
        /// <summary>
        /// 请求命令代码
        /// </summary>
        public string Command { get; set; }
        /// <summary>
        /// 命令模式
        /// </summary>
        public string CommandMode { get; set; }
        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// 用户密码
        /// </summary>
        public string UserPass { get; set; }
        /// <summary>
        /// 用户旧密码
        /// </summary>
        public string UserOldPass { get; set; }
        /// <summary>
        /// 用户新密码
        /// </summary>
        public string UserNewPass { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustName { get; set; }
        /// <summary>
        /// 客户省份
        /// </summary>
        public string CustProv { get; set; }
        /// <summary>
        /// 客户地区
        /// </summary>
        public string CustArea { get; set; }
        /// <summary>
        /// 客户地址
        /// </summary>
        public string CustAddr { get; set; }
        /// <summary>
        /// 客户电话
        /// </summary>
        public string CustTel { get; set; }
        /// <summary>
        /// 客户联系人
        /// </summary>
        public string CustMan { get; set; }
        public string CustNum { get; set; }
        /// <summary>
        /// 软件版本
        /// </summary>
        public string SoftType { get; set; }
        /// <summary>
        /// 用户个数
        /// </summary>
        public string UserCount { get; set; }
        /// <summary>
        /// SN码
        /// </summary>
        public string SnCode { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 加密狗编号
        /// </summary>
        public string DogNo { get; set; }
        public string CmPro { get; set; }
        public string CmProExt { get; set; }
        /// <summary>
        /// 客户介绍资料
        /// </summary>
        public string CustRemark { get; set; }
        /// <summary>
        /// 时间区间:开始时间
        /// </summary>
        public string BeginDate { get; set; }
        /// <summary>
        /// 时间区间:结束时间
        /// </summary>
        public string EndDate { get; set; }
        /// <summary>
        /// 查询类型
        /// </summary>
        public string QryType { get; set; }
        /// <summary>
        /// 单据流水号
        /// </summary>
        public string FlowID { get; set; }
        /// <summary>
        /// 商户编号
        /// </summary>
        public string StoreNo { get; set; }
        /// <summary>
        /// 微信OpenId
        /// </summary>
        public string wxOpenId { get; set; }
        /// <summary>
        /// 微信公众号
        /// </summary>
        public string wxAccount { get; set; }
        /// <summary>
        /// 微信公众号TOKEN
        /// </summary>
        public string wxToken { get; set; }
        /// <summary>
        /// 关注类型：1（微信扫码关注）；2（搜索公众号关注）；3（取消关系）
        /// </summary>
        public string FollowType { get; set; }
        /// <summary>
        /// 获取数据类型：0（后台查询最新系统数据）；1（返回已转换数据）
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string MobileNo { get; set; }
        /// <summary>
        /// 微信公众号绑定类型
        /// </summary>
        public string wxBindType { get; set; }

        /// <summary>
        /// 自定义菜单Key
        /// </summary>
        public string wxMenuKey { get; set; }
        /// <summary>
        /// 微信用户消息体（Json数据）
        /// </summary>
        public string wxUserMsgStr { get; set; }
        /// <summary>
        /// 对应系统测试密钥
        /// </summary>
        public string DogPass { get; set; }
        /// <summary>
        /// 店号FlowNo
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 客户端类型:1:PC客户端2:手机客户端
        /// </summary>
        public string ClientType { get; set; }
        /// <summary>
        /// 加密狗认证方式
        /// </summary>
        public string DogCertify { get; set; }
        /// <summary>
        /// 支付类型:1:在线支付一表一码2:在线支付一商户一码
        /// </summary>
        public string PayType { get; set; }

        /// <summary>
        /// 微信昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 订单数量
        /// </summary>
        public string OrderCount { get; set; }
        /// <summary>
        /// Backing field for ServiceType. A null or blank value reads back as "R".
        /// </summary>
        private string serviceType;

        /// <summary>
        /// 服务类型，默认R
        /// </summary>
        public string ServiceType
        {
            // Because of this fallback, the ServiceType node in ToCommandXml is never empty.
            get { return serviceType.IsNullOrTrimEmpty() ? "R" : serviceType; }
            set { serviceType = value; }
        }
        /// <summary>
        /// 微店和点餐认证密钥
        /// </summary>
        public string DcAuthPass { get; set; }
        /// <summary>
        /// 房前点菜认证密钥
        /// </summary>
        public string FwAuthPass { get; set; }
        /// <summary>
        /// 微点支持人民币支付种类,如WxPay|ZfbPay
        /// </summary>
        public string SuportRmbPay { get; set; }
        /// <summary>
        /// 订单类型
        /// </summary>
        public string wxOrderType { get; set; }
        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidCode { get; set; }
        /// <summary>
        /// 微信：wx_TextMsg微餐厅：wx_WaiMaiRemark
        /// </summary>
        public string WxTextMsg { get; set; }
        /// <summary>
        /// 微信公众号支付时WxPaidFlag:1（支付完成）;0（未支付完成）
        /// </summary>
        public string WxPaidFlag { get; set; }
        /// <summary>
        /// wx_UnPaidKitMode:1（支付完成立即开单打印小票）;0（支付完成，挂单待处理订单）
        /// </summary>
        public string WxUnPaidKitMode { get; set; }
        /// <summary>
        /// 微点外卖类型
        /// </summary>
        public string WxWaiMaiRemark { get; set; }
        /// <summary>
        /// 微点整单优惠,RY整单优惠金额,MY整单优惠免佣,MB整单优惠免配,参数样式wxRoundOptionExt=RY50|MY30|MB40|CS128
        /// </summary>
        public string WxRoundOptionExt { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string OrderPay { get; set; }
        /// <summary>
        /// 点击的支付方式
        /// </summary>
        public string ClickedPay { get; set; }
        /// <summary>
        /// 预约资料服务中启用状态:1启用;0禁用
        /// </summary>
        public string YyzlDogState { get; set; }
        /// <summary>
        /// 微信点餐服务中启用状态:1启用;0禁用
        /// </summary>
        public string WxdcDogState { get; set; }
        /// <summary>
        /// 房前点菜服务中启用状态:1启用;0禁用
        /// </summary>
        public string FwzlDogState { get; set; }
        /// <summary>
        /// 扫码支付服务:1启用;0禁用
        /// </summary>
        public string QrpayDogState { get; set; }
        /// <summary>
        /// 快速模式
        /// </summary>
        public string QuickMode { get; set; }

        /// <summary>
        /// 微点手机号
        /// </summary>
        public string WxCustTel { get; set; }
        /// <summary>
        /// Xml字符串
        /// </summary>
        public string XmlTokenStr { get; set; }

        //公共秘钥
        private const string DesIV = "YOUR_DES_IV";
        private const string DesKey = "YOUR_DES_KEY";

        /// <summary>
        /// XML头部申明编码
        /// </summary>
        private const string XML_DECLARATION = "<?xml version=\"1.0\" encoding=\"" + DEFAULT_CHARSET + "\"?>";

        /// <summary>
        /// 当前客户端请求版本
        /// </summary>
        public const int RequestVer = 20150908;

        /// <summary>
        /// 序列化为Xml字符串
        /// </summary>
        public string ToCommandXml(bool isRcCommand = true)
        {
            // The nodes are written in exactly the order below. Every node is always present; an
            // empty value becomes a self-closing element.
            var xml = new StringBuilder();
            // The declaration text is fixed and does not follow the CharSet property.
            xml.Append(XML_DECLARATION);
            xml.Append("<ClientCommand>");

            // Ver always carries the RequestVer constant, not the Ver property.
            AppendIfNotNull(xml, "Ver", RequestVer.ToString());
            // In RC mode the Command node holds the fixed "RC_Command" and the real command goes
            // in RC_CMD. Otherwise Command carries the real command directly.
            if (isRcCommand)
            {
                AppendIfNotNull(xml, "Command", "RC_Command");
                AppendIfNotNull(xml, "RC_CMD", Command);
            }
            else
            {
                AppendIfNotNull(xml, "Command", Command);
            }
            // These two nodes carry fixed text, not the JwKeyCode and JwKeyValue properties.
            AppendIfNotNull(xml, "JwKeyCode", "YOUR_JW_KEY_CODE");
            AppendIfNotNull(xml, "JwKeyValue", "YOUR_JW_KEY_VALUE");
            // Uses the getter, so an unset CharSet is sent as gb2312.
            AppendIfNotNull(xml, "CharSet", CharSet);
            // 设备类型
            AppendIfNotNull(xml, "DevType", DevType);
            AppendIfNotNull(xml, "UserID", UserID);
            AppendIfNotNull(xml, "UserPass", UserPass);
            AppendIfNotNull(xml, "UserOldPass", UserOldPass);
            AppendIfNotNull(xml, "UserNewPass", UserNewPass);
            AppendIfNotNull(xml, "CustName", CustName);
            AppendIfNotNull(xml, "CustProv", CustProv);
            AppendIfNotNull(xml, "CustArea", CustArea);
            AppendIfNotNull(xml, "CustAddr", CustAddr);
            AppendIfNotNull(xml, "CustTel", CustTel);
            AppendIfNotNull(xml, "CustMan", CustMan);
            AppendIfNotNull(xml, "CustNum", CustNum);
            AppendIfNotNull(xml, "SoftType", SoftType);
            AppendIfNotNull(xml, "UserCount", UserCount);
            AppendIfNotNull(xml, "SnCode", SnCode);
            AppendIfNotNull(xml, "Remark", Remark);
            AppendIfNotNull(xml, "DogNo", DogNo);
            AppendIfNotNull(xml, "CmPro", CmPro);
            AppendIfNotNull(xml, "CmProExt", CmProExt);
            AppendIfNotNull(xml, "CustRemark", CustRemark);
            // 开始日期:(yyyy-MM-dd)
            AppendIfNotNull(xml, "BeginDate", FormatDate(BeginDate));
            // 结束日期:(yyyy-MM-dd)
            AppendIfNotNull(xml, "EndDate", FormatDate(EndDate));
            AppendIfNotNull(xml, "QryType", QryType);
            AppendIfNotNull(xml, "FlowID", FlowID);
            AppendIfNotNull(xml, "FlowNo", FlowNo);
            AppendIfNotNull(xml, "StoreNo", StoreNo);
            // 微信OpenId
            AppendIfNotNull(xml, "wxOpenId", wxOpenId);
            AppendIfNotNull(xml, "wxAccount", wxAccount);
            // 微信公众号TOKEN
            AppendIfNotNull(xml, "wxToken", wxToken);
            // 关注类型
            AppendIfNotNull(xml, "FollowType", FollowType);
            AppendIfNotNull(xml, "DataType", DataType);
            AppendIfNotNull(xml, "MobileNo", MobileNo);
            AppendIfNotNull(xml, "wxBindType", wxBindType);
            // 自定义菜单Key
            AppendIfNotNull(xml, "wxMenuKey", wxMenuKey);
            // 微信用户消息体(Json数据)
            AppendIfNotNull(xml, "wxUserMsgStr", wxUserMsgStr);
            AppendIfNotNull(xml, "DogPass", DogPass);
            AppendIfNotNull(xml, "ServiceType", ServiceType);
            // Several node names below differ from their property names (dcAuthPass,
            // wx_SuportRmbPay, wx_UnPaidKitMode, the *ServerEnable nodes). Renaming a property
            // leaves the node name alone; only editing the string changes the output.
            AppendIfNotNull(xml, "dcAuthPass", DcAuthPass);
            AppendIfNotNull(xml, "fwAuthPass", FwAuthPass);
            AppendIfNotNull(xml, "wx_SuportRmbPay", SuportRmbPay);
            AppendIfNotNull(xml, "wxOrderType", wxOrderType);
            // 验证码
            AppendIfNotNull(xml, "ValidCode", ValidCode);
            AppendIfNotNull(xml, "WxTextMsg", WxTextMsg);
            AppendIfNotNull(xml, "wxPaidFlag", WxPaidFlag);
            AppendIfNotNull(xml, "wx_UnPaidKitMode", WxUnPaidKitMode);
            AppendIfNotNull(xml, "wx_WaiMaiRemark", WxWaiMaiRemark);
            AppendIfNotNull(xml, "wx_RoundOptionExt", WxRoundOptionExt);
            // 台号
            AppendIfNotNull(xml, "DeskNo", DeskNo);
            AppendIfNotNull(xml, "ClientSign", ClientSign);
            AppendIfNotNull(xml, "CommandMode", CommandMode);
            // 收银机台号
            AppendIfNotNull(xml, "DevSerial", DevSerial);
            AppendIfNotNull(xml, "PayType", PayType);
            AppendIfNotNull(xml, "OrderPay", OrderPay);
            AppendIfNotNull(xml, "UniqueFlowNo", UniqueFlowNo);
            AppendIfNotNull(xml, "ClickedPay", ClickedPay);
            // 微信客户名称
            AppendIfNotNull(xml, "NickName", NickName);
            AppendIfNotNull(xml, "OrderCount", OrderCount);
            // 服务许可中启用状态:1启用:0禁用
            AppendIfNotNull(xml, "bsServerEnable", YyzlDogState);
            AppendIfNotNull(xml, "DcServerEnable", WxdcDogState);
            AppendIfNotNull(xml, "FwServerEnable", FwzlDogState);
            AppendIfNotNull(xml, "PayServerEnable", QrpayDogState);
            AppendIfNotNull(xml, "QuickMode", QuickMode);
            AppendIfNotNull(xml, "WxCustTel", WxCustTel);
            AppendIfNotNull(xml, "XmlTokenStr", XmlTokenStr);
            xml.Append("</ClientCommand>");
            return xml.ToString();
        }

        /// <summary>
        /// Normalizes a date string for the request XML. Null gives an empty string; unparsable
        /// text is returned as is.
        /// </summary>
        private string FormatDate(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }

            try
            {
                DateTime date;
                // TryParse uses the current thread culture, so which inputs count as dates depends
                // on that culture.
                if (DateTime.TryParse(str, out date))
                {
                    return date.ToString("yyyy-MM-dd");
                }
                return str;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 当节点值不为空时则添加节点，否则添加一个空节点
        /// </summary>
        /// <param name="sb">用于拼接XML的字符串</param>
        /// <param name="nodeName">节点名称</param>
        /// <param name="nodeVal">节点值</param>
        private void AppendIfNotNull(StringBuilder sb, string nodeName, string nodeVal)
        {
            // Whitespace-only values also count as empty, so "  " becomes a self-closing node like
            // <X />.
            if (nodeVal.IsNullOrTrimEmpty())
            {
                sb.Append("<" + nodeName + " />");
                return;
            }

            // Escape turns < > & " ' into entities. The value is not trimmed. The node name is not
            // escaped, so it must already be a valid XML name.
            sb.Append("<" + nodeName + ">" + SecurityElement.Escape(nodeVal) + "</" + nodeName + ">");
        }
    }
}
