/*
 * Record of one member card a user holds at a specific store, identified by account, WarehouseId
 * and OpenId. It carries card identity, grade, codes, current balance and score, status,
 * timestamps, an external token and display images.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    public class McUserCards
    {
        public int TId { get; set; }

        public int TAccount { get; set; }

        /// <summary>
        /// 库id
        /// </summary>
        public string WarehouseId { get; set; }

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

        /// <summary>
        /// Balance and score are stored values; nothing here recalculates them from transactions.
        /// </summary>
        public decimal CardCurrScore { get; set; }
        public int Status { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        public string ExtToken { get; set; }

        //卡片相关的显示信息
        public string BackgroundPicUrl { get; set; }

        public string LogoPicUrl { get; set; }
    }
}
