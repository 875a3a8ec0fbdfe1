/*
 * Plain record binding an account and user to a PC name, IP address, POS number and warehouse,
 * plus HkSvrFlag and password strings; no logic.
 */
namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosBindDef
    {
        public int Account { get; set; }
        public string UserID { get; set; }
        public string BindPcName { get; set; }
        public string IpAddress { get; set; }
        public string PosNo { get; set; }
        public string WarehouseID { get; set; }
        public string HkSvrFlag { get; set; }
        public string UserPass { get; set; }
    }
}
