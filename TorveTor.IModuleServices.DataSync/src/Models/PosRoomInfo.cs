/*
 * Describes one room with its warehouse id, number, name, printer name, and create and modify
 * dates. It is a plain data holder.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class PosRoomInfo
    {
        /// <summary>
        /// 服务器端Id
        /// </summary>
        public Int32 TId { get; set; }
        /// <summary>
        /// 本地端Id
        /// </summary>
        public Int32? TId_local { get; set; }//非开单机不填值
        /// <summary>
        /// 服务器端账套id
        /// </summary>
        public Int32 TAccount { get; set; }

        public String WarehouseId { get; set; }

        public String RoomNo { get; set; }

        public String RoomName { get; set; }

        /// <summary>
        /// PrinterName is stored per room as free text, and nothing here checks it against any
        /// installed printer.
        /// </summary>
        public String PrinterName { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? ModifyDate { get; set; }

        public String Remark { get; set; }
    }
}
