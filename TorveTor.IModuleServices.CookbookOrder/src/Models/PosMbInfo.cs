/*
 * Holds one member record as plain auto-properties: identity, contact, card, password, WeChat and
 * balance fields, with no validation or computation. Account and TAccount are separate
 * non-nullable ints and WarehouseID is a string, so none of them is derived from another.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PosMbInfo
    {
        public int Id { get; set; }
        public int TId { get; set; }
        /// <summary>
        /// TId is required but TId_local is nullable, so a record may have no local id.
        /// </summary>
        public int? TId_local { get; set; }
        public int Account { get; set; }
        public int TAccount { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string MbNo { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string MbName { get; set; }
        /// <summary>
        /// Mbtype and TypeName are independent strings, and nothing here keeps them in step.
        /// </summary>
        public string Mbtype { get; set; }
        public string IdCardno { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string MbSex { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string MbAdd { get; set; }
        public string MbZip { get; set; }
        public string MbTel { get; set; }
        public string MbMobile { get; set; }
        public string TypeName { get; set; }
        public string MbMail { get; set; }
        /// <summary>
        /// MbBirthday, MbDateLimit and MbNumLimit are nullable, so null stays distinct from
        /// DateTime.MinValue or 0.
        /// </summary>
        public DateTime? MbBirthday { get; set; }
        public DateTime? MbDateLimit { get; set; }
        public int? MbNumLimit { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string MbCardNo { get; set; }
        public string MbPassword { get; set; }
        public string CardState { get; set; }
        public string DeliveryCardFlag { get; set; }
        /// <summary>
        /// DeliveryDate is nullable and is set separately from the DeliveryCardFlag string above
        /// it.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public string Remark { get; set; }
        public string CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public string ModifyMan { get; set; }
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// CanHoldAmt and HaveHoldAmt are nullable decimals, so arithmetic on them needs a null
        /// check or a fallback value.
        /// </summary>
        public decimal? CanHoldAmt { get; set; }
        public decimal? HaveHoldAmt { get; set; }
        public string MbExt { get; set; }
        public string MbSpellName { get; set; }
        public string RespectName { get; set; }
        /// <summary>
        /// 微信OpenId
        /// </summary>
        public string WxOpenId { get; set; }
        /// <summary>
        /// 微信卡券标识
        /// </summary>
        public string WxCardSetId { get; set; }
        /// <summary>
        /// 特别消息
        /// </summary>
        public string MbPromotText { get; set; }
        /// <summary>
        /// 自己的微信OpenId
        /// </summary>
        public string WxOpenIdSelf { get; set; }
        /// <summary>
        /// 微信领取标识
        /// </summary>
        public int? WxCardSetMode { get; set; }
        /// <summary>
        /// 会员系统会员等级
        /// </summary>
        public int? MbRankId { get; set; }
        /// <summary>
        /// CardCurrAmt, CardCurrScore and Discount are non-nullable, so an unset value reads as 0
        /// rather than null.
        /// </summary>
        public decimal CardCurrAmt { get; set; }
        public decimal CardCurrScore { get; set; }
        public string UploadFlag { get; set; }
        public string SellWay { get; set; }
        public decimal Discount { get; set; }
    }
}
