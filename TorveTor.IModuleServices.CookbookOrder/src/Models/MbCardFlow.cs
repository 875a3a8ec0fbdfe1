using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 会员储值流水帐
    /// </summary>
    public class MbCardFlow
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
        /// 库房ID
        /// </summary>
        public string WarehouseID { get; set; }

        /// <summary>
        /// 会员卡ID
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string MbNo { get; set; }

        /// <summary>
        /// 会员卡号码
        /// </summary>
        public string PhysiNo { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? OperDate { get; set; }

        /// <summary>
        /// 添加类型
        /// </summary>
        /// <remarks>
        /// A充值
        /// B退卡
        /// C节日赠送
        /// D充值后扣除储值工本费
        /// F积分兑换金额
        /// J发卡赠送的卡内餐饮返款金额
        /// K发卡赠送储值 K类型用作专卖
        /// L降卡时卡内退补金额
        /// Q找补
        /// R兑换
        /// S结算
        /// X消费撤单
        /// Y实名注册赠送
        /// t推荐开卡
        /// a卡内资金转账储值
        /// b卡内资金转账卡内赠送金额
        /// </remarks>
        public string AddType { get; set; }

        /// <summary>
        /// 添加金额
        /// </summary>
        /// <remarks>
        /// AddType=’C’ 此值为0
        /// AddType=’K’ 此值为0
        /// AddType=’Y’ 此值为0
        /// AddType=’t’ 此值为0
        /// </remarks>
        public decimal AddAmt { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal? RealAmt { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal? RemainAmt { get; set; }

        /// <summary>
        /// 上次卡余额
        /// </summary>
        public decimal? LastCardAmt { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// POS机号
        /// </summary>
        public string PosNO { get; set; }

        /// <summary>
        /// 上传标志
        /// </summary>
        public string UploadStatus { get; set; }

        /// <summary>
        /// 日结日期
        /// </summary>
        public string Accdate { get; set; }

        /// <summary>
        /// 日结流水号
        /// </summary>
        public string ShiftFlowNo { get; set; }

        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TranFlowNo { get; set; }

        /// <summary>
        /// 获得积分
        /// </summary>
        public decimal? AddScore { get; set; }

        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TranFlowNoHD { get; set; }

        /// <summary>
        /// 已收标志 当AddType为当AddType值为’Q’或’b’时，表示是否已收款 Y:是 N:否
        /// </summary>
        public string PaidFlag { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal? DiscountAmt { get; set; }

        /// <summary>
        /// 已收金额
        /// </summary>
        public decimal? PaidAmt { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 备用
        /// </summary>
        public string MbExt { get; set; }

        /// <summary>
        /// 推荐包厢开卡的时候服务员
        /// </summary>
        public string SalesMan { get; set; }

        /// <summary>
        /// 添加额外餐饮
        /// </summary>
        public decimal? AddTcAmt { get; set; }

        /// <summary>
        /// 转账扣除餐饮金额
        /// </summary>
        public decimal? ShiftAmt { get; set; }

        /// <summary>
        /// Nullable count with no doc comment.
        /// </summary>
        public int? CardCnt { get; set; }

        /// <summary>
        /// 外部交易流水（对应POS内部流水，便于内外关联）
        /// </summary>
        public string OutTradeNo { get; set; }

        /// <summary>
        /// 原卡号（用于转账）
        /// </summary>
        public string orgCardId { get; set; }

        /// <summary>
        /// 原卡账户（餐）
        /// </summary>
        public decimal? CardAmt_b { get; set; }

        /// <summary>
        /// 原卡账户（购）
        /// </summary>
        public decimal? CardAmt_g { get; set; }

        /// <summary>
        /// 原卡账户（餐）
        /// </summary>
        public decimal? CardAmtLeft_b { get; set; }

        /// <summary>
        /// 原卡账户（购）
        /// </summary>
        public decimal? CardAmtLeft_g { get; set; }

        /// <summary>
        /// 总卡（升级时）
        /// </summary>
        public decimal? CardAmt_up { get; set; }

        /// <summary>
        /// 划帐消费金额
        /// </summary>
        public decimal? TranSaleAmt { get; set; }
    }
}
