using System;
using System.Linq;
using System.Security;
using System.Text;
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay.Client.PosServer;

namespace TorveTor.Core.Common.Pay.Client.PosServer
{
    /// <summary>
    /// 发送给PosServer的ClientCommand对象。如发送给WxServer，则有些字段不必赋值；反之亦然。
    /// 需按需赋值字段，其它则保持为null。可使用null来判断是否发送某字段。
    /// </summary>
    public class ClientCommand
    {
        /// <summary>
        /// Must match the encoding named in XML_DECLARATION, because it is also the fallback for
        /// the CharSet element.
        /// </summary>
        private const string DEFAULT_CHARSET = "gb2312";
        private const string XML_DECLARATION = @"<?xml version=""1.0"" encoding=""gb2312""?>";
        private const string DesIV = "<DES_IV>";
        private const string DesKey = "<DES_KEY>";

        #region properties

        /// <summary>
        /// Sent as the ClientSign element only when not null.
        /// </summary>
        public string ClientVer { get; set; }

        public string ClientSign { get; set; }

        /// <summary>
        /// 客户端调用请求版本号，用来保证发送端与PosService交互通信时的版本兼容匹配。
        /// </summary>
        public const string RequestVer = "20150908";

        /// <summary>
        /// When null or blank, ToCommandXml sends DEFAULT_CHARSET instead.
        /// </summary>
        public string CharSet { get; set; }

        /// <summary>
        /// 收银员编号
        /// </summary>
        public string CashierID { get; set; }

        /// <summary>
        /// 收银机ID号
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 互动客户端终端设备ID号，可以为空
        /// </summary>
        public string DevSerial { get; set; }

        /// <summary>
        /// 0-默认不合并，加单时，同一账单表里面再增加一条记录；1=弹出确认框，由用户选择合并加单到上一份未买单里面 或则生成新的单子(合并通过原单的UniqueFlowNo查询重算并加新菜)/
        /// 2=强制合并多份加单的菜品到第一份账单;3=强制重开账单，并将选中的菜品自动移动至新的账单里面，原单变成预结账单(未买单) . ==>DcServer
        /// </summary>
        public string OrderPackStyle { get; set; }

        /// <summary>
        /// 餐台编号
        /// </summary>
        public string DeskNo { get; set; }

        /// <summary>
        /// 点菜值台人姓名
        /// </summary>
        public string WaiterMan { get; set; }

        /// <summary>
        /// 用餐人数
        /// </summary>
        public string CustCount { get; set; }

        /// <summary>
        /// 整单备注
        /// </summary>
        public string OrdRemarkDef { get; set; }

        /// <summary>
        /// 点菜流水号
        /// </summary>
        public string UniqueFlowNo { get; set; }

        /// <summary>
        /// 整单备注(手动输入)
        /// </summary>
        public string OrdRemarkManual { get; set; }

        /// <summary>
        /// 顾客姓名
        /// </summary>
        public string WxCustName { get; set; }

        /// <summary>
        /// 顾客地址
        /// </summary>
        public string WxCustAddr { get; set; }

        /// <summary>
        /// 顾客有特别要求
        /// </summary>
        public string WxCustRemark { get; set; }

        /// <summary>
        /// 预订人数
        /// </summary>
        public string WxBookPersons { get; set; }

        /// <summary>
        /// 预订时间
        /// </summary>
        public string WxBookTime { get; set; }

        /// <summary>
        /// 调用25CA终端应用的DLL函数的枚举名字符串
        /// </summary>
        public string RcCmd { get; set; }

        /// <summary>
        /// 客户端命令版本
        /// </summary>
        public string Ver { get; set; }

        /// <summary>
        /// 是否使用营业助理1（1：-使用，0-不使用）#未使用
        /// </summary>
        public string YyZlPass { get; set; }

        /// <summary>
        /// 是否使用掌机点餐（1：-使用，0-不使用）
        /// </summary>
        public string WxdcPass { get; set; }

        /// <summary>
        /// 记录目前终端机登录的账套,不登录或认证设备之前保存值为null
        /// </summary>
        public string VmDogNo { get; set; }

        /// <summary>
        /// 请求的客户端工作状态（1：点菜,2：结帐）
        /// </summary>
        public string FuncType { get; set; }

        /// <summary>
        /// 是否自动生成排号
        /// </summary>
        public string WxKcAutoGenPaiHao { get; set; }

        /// <summary>
        /// 是否开启桌位管理，开启客人扫描桌位下单优先关联未下单账单 #此功能已废弃
        /// </summary>
        public string WxTableManage { get; set; }

