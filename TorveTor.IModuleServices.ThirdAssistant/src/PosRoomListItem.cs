
/*
 * One room entry, with number and name as text, used in PosTaskDataRoomList.RoomList.
 */
namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    public class PosRoomListItem
    {
        public string RoomNo { get; set; }
        public string RoomName { get; set; }
    }
}
