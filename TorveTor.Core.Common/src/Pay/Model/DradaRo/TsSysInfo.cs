namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// System level settings for WeChat, card, SMS and billing. Types are mixed: some Y/N flags are
    /// strings, while EnableWxCard is a bool.
    /// </summary>
    public class TsSysInfo
    {
        /// <summary>
        /// 微信公众平台授权绑定后的 AppId，是用于二维码点菜
        /// </summary>
        public string WxMpAppId { get; set; }


        /// <summary>
        /// 微信公众平台授权绑定后的 AppSecret
        /// </summary>
        public string WxMpAppSecret { get; set; }


        /// <summary>
        /// 创建会员卡的模式 0：自助制作，1：名称制作，2：卡号制作（支持 0|1|2）
        /// </summary>
        public string WxCardBuildMode { get; set; }


        /// <summary>
        /// 微信点菜订单图片Url
        /// </summary>
        public string WxMpPushOrderMenuPicUrl { get; set; }


        /// <summary>
        /// 购物车获取菜单时的推送文字
        /// </summary>
        public string MenuPushText { get; set; }


        /// <summary>
        /// 购物车获取菜单时的推送图片
        /// </summary>
        public string MenuPushPic { get; set; }


        /// <summary>
        /// 开卡时的最小充值金额
        /// </summary>
        public string IcCardMinAddAmt { get; set; }


        /// <summary>
        /// 门店会员卡，激活会员卡收取的会员费用
        /// </summary>
        public decimal CardActiveCost { get; set; }


        /// <summary>
        /// 微信会员门店组织机构Id，每家门店对应一个组织机构Id
        /// 当门店绑定微信会员卡的时候，该组织机构Id被创建。
        /// </summary>
        public string WxOrgId { get; set; }


        /// <summary>
        /// 是否启用微信会员卡 Y：启用，N：不启用
        /// </summary>
        public bool EnableWxCard { get; set; }


        /// <summary>
        /// 微信小程序：赚钱小程序 AppId
        /// </summary>
        public string WxPtSmAppId { get; set; }


        /// <summary>
        /// 微信小程序：赚钱小程序 AppSecret
        /// </summary>
        public string WxPtSmAppSecret { get; set; }


        /// <summary>
        /// 微卡背景图片路径
        /// </summary>
        public string WxCardBgUrl { get; set; }


        /// <summary>
        /// 微卡Logo图片路径
        /// </summary>
        public string WxCardLogoUrl { get; set; }


        /// <summary>
        /// 卡券上的商标名称
        /// </summary>
        public string BrandName { get; set; }


        /// <summary>
        /// 门店微卡默认分类Id
        /// </summary>
        public string WxMbDefaultCatId { get; set; }


        /// <summary>
        /// 卡券上的会员卡显示名称
        /// </summary>
        public string WxMbCardName { get; set; }


        /// <summary>
        /// 微卡 领取门店电话
        /// </summary>
        public string WxMbCardStoreTel { get; set; }


        /// <summary>
        /// 微卡默认颜色配置
        /// </summary>
        public string WxMbCardColorStyle { get; set; }


        /// <summary>
        /// 微卡 使用提醒
        /// </summary>
        public string WxMbCardUseNotice { get; set; }


        /// <summary>
        /// 微卡启用情况 N：不启用，Y：启用
        /// </summary>
        public string WxMbEnabled { get; set; }


        /// <summary>
        /// 微卡Description
        /// </summary>
        public string WxMbCardDescription { get; set; }


        /// <summary>
        /// 微卡Prerogative
        /// </summary>
        public string WxMbCardPrerogative { get; set; }


        /// <summary>
        /// 微卡创建顺序 Asc其实是column ,Desc是逆序 如果不为这两个值，以插入时间排序，默认是手动排序模式
        /// </summary>
        public string WxMbCardRecCreated { get; set; }


        /// <summary>
        /// 公司名称,在点击餐厅订单收款码 时，提供的网址底部要展示的名称
        /// </summary>
        public string CompanyName { get; set; }


        /// <summary>
        /// 点单宝账单支付服务费,例如 0.06 表示 6%
        /// </summary>
        public decimal OrdBillPayRate { get; set; }


        /// <summary>
        /// 强制跳转关注（微点餐页面需要关注公众号后才可点击） Y：微点餐及外卖点餐页面需要跳转相关公众号关注，N不需要
        /// </summary>
        public string ForceFollow { get; set; }


        /// <summary>
        /// 微卡充值加赠模式 Y  储值卡集团内门信用机构
        /// </summary>
        public string IcCardCanInputAmtWx { get; set; }


        /// <summary>
        /// 技术支持
        /// </summary>
        public string TecSupport { get; set; }


        /// <summary>
        /// 技术支持官网
        /// </summary>
        public string TecSupportURL { get; set; }


        /// <summary>
        /// webSms短信平台账户
        /// </summary>
        public string WebSmsUser { get; set; }


        /// <summary>
        /// Web短信平台账户密码
        /// </summary>
        public string WebSmsUserPass { get; set; }


        /// <summary>
        /// 使用老会员卡模式 Y是，N不是
        /// </summary>
        public string IcCardUsing { get; set; }


        /// <summary>
        /// 自营外送配送端提供方。FengNiao或YiDianDt
        /// </summary>
        public string ZyWm_DlvPlatform { get; set; }
    }
}
