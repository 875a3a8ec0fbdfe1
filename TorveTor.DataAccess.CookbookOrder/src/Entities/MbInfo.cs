/*
 * Maps rows of the MbInfo table holding personal, contact and card fields for one MbNo, with
 * nullable dates and limits and several linked identifiers. The database generates Id, and
 * UploadFlag is the only property with an initial value. The class has no methods and checks none
 * of its fields.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("MbInfo")]
    public class MbInfo
    {
        /// <summary>
        /// 本地ID
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// 门店上传数据ID
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// Account is a required int; an object built without it is stored with 0.
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        ///  仓库编号
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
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
        /// <summary>
        /// MbBirthday and MbDateLimit are nullable, so an unknown date stays null instead of
        /// becoming DateTime.MinValue.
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
        public string CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public string ModifyMan { get; set; }
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// CanHoldAmt and HaveHoldAmt may each be null on their own; the class does not compare or
        /// limit one by the other.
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
        /// <summary>
        /// New objects start with "Y", so a row inserted from code gets "Y" unless the caller
        /// changes it; a row read from the table takes its stored value.
        /// </summary>
        public string UploadFlag { get; set; } = "Y";
    }
}
