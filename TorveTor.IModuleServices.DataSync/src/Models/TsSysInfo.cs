/*
 * Holds one system parameter as a PName and PValue string pair, with an optional account.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    /// <summary>
    /// The class is named TSSysInfo with two capitals, so code must use that spelling.
    /// </summary>
    public class TSSysInfo
    {
        public Int32 TId { get; set; }
        public Int32? TAccount { get; set; }
        public String PName { get; set; }
        public String PValue { get; set; }
        public String Remark { get; set; }
    }
}
