/*
 * Records one member card log entry based on TDEntityBase: the store, member number, state,
 * remark, operator, optional operation time and an extension value.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TDPosMbInfoLog : TDEntityBase
    {
        public string WarehouseID { get; set; }

        public string MbNo { get; set; }

        public string MbState { get; set; }

        public string MbRemark { get; set; }

        public string OperID { get; set; }

        public DateTime? OperDate { get; set; }

        /// <summary>
        /// 与充值相关的流水号
        /// </summary>
        public string MbExt { get; set; }
    }
}
