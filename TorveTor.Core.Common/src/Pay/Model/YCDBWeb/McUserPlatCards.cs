/*
 * Platform-level form of a user's member card. It has the same card identity, grade, code,
 * balance, score and status fields as McUserCards, but no account, WarehouseId, external token or
 * display images, so nothing here ties it to a store.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    public class McUserPlatCards
    {
        public int TId { get; set; }

        public string OpenId { get; set; }

        public string CardGradeId { get; set; }

        public string CardGradeName { get; set; }

        public string BrandName { get; set; }

        public string CardName { get; set; }

        public string UserName { get; set; }

        public string CardId { get; set; }

        public string Code { get; set; }

        public string MbNo { get; set; }

        /// <summary>
        /// 会员卡当前余额
        /// </summary>
        public decimal CardCurrAmt { get; set; }

        public decimal CardCurrScore { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// 创建时间  此时间是添加会员卡到微信的时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