        /// <summary>
        /// 线上付款模式，"1"：优先不线上付款；"2":客人选择
        /// </summary>
        public string WxOnlinePayStyle { get; set; }

        /// <summary>
        /// 外卖起送金额
        /// </summary>
        public string WxWmStartAmt { get; set; }

        /// <summary>
        /// Not written by ToCommandXml, so setting it has no effect on the command XML.
        /// </summary>
        public string WxESaleTime { get; set; }

        /// <summary>
        /// B端结束营业时间
        /// </summary>
        public string WxBSaleTime { get; set; }

        /// <summary>
        /// 堂食中P端付款优选单状态  Y-已付款的账单作为优选单
        /// </summary>
        public string DcConfirmPaidBill { get; set; }

        /// <summary>
        /// 堂食中P端可用的功能类型  'H,P,YD' 
        /// </summary>
        public string DcFuncStr { get; set; }

        /// <summary>
        /// //堂食中P端获取桌台状态   1&lt;-->"有人用餐有结账,2-->"有人买单未打印结账小票,3-->"买单并打印了结账小票"
        /// </summary>
        public string DcCatView { get; set; }

        /// <summary>
        /// 堂食中点菜员工号确认密码
        /// </summary>
        public string BsAuthPass { get; set; }

        /// <summary>
        /// 20161218新增字段  移动端绑定POS收银端需要验证码；WxToken、VmToken、DcToken此三个平台表示当前平台的Token标识
        /// </summary>
        public string ValidCode { get; set; }

        /// <summary>
        /// 堂食中P端提交的推送消息內容
        /// </summary>
        public string WxTextMsg { get; set; }

        /// <summary>
        /// 微信绑定Appid
        /// </summary>
        public string WxAppId { get; set; }

        /// <summary>
        /// 微信绑定AppSecret
        /// </summary>
        public string WxAppSecret { get; set; }

        /// <summary>
        /// 登记名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 软件版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 可供使用的菜单
        /// </summary>
        public string MenuState { get; set; }

        /// <summary>
        /// VmOrderServer请求Url地址
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// 菜单功能类别(1-免打印,2-重打印,3-换台,4-并台,5-换菜,6-退菜2,7-反结)
        /// </summary>
        public string MenuFunc { get; set; }
        
        /// <summary>
        /// 菜单功能类型
        /// </summary>
        public string MenuType { get; set; }

        /// <summary>
        /// 菜单显示名称
        /// </summary>
        public string MenuName { get; set; }

        /// <summary>
        /// 菜单功能打印Id
        /// </summary>
        public string MenuPrtId { get; set; }

        /// <summary>
        /// 菜单编号
        /// </summary>
        public string MenuId { get; set; }

        /// <summary>
        /// P端客户端版本号信息
        /// </summary>
        public string CltVersion { get; set; }

        /// <summary>
        /// 操作人级别
        /// </summary>
        public string UserLevel { get; set; }

        /// <summary>
        /// 微餐厅服务密钥
        /// </summary>
        public string JwKeyValue { get; set; }

        /// <summary>
        /// 微餐厅服务密钥编号
        /// </summary>
        public string JwKeyCode { get; set; }

