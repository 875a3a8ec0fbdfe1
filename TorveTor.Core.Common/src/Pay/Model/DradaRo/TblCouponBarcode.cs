using System;
using System.Xml.Serialization;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// Mirrors the audit fields of TDEntityBase instead of inheriting them, so a change to that
    /// base class must be repeated here by hand. Every property is written as an XML attribute, not
    /// as a child element.
    /// </summary>
    public class TblCouponBarcode
    {
        /// <summary>
        /// XmlSerializer writes a value type even when it is unset. The int fields here therefore
        /// always appear, with 0 when unset.
        /// </summary>
        [XmlAttribute("TId")]
        public int TId { get; set; }

        /// <summary>
        /// DateTime is not nullable here. A date that was never set is written as DateTime.MinValue
        /// instead of being left out.
        /// </summary>
        [XmlAttribute("TCreateTime")]
        public DateTime TCreateTime{ get; set; }

        [XmlAttribute("TAccount")]
        public int TAccount { get; set; }

        [XmlAttribute("CreateMan")]
        public string CreateMan { get; set; }

        [XmlAttribute("CreateDate")]
        public DateTime CreateDate { get; set; }

        [XmlAttribute("ModifyMan")]
        public string ModifyMan { get; set; }

        [XmlAttribute("ModifyDate")]
        public DateTime ModifyDate { get; set; }

        /// <summary> 门店编码 </summary>
        [XmlAttribute("WarehouseId")]
        public string WarehouseId { get; set; }

        /// <summary> 优惠券条码 </summary>
        [XmlAttribute("CpBarcode")]
        public string CpBarcode { get; set; }

        /// <summary> 优惠券促销编号 </summary>
        [XmlAttribute("PromNo")]
        public int PromNo { get; set; }

        /// <summary> 优惠券编号 </summary>
        [XmlAttribute("CpNo")]
        public int CpNo { get; set; }

        /// <summary> 优惠券领取日期 </summary>
        [XmlAttribute("RcvDate")]
        public DateTime RcvDate { get; set; }

        /// <summary> 优惠券起用日期 </summary>
        [XmlAttribute("StartDate")]
        public DateTime StartDate { get; set; }

        /// <summary> 优惠券过期日期 </summary>
        [XmlAttribute("EndDate")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Plain int with no status labels defined in this class. The meaning of each code is
        /// decided wherever the record is read.
        /// </summary>
        [XmlAttribute("UsedState")]
        public int UsedState { get; set; }

        /// <summary> 优惠券领取微信openId </summary>
        [XmlAttribute("WxOpenId")]
        public string WxOpenId { get; set; }

        /// <summary> 使用日期 </summary>
        [XmlAttribute("UseDate")]
        public DateTime UseDate { get; set; }

        /// <summary> 优惠券使用的门店编码 </summary>
        [XmlAttribute("CheckWareId")]
        public string CheckWareId { get; set; }

        /// <summary> 使用流水号 </summary>
        [XmlAttribute("TranFlowNo")]
        public string TranFlowNo { get; set; }

        /// <summary> 使用设备 </summary>
        [XmlAttribute("CheckDev")]
        public int CheckDev { get; set; }

        /// <summary> 客户编号 </summary>
        [XmlAttribute("MbNo")]
        public string MbNo { get; set; }

        /// <summary> 优惠券名称 </summary>
        [XmlAttribute("CpName")]
        public string CpName { get; set; }

        /// <summary> 优惠券说明 </summary>
        [XmlAttribute("CpRemark")]
        public string CpRemark { get; set; }

        /// <summary> 优惠券分类。N：正常，C：兑换，G：赠送 </summary>
        [XmlAttribute("CpType")]
        public string CpType { get; set; }

        /// <summary> 优惠券面值 </summary>
        [XmlAttribute("CpAmt")]
        public decimal CpAmt { get; set; }

        /// <summary> 抵用上限（大于0表示抵用上限） </summary>
        [XmlAttribute("CpLmtAmt")]
        public decimal CpLmtAmt { get; set; }

        /// <summary> 限制种类编码 </summary>
        [XmlAttribute("CpLmtCat")]
        public string CpLmtCat { get; set; }

        /// <summary> 限制周（1,2,3,4,5,6,7） </summary>
        [XmlAttribute("CpLmtWeekStr")]
        public string CpLmtWeekStr { get; set; }

        /// <summary> 限制使用时段(hh:mm) </summary>
        [XmlAttribute("CpLmtStartTime")]
        public string CpLmtStartTime { get; set; }

        /// <summary>
        /// Closes the usage window that CpLmtStartTime opens. It uses the same hh:mm text form, so
        /// the pair is compared as strings unless a caller parses it.
        /// </summary>
        [XmlAttribute("CpLmtEndTime")]
        public string CpLmtEndTime { get; set; }

        /// <summary> 优惠券短描述 </summary>
        [XmlAttribute("CpShortHint")]
        public string CpShortHint { get; set; }

        /// <summary> 优惠券长描述 </summary>
        [XmlAttribute("CpLongHint")]
        public string CpLongHint { get; set; }

        /// <summary> 使用限制门店,空表示可用门店 </summary>
        [XmlAttribute("CpLmtWareId")]
        public string CpLmtWareId { get; set; }

        /// <summary> 与其他优惠券同使用标记（0：不可以同用，1：可以同用） </summary>
        [XmlAttribute("CpMixFlag")]
        public int CpMixFlag { get; set; }

        /// <summary> 商品名称 </summary>
        [XmlAttribute("FoodName")]
        public string FoodName { get; set; }

        /// <summary> 商品编码 </summary>
        [XmlAttribute("FoodNo")]
        public string FoodNo { get; set; }

        /// <summary> 商品数量 </summary>
        [XmlAttribute("CpFoodQty")]
        public int CpFoodQty { get; set; }

        /// <summary> 优惠券是否有效 </summary>
        [XmlAttribute("IsExpired")]
        public bool IsExpired { get; set; }

        /// <summary> 优惠券使用时微信openId </summary>
        [XmlAttribute("WxOpenId_Up")]
        public string WxOpenId_Up { get; set; }

        /// <summary> 限制周(描述) </summary>
        [XmlAttribute("CpLmtWeekStrDesc")]
        public string CpLmtWeekStrDesc { get; set; }

        /// <summary> 限制门店(描述) </summary>
        [XmlAttribute("CpLmtWareIdDesc")]
        public string CpLmtWareIdDesc { get; set; }

        /// <summary> 时段限制(描述) </summary>
        [XmlAttribute("CpLmtTimeDesc")]
        public string CpLmtTimeDesc { get; set; }

        /// <summary> 有效日期(描述) </summary>
        [XmlAttribute("StartEndDateDesc")]
        public string StartEndDateDesc { get; set; }
    }
}
