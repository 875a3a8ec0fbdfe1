/*
 * Holds one named parameter value, PName with PValue, for a warehouse. TAccount is nullable here,
 * unlike most models, which use a plain Int32.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class ScInfo
    {
        public int TId { get; set; }
        public Int32? TAccount { get; set; }
        public String warehouseId { get; set; }
        public String PName { get; set; }
        public String PValue { get; set; }
        public String Remark { get; set; }

    }
}
