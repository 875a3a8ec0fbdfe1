using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// One card movement, such as a recharge, a sale or a refund, as given by AddType. addAmt is
    /// non-nullable, so a missing value binds as 0, while every other amount is nullable. remainAmt
    /// and the CardAmtLeft fields record the balance after this movement. Since this class does not
    /// calculate them, the sender must keep them in step with MbCard. UploadStatus and PaidFlag are
    /// string codes. Accdate is a string, not a DateTime, so its format is set by the sender.
    /// </summary>
    public class MbCardFlow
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
        /// Tenant number; non-nullable, so a missing value binds as 0.
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardId { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string MbNo { get; set; }
        /// <summary>
        /// 物理卡号
        /// </summary>
        public string PhysiNo { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? operDate { get; set; }
        /// <summary>
        /// 操作类型(充｜消｜退)
        /// </summary>
        public string AddType { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal addAmt { get; set; }
        /// <summary>
        /// 实际充值
        /// </summary>
        public decimal? realAmt { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal? remainAmt { get; set; }
        /// <summary>
        /// 优免额
        /// </summary>
        public decimal? LastCardAmt { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string operId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// pos机号
        /// </summary>
        public string POSNO { get; set; }
        /// <summary>
        /// 是否上传
        /// </summary>
        public string UploadStatus { get; set; }
        /// <summary>
        /// 结算时间
        /// </summary>
        public string Accdate { get; set; }
        /// <summary>
        /// 交班流水
        /// </summary>
        public string ShiftFlowNo { get; set; }
        /// <summary>
        /// 流水码
        /// </summary>
        public string tranFlowNo { get; set; }
        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal? AddScore { get; set; }
        /// <summary>
        /// 源流水
        /// </summary>
        public string tranFlowNoHD { get; set; }
        /// <summary>
        /// 已结算
        /// </summary>
        public string PaidFlag { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal? DiscountAmt { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal? PaidAmt { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 会员等信息
        /// </summary>
        public string MbExt { get; set; }
        /// <summary>
        /// 业务员编号
        /// </summary>
        public string SalesMan { get; set; }
        /// <summary>
        /// 充值优惠金额
        /// </summary>
        public decimal? AddTcAmt { get; set; }
        /// <summary>
        /// 替班金额
        /// </summary>
        public decimal? ShiftAmt { get; set; }
        /// <summary>
        /// 卡次数
        /// </summary>
        public int? CardCnt { get; set; }
        /// <summary>
        /// 外部系统交易号
        /// </summary>
        public string OutTradeNo { get; set; }
        /// <summary>
        /// 原卡号
        /// </summary>
        public string orgCardId { get; set; }
        /// <summary>
        /// 本金
        /// </summary>
        public decimal? CardAmt_b { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal? CardAmt_g { get; set; }
        /// <summary>
        /// 本金剩余
        /// </summary>
        public decimal? CardAmtLeft_b { get; set; }
        /// <summary>
        /// 赠送剩余
        /// </summary>
        public decimal? CardAmtLeft_g { get; set; }
        /// <summary>
        /// 赠送增加金额
        /// </summary>
        public decimal? CardAmt_up { get; set; }
        /// <summary>
        /// 发生交易金额
        /// </summary>
        public decimal? tranSaleAmt { get; set; }
    }
}
