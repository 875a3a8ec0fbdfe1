/*
 * Plain record of one area: warehouse, RoomNo and RoomName strings, a PrinterName, and optional
 * dates. Id and Id_local are separate fields, and Id_local is nullable, so it can be absent while
 * Id defaults to 0.
 */
using System;

namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    public class PosRoomInfo
    {
        public int Id { get; set; }
        public int TId { get; set; }
        public int? Id_local { get; set; }
        public int Account { get; set; }
        /// <summary>
        /// 仓库
        /// </summary>
        public string WarehouseId { get; set; }
        /// <summary>
        /// 区域编号
        /// </summary>
        public string RoomNo { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string RoomName { get; set; }
        public string PrinterName { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? ModifyDate { get; set; }
    }
}
