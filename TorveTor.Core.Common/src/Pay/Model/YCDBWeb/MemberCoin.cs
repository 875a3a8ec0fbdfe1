using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 会员资金明细实体类
    /// </summary>
    public class MemberCoin
    {
        /// <summary>
        /// Member card balance record.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 会员卡余额 当前持有金额
        /// </summary> 

        public decimal Total_fee { get; set; }

        /// <summary>
        /// 会员卡卡号
        /// </summary>

        public long CardNo { get; set; }

        /// <summary>
        /// 系统账号机构辆
        /// </summary>

        public int SysAccount { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
