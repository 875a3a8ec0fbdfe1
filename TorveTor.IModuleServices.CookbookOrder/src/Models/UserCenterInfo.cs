/*
 * Holds one user session's account, user name, name, warehouse, POS number, two IP addresses and
 * version.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class UserCenterInfo
    {
        /// <summary>
        /// Int32 is the same type as int, so Account reads 0 when unset.
        /// </summary>
        public Int32 Account { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string WareHouseID { get; set; }

        public string PosNo { get; set; }

        /// <summary>
        /// RemoteIPAddress and IPAddress are separate strings, not parsed addresses.
        /// </summary>
        public string RemoteIPAddress { get; set; }

        public string IPAddress { get; set; }

        public string Version { get; set; }
    }
}
