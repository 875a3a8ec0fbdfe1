/*
 * Keeps WareHouse data in the local SQLite database. AddWareHouse and GetWareHouseById copy one
 * long, identical property list between the WareHouse model and the DataAccess WareHouse entity,
 * so a property added on one side must be added to both mappings. Unlike the unit and user
 * mappings, this one copies Id as well. Each method opens and disposes its own SQLiteDataContext,
 * and together with GetWareHousePackageId and RemoveAllData they give read, clear and insert
 * operations over the table.
 */
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.CookbookOrder;
using System.Data.Entity;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// The class holds no instance state, because every method builds its own context, so one
    /// instance can be reused or several created freely.
    /// </summary>
    public class WareHouseRepository
    {
        /// <summary>
        /// 添加WareHouse信息
        /// </summary>
        /// <param name="wareHouses">POS端信息</param>
        /// <returns></returns>
        public bool AddWareHouse(WareHouse wareHouses)
        {
            // The context is disposed at the end of the block, so the added entity is no longer
            // tracked after the call returns.
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Adds one record per call, copying Id and Id_local from the model along with
                // every other property. A null wareHouses throws NullReferenceException on the
                // first property read.
                dbContext.WareHouseTable.Add(new DataAccess.CookbookOrder.Entities.WareHouse()
                {
                    Account = wareHouses.Account,
                    BindPcName = wareHouses.BindPcName,
                    CreateTime = wareHouses.CreateTime,
                    EndDate = wareHouses.EndDate,
                    Id = wareHouses.Id,
                    Id_local = wareHouses.Id_local,
                    MenuNo = wareHouses.MenuNo,
                    ModifyDate = wareHouses.ModifyDate,
                    OrdPayFlag = wareHouses.OrdPayFlag,
                    PWareID = wareHouses.PWareID,
                    RegState = wareHouses.RegState,
                    Remark = wareHouses.Remark,
                    StartDate = wareHouses.StartDate,
                    TId = wareHouses.TId,
                    UpFlag = wareHouses.UpFlag,
                    WareArea = wareHouses.WareArea,
                    WareBonus = wareHouses.WareBonus,
                    WareCat = wareHouses.WareCat,
                    WareCity = wareHouses.WareCity,
                    WareCtrlCmd = wareHouses.WareCtrlCmd,
                    WareHouseAddr = wareHouses.WareHouseAddr,
                    WarehouseAppVersion = wareHouses.WarehouseAppVersion,
                    WarehouseBank = wareHouses.WarehouseBank,
                    WarehouseBankNo = wareHouses.WarehouseBankNo,
                    WareHouseEmail = wareHouses.WareHouseEmail,
                    WareHouseFax = wareHouses.WareHouseFax,
                    WareHouseID = wareHouses.WareHouseID,
                    WareHouseMan = wareHouses.WareHouseMan,
                    WareHouseName = wareHouses.WareHouseName,
                    WarehouseTaxNo = wareHouses.WarehouseTaxNo,
                    WareHouseTel = wareHouses.WareHouseTel,
                    WarehouseType = wareHouses.WarehouseType,
                    WareHouseZip = wareHouses.WareHouseZip,
                    WareProp = wareHouses.WareProp,
                    WareProv = wareHouses.WareProv,
                    WareShipAddr = wareHouses.WareShipAddr,
                    WareState = wareHouses.WareState,
                    XfPrice = wareHouses.XfPrice
                });
                // True when the row was saved.
                return dbContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 获取WareHouse信息
        /// </summary>
        /// <returns></returns>
        public WareHouse GetWareHouseById()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Takes no argument and applies no filter. The result is whatever row the query
                // returns first, or null on an empty table, so with more than one row no ordering
                // here fixes which one is returned.
                return dbContext.WareHouseTable.Select(p => new WareHouse()
                {
                    Account = p.Account,
                    BindPcName = p.BindPcName,
                    CreateTime = p.CreateTime,
                    EndDate = p.EndDate,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    MenuNo = p.MenuNo,
                    ModifyDate = p.ModifyDate,
                    OrdPayFlag = p.OrdPayFlag,
                    PWareID = p.PWareID,
                    RegState = p.RegState,
                    Remark = p.Remark,
                    StartDate = p.StartDate,
                    TId = p.TId,
                    UpFlag = p.UpFlag,
                    WareArea = p.WareArea,
                    WareBonus = p.WareBonus,
                    WareCat = p.WareCat,
                    WareCity = p.WareCity,
                    WareCtrlCmd = p.WareCtrlCmd,
                    WareHouseAddr = p.WareHouseAddr,
                    WarehouseAppVersion = p.WarehouseAppVersion,
                    WarehouseBank = p.WarehouseBank,
                    WarehouseBankNo = p.WarehouseBankNo,
                    WareHouseEmail = p.WareHouseEmail,
                    WareHouseFax = p.WareHouseFax,
                    WareHouseID = p.WareHouseID,
                    WareHouseMan = p.WareHouseMan,
                    WareHouseName = p.WareHouseName,
                    WarehouseTaxNo = p.WarehouseTaxNo,
                    WareHouseTel = p.WareHouseTel,
                    WarehouseType = p.WarehouseType,
                    WareHouseZip = p.WareHouseZip,
                    WareProp = p.WareProp,
                    WareProv = p.WareProv,
                    WareShipAddr = p.WareShipAddr,
                    WareState = p.WareState,
                    XfPrice = p.XfPrice
                }).FirstOrDefault();
            }
        }
        /// <summary>
        ///   删除所有的WareHouse
        /// </summary>
        /// <returns>是否删除成功</returns>
        public bool RemoveAllData()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Rows whose Id is 0 are skipped by this filter and stay in the table.
                var wareHouses = dbContext.WareHouseTable.Where(a=>a.Id!=0);
                // RemoveRange enumerates the query and loads the matching rows so they can be
                // marked deleted.
                dbContext.WareHouseTable.RemoveRange(wareHouses);
                // Returns false when nothing matched, such as on an already empty table, so false
                // does not by itself mean a failure.
                return dbContext.SaveChanges() > 0;
            }

        }

        /// <summary>
        ///  获取WareHouse下载的包编号 最大值 ，默认为0 时下载所有WareHouse
        /// </summary>
        /// <returns>WareHouse下载的包编号</returns>
        public int GetWareHousePackageId()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Sorting by TId descending and taking the first gives the highest TId: for TIds 4
                // and 9 this is 9.
                var entity = dbContext.WareHouseTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // Returns 0 for an empty table.
                return entity == null ? 0 : entity.TId;
            }
        }
    }
}
