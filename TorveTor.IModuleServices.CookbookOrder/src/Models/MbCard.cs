using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 会员卡资料
    /// </summary>
    public class MbCard
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 总部ID
        /// </summary>
        public int? TId_local { get; set; }

        /// <summary>
        /// 结账标志
        /// </summary>
        public int Account { get; set; }

        /// <summary>
        /// 库房ID号
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string mbno { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string CardID { get; set; }

        /// <summary>
        /// 备用
        /// </summary>
        public string MbExt { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        public string CardTypeID { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string MarkNo { get; set; }

        /// <summary>
        /// Has no doc comment. MbCardFlow documents its own PhysiNo as the card number.
        /// </summary>
        public string PhysiNo { get; set; }

        /// <summary>
        /// 会员卡密码
        /// </summary>
        public string CardPwd { get; set; }

        /// <summary>
        /// Has no doc comment and sits beside CardPwd.
        /// </summary>
        public string CardRePwd { get; set; }

        /// <summary>
        /// 备用
        /// </summary>
        public string CardIDFlow { get; set; }

        /// <summary>
        /// Nullable. Null means the date was never recorded.
        /// </summary>
        public DateTime? CardDeliveryDate { get; set; }

        /// <summary>
        /// Nullable start of the validity period.
        /// </summary>
        public DateTime? CardStartDate { get; set; }

        /// <summary>
        /// Nullable end of the validity period. Null leaves the period without a stored end.
        /// </summary>
        public DateTime? CardEndDate { get; set; }

        /// <summary>
        /// Nullable count, next to CardUseedTime.
        /// </summary>
        public int? CardUseTime { get; set; }

        /// <summary>
        /// Nullable count, next to CardUseTime.
        /// </summary>
        public int? CardUseedTime { get; set; }

        /// <summary>
        /// 会员卡状态
        /// </summary>
        public string CardStatus { get; set; }

        /// <summary>
        /// 累计储值金额
        /// </summary>
        public decimal? CardTAmt { get; set; }

        /// <summary>
        /// 累计优惠金额
        /// </summary>
        public decimal? CardAddAmt { get; set; }

        /// <summary>
        /// 累计消费金额
        /// </summary>
        public decimal? CardSubAmt { get; set; }

        /// <summary>
        /// 卡余额
        /// </summary>
        public decimal? CardCurrAmt { get; set; }

        /// <summary>
        /// 累计积分
        /// </summary>
        public decimal? CardTScore { get; set; }

        /// <summary>
        /// 消费积分
        /// </summary>
        public decimal? CardSubScore { get; set; }

        /// <summary>
        /// 卡积分余额
        /// </summary>
        public decimal? CardCurrScore { get; set; }

        /// <summary>
        /// 优惠方式
        /// </summary>
        /// <remarks>
        /// D:折扣
        /// G:赠送
        /// </remarks>
        public string SellWay { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal? Discount { get; set; }

        /// <summary>
        /// 积分标志
        /// </summary>
        /// <remarks>
        /// Y:积分
        /// N:所在类型不积分,于积分比率有关,积分比率为0时为不累计积分
        /// </remarks>
        public string ScoreFlag { get; set; }

        /// <summary>
        /// 金额标志
        /// </summary>
        /// <remarks>
        /// Y:积分
        /// N:所在类型非储值,于积分比率有关,积分比率为0时为不累计积分
        /// </remarks>
        public string AmtFlag { get; set; }

        /// <summary>
        /// 写卡标志
        /// </summary>
        /// <remarks>
        /// Y:是
        /// N:否
        /// </remarks>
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
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 卡升级标志
        /// </summary>
        public string CardUpFlag { get; set; }

        /// <summary>
        /// 原会员卡Id
        /// </summary>
        public string OrgCardId { get; set; }

        /// <summary>
        /// 总卡升级时的金额
        /// </summary>
        public decimal? CardAmt_up { get; set; }

        /// <summary>
        /// 总卡（本次餐饮）
        /// </summary>
        public decimal? CardAmt_b { get; set; }

        /// <summary>
        /// 总卡（上次餐饮）
        /// </summary>
        public decimal? CardAmt_g { get; set; }

        /// <summary>
        /// 总卡（本次零售）
        /// </summary>
        public decimal? CardAmt_blst { get; set; }

        /// <summary>
        /// 总卡（上次零售）
        /// </summary>
        public decimal? CardAmt_glst { get; set; }

        /// <summary>
        /// 上日零售
        /// </summary>
        public DateTime? lstSaleDate { get; set; }

        /// <summary>
        /// 添卡日期
        /// </summary>
        public DateTime? lstAddDate { get; set; }

        /// <summary>
        /// 会员成长值
        /// </summary>
        public int? CardGrowUp { get; set; }
    }
}
