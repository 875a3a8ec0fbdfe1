namespace CalraRel.Core.Common.Pay.Model
{
    /// <summary>
    /// 模拟枚举，用于与支付中心交互
    /// </summary>
    public enum PayType
    {
        AliPay = 0,

        WeChat = 1,

        // Other names callers use for the same two values.
        Alipay = AliPay,

        WxPay = WeChat,

        WeChatPay = WeChat,

        Weixin = WeChat,
    }
}
