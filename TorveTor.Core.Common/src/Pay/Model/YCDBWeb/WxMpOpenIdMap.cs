namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 微信、支付宝的OpenId对应值
    /// </summary>
    /// <remarks>
    /// 由于不同的服务号OpenId不能直接使用，需要定义一个OpenId转译字典表
    /// 
    /// （点菜屋的微信服务号的OpenId为基准）
    /// </remarks>
    public class WxMpOpenIdMap
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 服务号OpenIdID（OpenId字段有点无法理解，但是微信上就是这样写的）
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 点菜屋OpenId
        /// </summary>
        public string YcOpenId { get; set; }
    }
}
