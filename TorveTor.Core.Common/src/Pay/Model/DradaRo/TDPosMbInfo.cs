/*
 * Holds one member card record based on TDEntityBase. It carries the store, the member's identity
 * and contact details, the card number, state and limits, extra values in the region marked as not
 * being table columns, and the rank, balance, score and type names shown with the card.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TDPosMbInfo : TDEntityBase
    {
        public string WarehouseID { get; set; }

        public string MbNo { get; set; }

        public string MbName { get; set; }

        public string MbType { get; set; }

        public string IdCardNo { get; set; }

        public string MbSex { get; set; }

        public string MbAdd { get; set; }

        public string MbZip { get; set; }

        public string MbTel { get; set; }

        public string MbMobile { get; set; }

        public string MbMail { get; set; }

        /// <summary>
        /// The nullable dates and limits let a missing value stay null rather than defaulting to
        /// DateTime.MinValue or zero.
        /// </summary>
        public DateTime? MbBirthday { get; set; }

        public DateTime? MbDateLimit { get; set; }

        public int? MbNumLimit { get; set; }

        public string MbCardNo { get; set; }

        public string MbPassword { get; set; }

        public string CardState { get; set; }

        public string DeliveryCardFlag { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public string Remark { get; set; }

        public string WxCardSetId { get; set; }

        /// <summary>
        /// CanHoldAmt and HaveHoldAmt are nullable, so a null value is distinct from a zero amount.
        /// </summary>
        public decimal? CanHoldAmt { get; set; }

        public decimal? HaveHoldAmt { get; set; }

        /// <summary>
        /// 电子口令
        /// </summary>
        public string MbExt { get; set; }

        #region 新增列，不在表字段中
        /// <summary>
        /// 会员拼音名
        /// </summary>
        public string MbSpellName { get; set; }

        /// <summary>
        /// 称谓
        /// </summary>
        public string RespectName { get; set; }

        public string WxOpenId { get; set; }
        public string WxOpenIdSelf { get; set; }

        public string MbPromotText { get; set; }

        /// <summary>
        /// 微信卡券制作模式 0：自助制作，1：会员名称制作，2：会员卡号制作
        /// </summary>
        public int WxCardSetMode { get; set; }

        /// <summary>
        /// MbRankId is a nullable int in the extra-column region. RankId below is a separate
        /// non-nullable int, and each is set on its own.
        /// </summary>
        public int? MbRankId { get; set; }
        #endregion

        public string RankName { get; set; }

        /// <summary>
        /// 等级Key
        /// </summary>
        public int RankId { get; set; }

        /// <summary>
        /// 当前余额
        /// </summary>
        public decimal CardCurrAmt { get; set; }

        /// <summary>
        /// 当前积分
        /// </summary>
        public decimal CardCurrScore { get; set; }

        /// <summary>
        /// 会员类型名
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 会员卡售卡方式
        /// </summary>
        public string SellWay { get; set; }

    }
}
