/*
 * Holds one tenant account: ids and a security id, contact person, mail and mobile, store phone,
 * fax, zip, region codes and address, system type, store name, account and registration state,
 * validity dates, product name and OEM flag.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TsAccount
    {
        public int TId { get; set; }

        public DateTime TCreateTime { get; set; }

        public int TAccount { get; set; }

        public string SecurityId { get; set; }

        public string UserMail { get; set; }

        public int UserFrom { get; set; }

        public int IndustryId { get; set; }

        public string UserMan { get; set; }

        public string UserMobile { get; set; }

        public string StoreTel { get; set; }

        public string StoreFax { get; set; }

        public string StoreZip { get; set; }

        /// <summary>
        /// Province, city and district are stored as int codes, not names.
        /// </summary>
        public int StoreProv { get; set; }

        public int StoreCity { get; set; }

        public int StoreDistrict { get; set; }

        public string StoreAddr { get; set; }

        public string SysType { get; set; }

        public string StoreName { get; set; }

        public string AccountState { get; set; }

        public string JxsId { get; set; }

        public string RegState { get; set; }

        public int RegCount { get; set; }

        /// <summary>
        /// These dates are non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string ProductName { get; set; }

        public string Remark { get; set; }

        public string productVendor { get; set; }
        public string OemFlag { get; set; }
    }
}
