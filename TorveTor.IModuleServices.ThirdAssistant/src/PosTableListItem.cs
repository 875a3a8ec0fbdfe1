
/*
 * One table entry for PosTaskDataTableList.TableList. IsOpen starts false, while CustNumber and
 * TotalAmt stay unparsed strings that may be null.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    public class PosTableListItem
    {
        public string DeskNo { get; set; }
        public string DeskName { get; set; }
        public string RoomNo { get; set; }
        public bool IsOpen { get; set; } = false;
        public string CustNumber { get; set; }
        public string TotalAmt { get; set; }
    }
}
