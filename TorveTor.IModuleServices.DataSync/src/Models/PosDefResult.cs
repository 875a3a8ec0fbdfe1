/*
 * Carries a token, flow number, shift flow number, accounting date and security id, all as
 * strings, with no logic or checks.
 */
namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosDefResult
    {
        public string token { get; set; }
        public string flowNo { get; set; }
        public string shiftFlowNo { get; set; }
        public string accDate { get; set; }
        public string SecurityId { get; set; }
    }
}
