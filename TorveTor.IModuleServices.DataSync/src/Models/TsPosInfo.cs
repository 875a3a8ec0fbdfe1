/*
 * Holds one parameter setting for a POS number in a warehouse, grouped by paraBcat and paraScat.
 * It carries the parameter's name fields, value and data type, and optional value key and name
 * lists.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class TsPosInfo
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

        public String warehouseId { get; set; }

        public String posno { get; set; }

        public String paraBcat { get; set; }

        public String paraScat { get; set; }

        /// <summary>
        /// paraSys and paraIndex are non-nullable Int32, so every record has a value for them, 0
        /// when never assigned.
        /// </summary>
        public Int32 paraSys { get; set; }

        public Int32 paraIndex { get; set; }

        public String paraName { get; set; }

        public String paraNameCn { get; set; }

        /// <summary>
        /// paraValue is stored as a string whatever DataType says, and it is not converted here.
        /// </summary>
        public String paraValue { get; set; }

        public String DataType { get; set; }

        public String ValueNames { get; set; }

        public String ValueKeys { get; set; }

        public Int32? EditFlag { get; set; }

        public String Remark { get; set; }
    }
}
