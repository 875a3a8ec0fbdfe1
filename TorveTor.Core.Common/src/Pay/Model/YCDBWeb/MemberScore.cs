using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 会员积分记录
    /// </summary>
    public class MemberScore
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public Int64 CardNo { get; set; }

        /// <summary>
        /// 系统帐套
        /// </summary>
        public Int32 SysAccount { get; set; }

        /// <summary>
        /// 积分
        /// </summary>
        public double ScoreValue { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
