/*
 * Holds one warehouse or store record as a plain property bag with no logic of its own. Every
 * member is a public auto-property, so any caller can overwrite it and nothing checks codes, dates
 * or amounts. Value-type members are nullable except TId, so an unset column stays null instead of
 * becoming 0 or a default date. State and flag fields such as RegState, wareState and OrdPayFlag
 * are strings, while upFlag is a nullable int whose null is a third state beside 0 and 1.
 */
using System;

namespace TorveTor.IModuleServices.DataSync.Models
{
    public class WareHouse
    {
        /// <summary>
        /// Non-nullable, so a new instance reads 0 here until it is assigned.
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// Nullable, unlike TId, so a missing local id stays null rather than turning into 0.
        /// </summary>
        public int? TId_local { get; set; }

        public DateTime? TCreateTime { get; set; }

        /// <summary>
        /// Nullable here but a plain int on User, so copying this value into a User needs an
        /// explicit rule for null.
        /// </summary>
        public int? TAccount { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyMan { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateMan { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string WareHouseID { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string menuNo { get; set; }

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

        public string wareProp { get; set; }

        public string pWareID { get; set; }

        public string WareCity { get; set; }

        /// <summary>
        /// 绑定pc
        /// </summary>
        public string bindPcName { get; set; }

        /// <summary>
        /// 上传提交标志，0-未上传，1-提交上传
        /// </summary>
        public int? upFlag { get; set; }

        /// <summary>
        /// 合作开始日期
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// 合作结束日期
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 0-启用，1-申请，2-申请。3-申请
        /// </summary>
        public string RegState { get; set; }

        /// <summary>
        /// 版本费
        /// </summary>
        public decimal? XfPrice { get; set; }

        /// <summary>
        /// PP
        /// </summary>
        public string wareState { get; set; }

        /// <summary>
        /// 1-启用，其他-未启用
        /// </summary>
        public string OrdPayFlag { get; set; }

        /// <summary>
        /// 门店奖励
        /// </summary>
        public decimal? wareBonus { get; set; }

        /// <summary>
        /// Free-form strings with no length or format enforced; null and empty are distinct values.
        /// </summary>
        public string wareProv { get; set; }

        public string wareArea { get; set; }

        public string wareCtrlCmd { get; set; }

        public string WareShipAddr { get; set; }
    }
}
