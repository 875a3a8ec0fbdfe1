using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// 会员卡信息表(tdPosMbCard)
    /// </summary>
    public class TDPosMbCard : TDEntityBase
    {
        /// <summary>
        /// 开卡地点
        /// </summary>
        public String WarehouseID { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public String MbNo { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public String CardID { get; set; }

        /// <summary>
        /// 会员扩展码
        /// </summary>
        public String MbExt { get; set; }

        /// <summary>
        /// 会员卡类型
        /// </summary>
        public String CardTypeID { get; set; }

        /// <summary>
        /// 磁道号
        /// </summary>
        public String MarkNo { get; set; }

        /// <summary>
        /// 物理号
        /// </summary>
        public String PhysiNo { get; set; }

        /// <summary>
        /// 卡密码
        /// </summary>
        public String CardPwd { get; set; }

        /// <summary>
        /// 重复密码
        /// </summary>
        public String CardRePwd { get; set; }

        /// <summary>
        /// 卡流水号
        /// </summary>
        public String CardIDFlow { get; set; }

        /// <summary>
        /// 发卡日期
        /// </summary>
        public DateTime? CardDeliveryDate { get; set; }

        /// <summary>
        /// 有效起期
        /// </summary>
        public DateTime? CardStartDate { get; set; }

        /// <summary>
        /// 有效止期
        /// </summary>
        public DateTime? CardEndDate { get; set; }

        /// <summary>
        /// 可用次数
        /// </summary>
        public int? CardUseTime { get; set; }

        /// <summary>
        /// 已用次数
        /// </summary>
        public int? CardUseedTime { get; set; }

        /// <summary>
        /// 卡状态
        /// </summary>
        public String CardStatus { get; set; }

        /// <summary>
        /// 账户总额
        /// </summary>
        public decimal? CardTAmt { get; set; }

        /// <summary>
        /// 累加金额
        /// </summary>
        public decimal? CardAddAmt { get; set; }

        /// <summary>
        /// 累减金额
        /// </summary>
        public decimal? CardSubAmt { get; set; }

        /// <summary>
        /// 账户余额
        /// </summary>
        public decimal CardCurrAmt { get; set; }

        /// <summary>
        /// 累计积分
        /// </summary>
        public decimal? CardTScore { get; set; }

        /// <summary>
        /// 累减积分
        /// </summary>
        public decimal? CardSubScore { get; set; }

        /// <summary>
        /// 当前积分
        /// </summary>
        public decimal CardCurrScore { get; set; }

        /// <summary>
        /// 销售方式
        /// </summary>
        public string SellWay { get; set; }

        /// <summary>
        /// 折扣率
        /// </summary>
        public decimal? Discount { get; set; }

        /// <summary>
        /// 积分标志
        /// </summary>
        public String ScoreFlag { get; set; }

        /// <summary>
        /// 转账标志
        /// </summary>
        public String AmtFlag { get; set; }

        /// <summary>
        /// 写卡标志
        /// </summary>
        public String WriteCardFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// Flag with no label in this class; its codes are set by the caller.
        /// </summary>
        public String CardUpFlag { get; set; }

        /// <summary>
        /// Links this card to another card ID when there is one. It is named like
        /// TDPosMbCardFlow.OrgCardId.
        /// </summary>
        public String OrgCardId { get; set; }
        /// <summary>
        /// Not nullable, so a card with no growth value reads 0.
        /// </summary>
        public int CardGrowUp { get; set; }
    }
}
