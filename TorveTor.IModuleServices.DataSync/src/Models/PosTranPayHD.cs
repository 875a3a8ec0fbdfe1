/*
 * Holds one payment entry of a bill. The flow number and item sequence identify it, and payWay,
 * the coin fields and payAmt describe how and how much was paid, alongside discount, service
 * amount and external trade fields. TId, TAccount, itemseq and payAmt are non-nullable, so they
 * read 0 when never set. The remaining numbers and operDate are nullable.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosTranPayHD
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseID { get; set; }

        public String flowno { get; set; }

        public Decimal itemseq { get; set; }

        public String payWay { get; set; }

        public String sellWay { get; set; }

        public String cardNo { get; set; }

        public String vipNo { get; set; }

        public String coinNo { get; set; }

        public Decimal? coinRate { get; set; }

        public Decimal payAmt { get; set; }

        public String Remark { get; set; }

        public String coinName { get; set; }

        public Decimal? OverAmt { get; set; }

        public String voucherNo { get; set; }

        public String CanModify { get; set; }

        public DateTime? operDate { get; set; }

        public String operId { get; set; }

        public Decimal? AfterDiscAmt { get; set; }

        public String IsDirectDisc { get; set; }

        public String DiscStr { get; set; }

        public String DiscStrCn { get; set; }

        /// <summary>
        /// HaveServiceAmt is a string flag kept next to the nullable ServiceAmt, and nothing here
        /// requires the amount to be set when the flag is.
        /// </summary>
        public String HaveServiceAmt { get; set; }

        public Decimal? ServiceAmt { get; set; }

        public String RemarkCn { get; set; }

        public String DiscSolution { get; set; }

        public String PrePayFlag { get; set; }

        public Decimal? SpDiscAmt { get; set; }

        public String ServiceDiscStr { get; set; }

        public String OutTradeNo { get; set; }

        public String ADiscAuthId { get; set; }

        public String FromDev { get; set; }
    }
}
