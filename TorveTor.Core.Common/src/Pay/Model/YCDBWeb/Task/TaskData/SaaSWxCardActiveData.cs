using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb.Task.TaskData
{
    /// <summary>
    /// Task payload for card activation. SyncScoreSuccess and RetryTime let a retried task skip the
    /// step already finished and decide when to run again.
    /// </summary>
    public class SaaSWxCardActiveData
    {
        /// <summary>
        /// 业务线上账套
        /// </summary>
        public int TAccount { get; set; }

        /// <summary>
        /// 应用账套
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// OpenId(活休线用于保存前缀为"yccy_*"等用于区分V1,V2,V3会员体系后的微信OpenId)或应用自己的OpenId
        /// </summary>
        public string YcOrSelfOpenId { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string MbNo { get; set; }

        /// <summary>
        /// 本业务数据库是否存储完成
        /// </summary>
        public bool SyncScoreSuccess { get; set; }

        /// <summary>
        /// 业务重试时间
        /// </summary>
        public DateTime? RetryTime { get; set; }
    }
}
