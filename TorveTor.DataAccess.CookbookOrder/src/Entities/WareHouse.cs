/*
 * Maps one row of tbl_warehouse. The table name differs from the class name, so the Table
 * attribute is what binds them. Besides Id and TId every column is nullable. Contact details,
 * codes and flags are strings, StartDate/EndDate are DateTime?, and XfPrice and WareBonus are
 * nullable decimals.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Store record; the type, category and property codes are digit strings.
    /// </summary>
    [Table("tbl_warehouse")]
    public class WareHouse
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId is the only non-nullable column besides Id, so it saves as 0 if left unset.
        /// </summary>
        public int TId { get; set; }
        public int? Id_local { get; set; }
        public DateTime? CreateTime { get; set; }
        public int? Account { get; set; }
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// WareHouseID is text. Other tables hold a store reference in string columns spelled
        /// WarehouseID or WareHouseId, and these are matched by value.
        /// </summary>
        public string WareHouseID { get; set; }
        public string MenuNo { get; set; }
        public string WareHouseName { get; set; }
        public string WareHouseMan { get; set; }
        public string WareHouseAddr { get; set; }
        public string WareHouseZip { get; set; }
        public string WareHouseEmail { get; set; }
        public string WareHouseTel { get; set; }
        public string WareHouseFax { get; set; }
        public string WarehouseType { get; set; }
        public string WarehouseAppVersion { get; set; }
        public string WarehouseBank { get; set; }
        public string WarehouseBankNo { get; set; }
        public string WarehouseTaxNo { get; set; }
        public string Remark { get; set; }
        public string WareCat { get; set; }
        public string WareProp { get; set; }
        public string PWareID { get; set; }
        public string WareCity { get; set; }
        public string BindPcName { get; set; }
        /// <summary>
        /// UpFlag is int? while the other flag-like columns here are strings, so a test on it must
        /// handle NULL as well as its numbers.
        /// </summary>
        public int? UpFlag { get; set; }
        /// <summary>
        /// StartDate and EndDate may be NULL, so a date-range check against them needs a rule for a
        /// missing bound.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string RegState { get; set; }
        public decimal? XfPrice { get; set; }
        public string WareState { get; set; }
        public string OrdPayFlag { get; set; }
        public decimal? WareBonus { get; set; }
        public string WareProv { get; set; }
        public string WareArea { get; set; }
        public string WareCtrlCmd { get; set; }
        public string WareShipAddr { get; set; }
    }
}
