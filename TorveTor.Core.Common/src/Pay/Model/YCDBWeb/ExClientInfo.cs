/*
 * Plain record of one client terminal: its identifiers, store name and coordinates, server and
 * client versions, a numeric device type, an integer status and the creation time. It has no
 * behaviour of its own.
 */
using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 客户端终端
    /// </summary>
    public class ExClientInfo
    {
        public int TId { get; set; }

        public string UniqueNo { get; set; }

        public string DogNo { get; set; }

        public string StoreName { get; set; }

        public string StoreLongitude { get; set; }

        public string StoreLatitude { get; set; }

        public string SvrVersion { get; set; }

        public string ClientVersion { get; set; }

        /// <summary>
        /// 1 mobile
        /// 2 pad
        /// 3 pc
        /// </summary>
        public int ClientType { get; set; }

        public int Status { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
