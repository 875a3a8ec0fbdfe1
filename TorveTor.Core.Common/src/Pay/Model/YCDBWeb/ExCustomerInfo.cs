/*
 * Plain record of a customer contact tied to a store: phone, name, address, store name and
 * address, the DogNo value, a type code and creation time.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 客户信息
    /// </summary>
    public class ExCustomerInfo
    {
        public int TId { get; set; }

        public string Phone { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string StoreName { get; set; }

        public string StoreAddress { get; set; }

        public string DogNo { get; set; }

        public int Type { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
