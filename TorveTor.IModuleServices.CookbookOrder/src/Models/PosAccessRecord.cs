/*
 * Pairs a PosNo string with a non-nullable DateTime value.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PosAccessRecord
    {
        public string PosNo { get; set; }
        public DateTime AccessDateTime { get; set; }
    }
}
