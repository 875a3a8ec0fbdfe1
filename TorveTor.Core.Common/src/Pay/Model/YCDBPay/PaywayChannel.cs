/*
 * Plain record pairing a DogNo with Status and PosNoFlag codes and a creation time; it holds no
 * logic.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class PaywayChannel
    {
        public int TId { get; set; }
        public string DogNo { get; set; }
        public int Status { get; set; }
        public int PosNoFlag { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
