/*
 * Holds one member record as settable properties with no validation. The properties cover identity
 * and contact fields, card number and state, limits, held amounts and several wx-prefixed ids.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosMbInfo
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? TId_local { get; set; }//非开单机不填值
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseID { get; set; }

        public String mbNo { get; set; }

        public String mbName { get; set; }

        public String mbtype { get; set; }

        public String idCardno { get; set; }

        public String mbSex { get; set; }

        public String mbAdd { get; set; }

        public String mbZip { get; set; }

        public String mbTel { get; set; }

        public String mbMobile { get; set; }

        public String mbMail { get; set; }

        /// <summary>
        /// mbBirthday and mbDateLimit are nullable, so a member without either date keeps null
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime? mbBirthday { get; set; }

        public DateTime? mbDateLimit { get; set; }

        public Int32? mbNumLimit { get; set; }

        public String mbCardNo { get; set; }

        public String mbPassword { get; set; }

        public String cardState { get; set; }

        public String DeliveryCardFlag { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public String Remark { get; set; }

        public String CreateMan { get; set; }

        public DateTime? CreateDate { get; set; }

        public String ModifyMan { get; set; }

        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// CanHoldAmt and HaveHoldAmt are separate nullable decimals, and no code here keeps
        /// HaveHoldAmt within CanHoldAmt.
        /// </summary>
        public Decimal? CanHoldAmt { get; set; }

        public Decimal? HaveHoldAmt { get; set; }

        public String MbExt { get; set; }

        public String mbSpellName { get; set; }

        public String RespectName { get; set; }

        public String wxOpenId { get; set; }

        public String wxCardSetId { get; set; }

        public String mbPromotText { get; set; }

        public String wxOpenIdSelf { get; set; }

        /// <summary>
        /// wxCardSetMode and mbRankId are nullable integers rather than strings like the other wx
        /// and mb fields, so an absent value is null, not an empty string.
        /// </summary>
        public Int32? wxCardSetMode { get; set; }

        public Int32? mbRankId { get; set; }
    }
}
