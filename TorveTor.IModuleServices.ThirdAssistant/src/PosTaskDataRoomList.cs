/*
 * Task data carrying a list of PosRoomListItem entries. RoomList stays null until assigned, and
 * PosTaskDataBase stores src as Source.
 */
using System.Collections.Generic;

namespace TorveTor.IModuleServices.ThirdAssistant.Models
{
    /// <summary>
    /// 任务数据结构 由网络支持平台皮发给POS服务器进行独立执行的业务功能处理
    /// </summary>
    public class PosTaskDataRoomList:PosTaskDataBase
    {
        public PosTaskDataRoomList(PosTaskDataSource src):base(src)
        {
        }
        public List<PosRoomListItem> RoomList { get; set; }
    }
}
