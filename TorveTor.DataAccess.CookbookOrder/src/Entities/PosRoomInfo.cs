/*
 * Maps one row of the PosRoomInfo table: a room number and name, a printer name and nullable
 * create and modify dates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    [Table("PosRoomInfo")]
    public class PosRoomInfo
    {
        /// <summary>
        /// Id has no DatabaseGenerated attribute here, so whether the database assigns it depends
        /// on the mapping conventions in use.
        /// </summary>
        [Key]
        public int Id { get; set; }	
	    public int TId { get; set; }	
        public Int32? Id_local { get; set; }	
        public int Account { get; set; }	
        /// <summary>
        /// MaxLength(50) limits WarehouseId, and the other strings in this class have no declared
        /// length limit.
        /// </summary>
        [MaxLength(50)]
	    public string WarehouseId { get; set; }	
        public string RoomNo { get; set; }	
        public string RoomName { get; set; }	
        public string PrinterName { get; set; }	
        public DateTime? CreateDate { get; set; }	
        public DateTime? ModifyDate { get; set; }	
        public string Remark { get; set; }	
    }
}
