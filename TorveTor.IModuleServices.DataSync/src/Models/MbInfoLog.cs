/*
 * Plain record of one member state entry: tenant, warehouse, member number, state, remark,
 * operator, time and extension text. Only TId_local and operdate are nullable, so they may be
 * absent.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class MbInfoLog
    {
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int TAccount { get; set; }
        public string WarehouseID { get; set; }
        public string mbno { get; set; }
        public string mbState { get; set; }
        public string mbRemark { get; set; }
        public string operID { get; set; }
        public DateTime? operdate { get; set; }
        public string MbExt { get; set; }

    }
}
