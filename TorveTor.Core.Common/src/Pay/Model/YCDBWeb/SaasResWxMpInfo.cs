namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 帐套微信参数(替代Config.PlugContrl.IsFreeDogRight)
    /// </summary>
    public class SaasResWxMpInfo
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 微信AppId
        /// </summary>
        public string WxAppId { get; set; }

        /// <summary>
        /// 微信AppSecret
        /// </summary>
        public string WxAppSecret { get; set; }
    }
}
