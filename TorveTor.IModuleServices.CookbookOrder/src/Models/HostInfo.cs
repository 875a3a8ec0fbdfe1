/*
 * Holds one host's IP address, port, POS count and integer status, plus creation and update times,
 * as settable properties.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class HostInfo
    {
        public int Id { get;  set; }
        public int Port { get;  set; }
        public string IpAddress { get;  set; }
        public int PosCount { get;  set; }
        public int Status { get;  set; }
        public DateTime CreateTime { get;  set; }
        public DateTime UpdateTime { get;  set; }
    }
}
