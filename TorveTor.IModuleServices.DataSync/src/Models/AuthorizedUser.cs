/*
 * Plain data holder pairing an integer account with user, warehouse, password, POS number and an
 * integer IsSys value; it has no behaviour.
 */
using TorveTor.Core.System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class AuthorizedUser
    {
        public int Account { get; set; }
        public string UserID { get; set; }
        public string WareHouseID { get; set; }
        public string UserPass { get; set; }
        public int IsSys { get; set; }
        public string PosNo { get; set;}
    }

}
