/*
 * Describes a desk category record with its pricing and service settings. It is a plain property
 * bag with no behaviour, so every rule about which fields go together belongs to the code that
 * fills or reads it.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosDeskCat
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? TId_local { get; set; }//非开单机不填值
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseId { get; set; }

        public String DeskCatNo { get; set; }

        public String DeskCatName { get; set; }

        public String SalePriceSet { get; set; }

        public String LowType { get; set; }

        /// <summary>
        /// Nullable decimals such as LowAmt stay null when no value is set, and a reader must tell
        /// that apart from an amount of zero.
        /// </summary>
        public Decimal? LowAmt { get; set; }

        public String LowSolution { get; set; }

        public String ServiceLow { get; set; }

        public String ServiceType { get; set; }

        public String ServiceMode { get; set; }

        public Decimal? ServiceAmt { get; set; }

        /// <summary>
        /// TimeUnit, StartMin and OverMin are nullable integers, so a new instance has none of
        /// these three values until they are assigned.
        /// </summary>
        public Int32? TimeUnit { get; set; }

        public Int32? StartMin { get; set; }

        public Int32? OverMin { get; set; }

        public Decimal? StartAmt { get; set; }

        public Decimal? NormalAmt { get; set; }

        public Decimal? OverAmt { get; set; }

        public String OverType { get; set; }

        public String QueMark { get; set; }

        public Int32? minPerson { get; set; }

        public Int32? maxPerson { get; set; }

        public String CreateMan { get; set; }

        public DateTime? CreateDate { get; set; }

        public String ModifyMan { get; set; }

        public DateTime? ModifyDate { get; set; }

        public String Remark { get; set; }
    }
}
