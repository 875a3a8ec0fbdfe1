/*
 * Describes one group with its type, name and status, several authority and flag strings, and two
 * nullable amounts, PosDiscAmt and PosSpDiscAmt. It has no logic.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class TsGroups
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// Unlike most models, this one has no local id, and both TAccount and TCreateTime are
        /// nullable.
        /// </summary>
        public DateTime? TCreateTime { get; set; }

        public Int32? TAccount { get; set; }

        public String GroupID { get; set; }

        public String GroupType { get; set; }

        public String GroupName { get; set; }

        public String GroupStatus { get; set; }

        public String CostAuth { get; set; }

        public Decimal? PosDiscAmt { get; set; }

        public Decimal? PosSpDiscAmt { get; set; }

        public String PosGrpAuth { get; set; }

        public String PromotFlag { get; set; }

        public String ServiceFlag { get; set; }

        public String GrpTcStyle { get; set; }

        public String ScGrpAuth { get; set; }
    }
}
