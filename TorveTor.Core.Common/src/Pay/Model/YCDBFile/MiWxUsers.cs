using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// WeChat account binding. DType picks between the native token fields and the authorizer token
    /// fields.
    /// </summary>
    public class MiWxUsers
    {
        /// <summary>
        /// 用户级别，1-普通订阅号，2-普通服务号 3-认证订阅号，4-认证服务号
        /// </summary>
        public string UserLevel { get; set; }
        /// <summary>
        /// 0禁用，1启用
        /// </summary>
        public string UserState { get; set; }
        /// <summary>
        /// 最后更新Token的时间，每小时更新一次
        /// </summary>
        public DateTime? LastTokenTime { get; set; }
        /// <summary>
        /// 自增ID
        /// </summary>
        public decimal? Id { get; set; }
        /// <summary>
        /// 动态Token
        /// </summary>
        public string WxAccessToken { get; set; }
        /// <summary>
        /// 微博用户ID
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 欢迎加关注时说的话
        /// </summary>
        public string WelcomeMsg { get; set; }
        /// <summary>
        /// 微信token
        /// </summary>
        public string WxToken { get; set; }
        /// <summary>
        /// 微信原生的账号
        /// </summary>
        public string WxAccount { get; set; }
        /// <summary>
        /// 微信公众平台的AppId
        /// </summary>
        public string WxAppId { get; set; }
        /// <summary>
        /// 微信公众平台的AppSecret
        /// </summary>
        public string WxAppSecret { get; set; }

        /// <summary>
        /// 授权token
        /// </summary>
        public string AuthorizerAccessToken { get; set; }
        /// <summary>
        /// 授权token更新时间
        /// </summary>
        public DateTime? LastAuthorizerAccessTokenTime { get; set; }
        /// <summary>
        /// 授权更新凭据
        /// </summary>
        public string AuthorizerRefreshToken { get; set; }
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime? LastUpdateTime { get; set; }
        /// <summary>
        /// 0原生,1开放平台

        /// </summary>
        public int DType { get; set; }
    }
}
