using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Reseller account ledger entry. RemainAmt is the stored balance after AddAmt and is not
    /// computed here.
    /// </summary>
    public class TblJxsAcFlow
    {

        #region Model

        /// <summary>
        /// 自增ID
        /// </summary>		
        public int FlowNo { get; set; }

        /// <summary>
        /// 经销商ID
        /// </summary>		
        public string JxsId { get; set; }
        /// <summary>
        /// 账务员ID
        /// </summary>		
        public string OperId { get; set; }
        /// <summary>
        /// 帐务月份YYYYMM 
        /// </summary>		
        public string AcMonth { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>		
        public DateTime OperDate { get; set; }
        /// <summary>
        /// 流水类型: 1充值 2可用余额扣款 3微信支付 4支付宝支付
        /// </summary>		
        public string AddType { get; set; }
        /// <summary>
        /// 流水类型: 1充值 2可用余额扣款 3微信支付 4支付宝支付
        /// 
        ///1=银行帐号-A 2=银行帐号-C 3=支付宝-A 4=支付宝-C 5=微信-A 6=微信-C
        /// </summary>		
        public string AddTypeCn { get; set; }
        /// <summary>
        /// 金额
        /// </summary>		
        public decimal AddAmt { get; set; }
        /// <summary>
        /// 余额
        /// </summary>		
        public decimal RemainAmt { get; set; }
        /// <summary>
        /// 流水单号
        /// </summary>		
        public string VoucherNo { get; set; }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Remark { get; set; }
        #endregion Model

		
    }
}
