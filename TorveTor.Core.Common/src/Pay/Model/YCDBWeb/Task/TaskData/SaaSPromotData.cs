namespace TorveTor.Core.Common.Pay.Model.YCDBWeb.Task.TaskData
{
    /// <summary>
    /// Task payload for the promotion task: a card holder's OpenId and card, plus the inviting
    /// user's OpenId in PushOpenId.
    /// </summary>
    public class SaaSPromotData
    {
        public int TAccount { get; set; }

        /// <summary>
        /// 应用账套
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// CardId 微信会员卡号
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 微信会员卡持有者的OpenId
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 邀请人的OpenId
        /// </summary>
        public string PushOpenId { get; set; }
    }
}
