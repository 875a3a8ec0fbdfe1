/*
 * Puts member record fields, the member type fields TypeName, MbCardProp, SellWay, Discount,
 * AmtFlag, RtnType and CardCostAmt, and two card balances into one flat object. These fields share
 * their names with MbType and MbCard, whose remarks list the codes. It has only properties, so it
 * neither loads nor checks anything.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 会员资料及类型
    /// </summary>
    public class MbTypeInfo
    {
        public int Id { get; set; }

        public int TId { get; set; }

        /// <summary>
        /// TId_local is nullable while Id and TId are plain ints that default to 0, so a missing
        /// local key shows as null.
        /// </summary>
        public int? TId_local { get; set; }

        public int Account { get; set; }

        public string WarehouseID { get; set; }

        public string MbNo { get; set; }

        public string MbName { get; set; }

        public string Mbtype { get; set; }

        public string IdCardno { get; set; }

        public string MbSex { get; set; }

        public string MbAdd { get; set; }

        public string MbZip { get; set; }

        public string MbTel { get; set; }

        public string MbMobile { get; set; }

        public string MbMail { get; set; }

        public DateTime? MbBirthday { get; set; }

        public DateTime? MbDateLimit { get; set; }

        public int? MbNumLimit { get; set; }

        public string MbCardNo { get; set; }

        public string MbPassword { get; set; }

        public string CardState { get; set; }

        public string DeliveryCardFlag { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public string Remark { get; set; }

        public string CreateMan { get; set; }

        public DateTime? CreateDate { get; set; }

        public string ModifyMan { get; set; }

        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// CanHoldAmt and HaveHoldAmt are nullable decimals, so callers must handle null before
        /// comparing them.
        /// </summary>
        public decimal? CanHoldAmt { get; set; }

        public decimal? HaveHoldAmt { get; set; }

        public string MbExt { get; set; }

        public string MbSpellName { get; set; }

        public string RespectName { get; set; }

        public string WxOpenId { get; set; }

        public string WxCardSetId { get; set; }

        public string MbPromotText { get; set; }

        public string WxOpenIdSelf { get; set; }

        public int? WxCardSetMode { get; set; }

        public int? MbRankId { get; set; }

        public string UploadFlag { get; set; }

        /// <summary>
        /// From here the properties use the names of MbType's fields rather than the member
        /// record's fields.
        /// </summary>
        public string TypeName { get; set; }

        public string MbCardProp { get; set; }

        public decimal? CardCostAmt { get; set; }

        public string SellWay { get; set; }

        public decimal? Discount { get; set; }

        public string AmtFlag { get; set; }

        public string RtnType { get; set; }

        /// <summary>
        /// CardCurrAmt and CardCurrScore share names with MbCard's balance fields. They are
        /// nullable, so callers must handle missing balances.
        /// </summary>
        public decimal? CardCurrAmt { get; set; }

        public decimal? CardCurrScore { get; set; }
    }
}
