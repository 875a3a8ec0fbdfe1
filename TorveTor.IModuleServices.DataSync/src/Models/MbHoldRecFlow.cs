using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// Charge-to-account record for a member bill. billAmt, discAmt, paidAmt and unPaidAmt are not
    /// linked by this class; for example, a bill of 100 with 10 discount and 60 paid would leave 30
    /// unpaid only if the sender computed it that way. havePaidFlag is a real bool here, unlike the
    /// string flags elsewhere. Accdate is a string.
    /// </summary>
    public class MbHoldRecFlow
    {
        /// <summary>
        /// iD
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 系统机构编号
        /// </summary>
        public int TAccount { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string warehouseId { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime operDate { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string mbno { get; set; }
        /// <summary>
        /// 流水码
        /// </summary>
        public string tranFlowNo { get; set; }
        /// <summary>
        /// 折扣方式
        /// </summary>
        public string sellWay { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal billAmt { get; set; }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal discAmt { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal paidAmt { get; set; }
        /// <summary>
        /// 未收金额
        /// </summary>
        public decimal unPaidAmt { get; set; }
        /// <summary>
        /// 挂账金额
        /// </summary>
        public decimal? HvHoldAmt { get; set; }
        /// <summary>
        /// 是否已结算完成
        /// </summary>
        public bool havePaidFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 结算时间
        /// </summary>
        public string Accdate { get; set; }
     }
}