        /// <summary>
        /// ClientMisc服务调用回话有效识别标识
        /// </summary>
        public string JxsToken { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string DevType { get; set; }

        /// <summary>
        /// 操作指令
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// 域账户判断登录模式
        /// </summary>
        public string CommandMode { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string UserPass { get; set; }

        /// <summary>
        /// 用户原密码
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
        /// 联系人
        /// </summary>
        public string CustMan { get; set; }

        /// <summary>
        /// 客户人数
        /// </summary>
        public string CustNum { get; set; }

        /// <summary>
        /// 程序类别
        /// </summary>
        public string SoftType { get; set; }

        /// <summary>
        /// 门店数
        /// </summary>
        public string UserCount { get; set; }

        /// <summary>
        /// 硬件序列号
        /// </summary>
        public string SnCode { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 加密锁编号
        /// </summary>
        public string DogNo { get; set; }

        /// <summary>
        /// 发布省份
        /// </summary>
        public string CmPro { get; set; }

        /// <summary>
        /// 发布省份额外信息
        /// </summary>
        public string CmProExt { get; set; }

        /// <summary>
        /// 客户备注
        /// </summary>
        public string CustRemark { get; set; }

        /// <summary>
        /// 起始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 查询类型
        /// </summary>
        public string QryType { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowID { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 微信平台用户UID
        /// </summary>
        public string WxOpenId { get; set; }

        /// <summary>
        /// 微信平台账号
        /// </summary>
        public string WxAccount { get; set; }

        /// <summary>
        /// 外部帐户授权Token
        /// </summary>
        public string WxToken { get; set; }

        /// <summary>
        /// 关注类型
        /// </summary>
        public string FollowType { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string MobileNo { get; set; }

        /// <summary>
        /// 门店账单流水号（后端在用）
        /// </summary>
        public string FlowNo { get; set; }

        /// <summary>
        /// 微信端绑定类型
        /// </summary>
        public string WxBindType { get; set; }

        /// <summary>
        /// 微信端触发菜单KEY
        /// </summary>
        public string WxMenuKey { get; set; }

        /// <summary>
        /// 微信绑定的客户人资料数据串
        /// </summary>
        public string WxUserMsgStr { get; set; }

        /// <summary>
        /// 加密锁密码
        /// </summary>
        public string DogPass { get; set; }

        /// <summary>
        /// 服务类型，收银机联网专用，传递R即可
        /// </summary>
        public string ClientType { get; set; }

        /// <summary>
        /// 厨控是否支持等叫方式，试菜时False，正式版True
        /// </summary>
        public string DogCertify { get; set; }

        /// <summary>
        /// 服务类型，分为电召che驾，门迎临门，进出伴伴，快上菜
        /// </summary>
        public string PayType { get; set; }

        /// <summary>
        /// 微信客户端名字
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 记录微信那边已经下了多少单了，以后计次卡、返点卡、充值卡都会用到
        /// </summary>
        public string OrderCount { get; set; }

        /// <summary>
        /// 服务类型,R1—拿书库存接口,  R2-库存查询类接口  R3-开关桌接口  R4-菜目接口  R5-点菜付款接口
        ///R6--查询服务员基本信息接口  R7——服务员信息登录验证接口
        /// </summary>
        public string ServiceType { get; set; }
        /// <summary>
        /// 点菜授权码
        /// </summary>
        public string DcAuthPass { get; set; }
        /// <summary>
        /// 服务授权码
        /// </summary>
        public string FwAuthPass { get; set; }
        /// <summary>
        /// 外卖支持人民币在线支付；0-表示不支持；1-表示支持
        /// </summary>
        public string SuportRmbPay { get; set; }
        /// <summary>
        /// 微信订单类型；0-未支付提交；10-已支付
        /// </summary>
        public string WxOrderType { get; set; }

        /// <summary>
        /// 微信端发送过来的操作账单是未支付账单还是已支付账单，值为未支付unKit 已支付为empty,判断此标识符来实施自动根据情况（未支付或已支付）查询账单，
        ///操作账单
        /// </summary>
        public string WxPaidFlag { get; set; }

        /// <summary>
        /// 客户端（微餐厅）操作未支付账单时，需要通过此值区分是对未出品账单还是出品账单进行操作;值为：empty 出品账单 kitchen未出品账单kitchen
        /// </summary>
        public string WxUnPaidKitMode { get; set; }

        /// <summary>
        /// 客户端外卖备注
        /// </summary>
        public string WxWaiMaiRemark { get; set; }

        /// <summary>
        /// 微信绑定的扩展优惠券信息
        /// </summary>
        public string WxRoundOptionExt { get; set; }

        /// <summary>
        /// 终端ID
        /// </summary>
        public string TerminalSn { get; set; }

        /// <summary>
        /// 是否付清所有账单的标志 YesEmpty(付清) 客户端点击了结账以后，需要使用YesEmpty自动生成订单记录
        /// </summary>
        public string OrderPay { get; set; }

        /// <summary>
        /// 营业助理点击付清后的通知消息，模拟线上支付后的状态通知
        /// </summary>
        public string ClickedPay { get; set; }

        /// <summary>
        /// 营业助理加密锁状态
        /// </summary>
        public string YyzlDogState { get; set; }

        /// <summary>
        /// 收银端菜单点餐加密锁状态
        /// </summary>
        public string WxdcDogState { get; set; }

        /// <summary>
        /// 服务助理加密锁状态
        /// </summary>
        public string FwzlDogState { get; set; }

        /// <summary>
        /// 二维码付款加密锁状态
        /// </summary>
        public string QrpayDogState { get; set; }

        /// <summary>
        /// 快速模式，=Y表示直接采用 CustName 自动生成桌位菜目点菜菜号
        /// </summary>
        public string QuickMode { get; set; }


        /// <summary>
        /// XML形式的Token字符串
        /// </summary>
        public string XmlTokenStr { get; set; }


        /// <summary>
        /// 房间编码（OPI对接）
        /// </summary>
        public string RoomNo { get; set; }

        /// <summary>
        /// 会员卡号（OPI对接）
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 是否使用会员价，Y表示采用会员价，N表示不采用会员价
        /// </summary>
        public string UseMemberPrice { get; set; }

        /// <summary>
        /// =Y表示只检查登录授权通过即可，不进行账套电脑匹配验证
        /// </summary>
        public string CheckOnly { get; set; }
        #endregion

        
        /// <summary>
        /// 转为XML命令
        /// </summary>
        public string ToCommandXml(bool isRcCommand = true)
        {
            // Builds the whole command as one string. The element order below is fixed and does
            // not depend on which properties are set.
            var sb = new StringBuilder();  //[<?xml version="1.0" encoding="gb2312"?>]
            sb.Append(XML_DECLARATION); 

            // Each element is written only when its value is not null. A whitespace-only value
            // becomes a self-closing element such as <DeskNo />.
            sb.Append("<ClientCommand>");

            //必要基础字段
            AppendIfNotNull(sb, "Ver", Ver.NotNullOrTrimEmpty(RequestVer));
            // For RcServer the Command element always carries the fixed text RC_Command, and the
            // caller's Command moves into RC_CMD. Otherwise Command is sent as it stands.
            if (isRcCommand)    //调RcServer命令
            {
                AppendIfNotNull(sb, "Command", "RC_Command");
                AppendIfNotNull(sb, "RC_CMD", Command); 
            }
            else
            {
                AppendIfNotNull(sb, "Command", Command);
            }

            // These two elements are always written with fixed values, whatever JwKeyCode and
            // JwKeyValue hold.
            AppendIfNotNull(sb, "JwKeyCode", "<JW_KEY_CODE>");
            AppendIfNotNull(sb, "JwKeyValue", "<JW_KEY_VALUE>");
            // Never omitted: when null or blank, the element carries DEFAULT_CHARSET.
            AppendIfNotNull(sb, "CharSet", CharSet.NotNullOrTrimEmpty(DEFAULT_CHARSET));

            //可选字段
            AppendIfNotNull(sb, "DevType", DevType);
            AppendIfNotNull(sb, "UserID", UserID);
            AppendIfNotNull(sb, "UserPass", UserPass);
            AppendIfNotNull(sb, "UserOldPass", UserOldPass);
            AppendIfNotNull(sb, "UserNewPass", UserNewPass);
            AppendIfNotNull(sb, "CustName", CustName);
            AppendIfNotNull(sb, "CustProv", CustProv);
            AppendIfNotNull(sb, "CustArea", CustArea);
            AppendIfNotNull(sb, "CustAddr", CustAddr);
            AppendIfNotNull(sb, "CustTel", CustTel);
            AppendIfNotNull(sb, "CustMan", CustMan);
            AppendIfNotNull(sb, "CustNum", CustNum);
            AppendIfNotNull(sb, "SoftType", SoftType);
            AppendIfNotNull(sb, "UserCount", UserCount);
            AppendIfNotNull(sb, "SnCode", SnCode);
            AppendIfNotNull(sb, "Remark", Remark);
            AppendIfNotNull(sb, "DogNo", DogNo);
            AppendIfNotNull(sb, "CmPro", CmPro);
            AppendIfNotNull(sb, "CmProExt", CmProExt);
            AppendIfNotNull(sb, "CustRemark", CustRemark);
            // FormatDate turns null into an empty string, so BeginDate and EndDate are always
            // written, as <BeginDate /> when unset.
            AppendIfNotNull(sb, "BeginDate", FormatDate(BeginDate));
            AppendIfNotNull(sb, "EndDate", FormatDate(EndDate));
            AppendIfNotNull(sb, "QryType", QryType);
            AppendIfNotNull(sb, "FlowID", FlowID); //门店账单流水号（前端在用）
            AppendIfNotNull(sb, "FlowNo", FlowNo); //门店账单流水号（后端在用）
            AppendIfNotNull(sb, "StoreNo", StoreNo);
            // Several element names differ in case or spelling from their properties (wxOpenId,
            // wx_SuportRmbPay, roomNo). The server reads these exact names.
            AppendIfNotNull(sb, "wxOpenId", WxOpenId);
            AppendIfNotNull(sb, "wxAccount", WxAccount); //外部帐户(微信手机或公众账户)
            AppendIfNotNull(sb, "wxToken", WxToken);     //外部帐户授权Token
            AppendIfNotNull(sb, "FollowType", FollowType);
            AppendIfNotNull(sb, "DataType", DataType);
            AppendIfNotNull(sb, "MobileNo", MobileNo);
            AppendIfNotNull(sb, "wxBindType", WxBindType);
            AppendIfNotNull(sb, "wxMenuKey", WxMenuKey);
            AppendIfNotNull(sb, "wxUserMsgStr", WxUserMsgStr);
            AppendIfNotNull(sb, "DogPass", DogPass);
            // Always present: a null or blank ServiceType is sent as R.
            AppendIfNotNull(sb, "ServiceType", ServiceType.NotNullOrTrimEmpty("R"));
            AppendIfNotNull(sb, "dcAuthPass", DcAuthPass);
            AppendIfNotNull(sb, "fwAuthPass", FwAuthPass);
            AppendIfNotNull(sb, "wx_SuportRmbPay", SuportRmbPay);
            AppendIfNotNull(sb, "wxOrderType", WxOrderType);
            AppendIfNotNull(sb, "ValidCode", ValidCode);
            AppendIfNotNull(sb, "WxTextMsg", WxTextMsg);
            AppendIfNotNull(sb, "wxPaidFlag", WxPaidFlag);
            AppendIfNotNull(sb, "wx_UnPaidKitMode", WxUnPaidKitMode);
            AppendIfNotNull(sb, "wx_WaiMaiRemark", WxWaiMaiRemark);
            AppendIfNotNull(sb, "wx_RoundOptionExt", WxRoundOptionExt);
            AppendIfNotNull(sb, "DeskNo", DeskNo);
            AppendIfNotNull(sb, "ClientSign", ClientSign);
            AppendIfNotNull(sb, "CommandMode", CommandMode);
            AppendIfNotNull(sb, "DevSerial", DevSerial);
            AppendIfNotNull(sb, "PayType", PayType);
            AppendIfNotNull(sb, "OrderPay", OrderPay);
            AppendIfNotNull(sb, "UniqueFlowNo", UniqueFlowNo);
            AppendIfNotNull(sb, "ClickedPay", ClickedPay);
            AppendIfNotNull(sb, "NickName", NickName);
            AppendIfNotNull(sb, "OrderCount", OrderCount);
            // The four dog-state properties go out under *ServerEnable element names. YyzlDogState
            // maps to bsServerEnable.
            AppendIfNotNull(sb, "bsServerEnable", YyzlDogState);
            AppendIfNotNull(sb, "DcServerEnable", WxdcDogState);
            AppendIfNotNull(sb, "FwServerEnable", FwzlDogState);
            AppendIfNotNull(sb, "PayServerEnable", QrpayDogState);
            AppendIfNotNull(sb, "QuickMode", QuickMode);
            // Written without escaping, so XmlTokenStr must already be well-formed XML or the
            // whole command becomes unparseable.
            AppendRawIfNotNull(sb, "XmlTokenStr", XmlTokenStr);
            AppendIfNotNull(sb, "roomNo", RoomNo);
            AppendIfNotNull(sb, "CardNo", CardNo);
            AppendIfNotNull(sb, "UseMemberPrice", UseMemberPrice);
            AppendIfNotNull(sb, "CheckOnly", CheckOnly);

            sb.Append("</ClientCommand>");

            return sb.ToString();
        }


        /// <summary>
        /// Normalises a date to yyyy-MM-dd when it parses under the current culture. Example:
        /// "2016/12/18 8:30" becomes "2016-12-18". Text that does not parse is passed on unchanged.
        /// Null gives an empty string, never null.
        /// </summary>
        private string FormatDate(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }

            try
            {
                DateTime d;
                // TryParse itself does not throw on bad text. Such text falls to the else branch,
                // not the catch.
                if (DateTime.TryParse(str, out d))
                {
                    return d.ToString("yyyy-MM-dd");
                }
                else 
                {
                    return str;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        private void AppendIfNotNull(StringBuilder sb, string nodeName, string nodeVal)
        {
            // Escapes <, >, &, quotes and apostrophes before writing. A null value passes through
            // as null, and the element is then skipped.
            AppendRawIfNotNull(sb, nodeName, SecurityElement.Escape(nodeVal));
        }

        /// <summary>
        /// 添加节点（节点值按XML原样写入）
        /// </summary>
        private void AppendRawIfNotNull(StringBuilder sb, string nodeName, string nodeVal)
        {
            // Null means "do not send"; this is how callers choose which fields appear.
            if (nodeVal == null)
            {
                return;
            }
            // A value of only spaces is sent as an empty element, not as the spaces themselves.
            if (nodeVal.Trim().Length == 0)   //空串为[<Name />]格式
            {
                sb.Append("<" + nodeName + " />");
            }
            else
            {
                sb.Append("<" + nodeName + ">" + nodeVal + "</" + nodeName + ">");
            }
        }
    }
}
