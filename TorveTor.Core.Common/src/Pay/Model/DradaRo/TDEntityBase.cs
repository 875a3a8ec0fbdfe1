/*
 * Shared base for the record classes here: an integer TId, TCreateTime, an integer TAccount, and
 * creator and modifier names with their dates.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TDEntityBase
    {
        public int TId { get; set; }

        public DateTime TCreateTime { get; set; }

        public int TAccount { get; set; }

        public string CreateMan { get; set; }

        public DateTime CreateDate { get; set; }

        public string ModifyMan { get; set; }

        public DateTime ModifyDate { get; set; }
    }
}
