/*
 * Plain record of one application entry: a mobile number, MCHId, a path to a zip file, a status
 * code with its text, and the DogNo it belongs to.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBPay
{
    public class WxpayApply
    {
        public int TId { get; set; }
        public string Mobile { get; set; }
        public string MCHId { get; set; }
        public string ZipPath { get; set; }
        public int Status { get; set; }
        public string StatusDesc { get; set; }
        public string DogNo { get; set; }
        public string Memo { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
