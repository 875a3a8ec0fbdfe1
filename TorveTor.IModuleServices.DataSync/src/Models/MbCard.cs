using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Member card with its balances and points. None of the totals are kept in step by this class.
    /// For example, recharged 500 and spent 120 would imply a balance of 380, but CardCurrAmt is
    /// only what the sender wrote. CardAmt_b and CardAmt_g split the balance into principal and
    /// bonus money, and the _blst and _glst fields hold how much of each has been spent. CardPwd
    /// and CardRePwd carry the card password as strings in the synced data. Every amount is
    /// nullable, so arithmetic on them has to handle null. CardStatus, ScoreFlag and the other
    /// flags are string codes, not bools. OrgCardId links this card to the card it replaced.
    /// </summary>
    public class MbCard
    {
        /// <summary>
        /// iD
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 流水
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 系统机构编号
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string mbno { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string CardID { get; set; }
        /// <summary>
        /// 会员信息扩展数据
        /// </summary>
        public string MbExt { get; set; }
        /// <summary>
        /// 会员类型（VIP｜MEMBER｜投资商）
        /// </summary>
        public string CardTypeID { get; set; }
        /// <summary>
        /// 磁条编号
        /// </summary>
        public string MarkNo { get; set; }
        /// <summary>
        /// 物理卡号
        /// </summary>
        public string PhysiNo { get; set; }
        /// <summary>
        /// 卡密码
        /// </summary>
        public string CardPwd { get; set; }
        /// <summary>
        /// 确认卡密码
        /// </summary>
        public string CardRePwd { get; set; }
        /// <summary>
        /// 写卡的卡流水号
        /// </summary>
        public string CardIDFlow { get; set; }
        /// <summary>
        /// 发卡日期
        /// </summary>
        public DateTime? CardDeliveryDate { get; set; }
        /// <summary>
        /// 开卡日期
        /// </summary>
        public DateTime? CardStartDate { get; set; }
        /// <summary>
        /// 失效日期
        /// </summary>
        public DateTime? CardEndDate { get; set; }
        /// <summary>
        /// 使用天数
        /// </summary>
        public int? CardUseTime { get; set; }
        /// <summary>
        /// 已使用天数
        /// </summary>
        public int? CardUseedTime { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string CardStatus { get; set; }
        /// <summary>
        /// 卡锁额
        /// </summary>
        public decimal? CardTAmt { get; set; }
        /// <summary>
        /// 充值总额
        /// </summary>
        public decimal? CardAddAmt { get; set; }
        /// <summary>
        /// 消费总额
        /// </summary>
        public decimal? CardSubAmt { get; set; }
        /// <summary>
        /// 当前余额
        /// </summary>
        public decimal? CardCurrAmt { get; set; }
        /// <summary>
        /// 累积积分
        /// </summary>
        public decimal? CardTScore { get; set; }
        /// <summary>
        /// 消费总积分
        /// </summary>
        public decimal? CardSubScore { get; set; }
        /// <summary>
        /// 当前积分
        /// </summary>
        public decimal? CardCurrScore { get; set; }
        /// <summary>
        /// 会员折扣方式
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 会员折扣率
        /// </summary>
        public decimal? Discount { get; set; }
        /// <summary>
        /// 是否积分
        /// </summary>
        public string ScoreFlag { get; set; }
        /// <summary>
        /// 是否领取餐券
        /// </summary>
        public string AmtFlag { get; set; }
        /// <summary>
        /// 是否需要写卡
        /// </summary>
        public string WriteCardFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 是否增加卡流水
        /// </summary>
        public string CardUpFlag { get; set; }
        /// <summary>
        /// 原卡号
        /// </summary>
        public string OrgCardId { get; set; }
        /// <summary>
        /// 赠送增加金额
        /// </summary>
        public decimal? CardAmt_up { get; set; }
        /// <summary>
        /// 本金
        /// </summary>
        public decimal? CardAmt_b { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal? CardAmt_g { get; set; }
        /// <summary>
        /// 本金已消费金额
        /// </summary>
        public decimal? CardAmt_blst { get; set; }
        /// <summary>
        /// 增送金额已消费金额
        /// </summary>
        public decimal? CardAmt_glst { get; set; }
        /// <summary>
        /// 最后消费时间
        /// </summary>
        public DateTime? lstSaleDate { get; set; }
        /// <summary>
        /// 最后充值时间
        /// </summary>
        public DateTime? lstAddDate { get; set; }
        /// <summary>
        /// 是否自动增送
        /// </summary>
        public int? CardGrowUp { get; set; }
        /// <summary>
        /// 累计充值次数
        /// </summary>
        public int? CardAddTime { get; set; }
        /// <summary>
        /// 累计消费次数
        /// </summary>
        public int? CardSaleTime { get; set; }

    }
}
