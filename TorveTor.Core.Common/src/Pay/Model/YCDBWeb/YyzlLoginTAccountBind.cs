using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// Ties a technician login (TAccount plus WarehouseId) to a WeChat OpenId and session token.
    /// UserPwd is stored as given, and this class applies no hashing.
    /// </summary>
    public class YyzlLoginTAccountBind
    {
         /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 系统技师号
        /// </summary>
        public Int32 TAccount { get; set; }

        /// <summary>
        /// 系统公司编号
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 技师的微信OpenId
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 技师账号
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 技师登陆密码
        /// </summary>
        public string UserPwd { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// token令牌
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }
    }
}
