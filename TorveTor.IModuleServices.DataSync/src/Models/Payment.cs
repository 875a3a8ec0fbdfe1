using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
     /// <summary>
     /// Payment method. Nullable TAccount, unlike most models. ScoreRate and PDiscRate are
     /// decimals, and their scale (fraction or percent) is set by the sender, not by this class.
     /// payStatus, NetPay and FlagGroup are string codes.
     /// </summary>
     public class Payment
    {
        /// <summary>
        /// id
        /// </summary>
        public int TId { get; set; }
        /// <summary>
        /// 流水
        /// </summary>
        public int? TId_local { get; set; }
        /// <summary>
        /// 系统机构编号
        /// </summary>
        public int? TAccount { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payno { get; set; }
        /// <summary>
        /// 支付方式描述
        /// </summary>
        public string payname { get; set; }
        /// <summary>
        /// 支付方式状态
        /// </summary>
        public string payStatus { get; set; }
        /// <summary>
        /// 支付方式集合
        /// </summary>
        public string FlagGroup { get; set; }
        /// <summary>
        /// 互联网标识
        /// </summary>
        public string NetPay { get; set; }
        /// <summary>
        /// 面额
        /// </summary>
        public decimal? fLQAmt { get; set; }
        /// <summary>
        /// 与会员积分关联比率
        /// </summary>
        public decimal? ScoreRate { get; set; }
        /// <summary>
        /// 允许折扣最高比率
        /// </summary>
        public decimal? PDiscRate { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string CreateMan { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改者
        /// </summary>
        public string ModifyMan { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

    }
}
