/*
 * Stores and reads dish units in the local SQLite database. It copies the same nine properties
 * between the Unit model and the DataAccess Unit entity in both directions, so a property added on
 * one side must be added to every mapping here. Each method opens and disposes its own
 * SQLiteDataContext, so calls share no state and each write is saved on its own.
 */
using System.Collections.Generic;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Data.Entity;
using TorveTor.IModuleServices.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    ///  菜品单位表
    /// </summary>
    public class UnitRepository
    {
        /// <summary>
        /// 批量插入菜单单位
        /// </summary>
        /// <param name="units">菜单单位</param>
        /// <returns></returns>
        public bool AddUnit(List<Unit> units)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // AddRange enumerates the lazy projection once, and the entity's Id is not set
                // from the model. A null list throws from Select before anything is added.
                dbContext.UnitTable.AddRange(units.Select(p => new DataAccess.CookbookOrder.Entities.Unit()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    Unitname = p.Unitname,
                    Unitno = p.Unitno
                }));
                // True only if at least one row was written; an empty list saves nothing and
                // returns false.
                return dbContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 根据菜单单位编号获取菜单单位
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public Unit GetUnitByNo(string no)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Filters in the database by Unitno and returns null when no unit matches; if
                // several units share a number, only the first is returned.
                return dbContext.UnitTable.Where(p => p.Unitno == no).
                    Select(p => new Unit()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    Unitname = p.Unitname,
                    Unitno = p.Unitno
                }).FirstOrDefault();
            }
        }
        /// <summary>
        ///  获取所有的菜品单位
        /// </summary>
        /// <returns>菜单单位列表</returns>
        public List<Unit> GetUnit()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // Reads the whole table; an empty table gives an empty list, never null.
                return dbContext.UnitTable.
                    Select(p => new Unit()
                    {
                        Account = p.Account,
                        CreateDate = p.CreateDate,
                        CreateTime = p.CreateTime,
                        ModifyDate = p.ModifyDate,
                        Remark = p.Remark,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        Unitname = p.Unitname,
                        Unitno = p.Unitno
                    }).ToList();
            }

        }
        /// <summary>
        ///   删除所有的菜品单位
        /// </summary>
        /// <returns>是否删除成功</returns>
        public bool RemoveAllData()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // The Id != 0 filter leaves any row with Id 0 in place. RemoveRange loads the
                // matching rows so the context can delete them on save.
                var units = dbContext.UnitTable.Where(a=>a.Id!=0);
                dbContext.UnitTable.RemoveRange(units);
                // Returns false when the table was already empty, so false does not by itself mean
                // the delete failed.
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        ///  获取菜品单位下载的包编号 最大值 ，默认为0 时下载所有菜品单位
        /// </summary>
        /// <returns>菜品单位下载的包编号</returns>
        public int GetUnitPackageId()
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // The highest TId wins: for stored TIds 3, 7 and 5 this returns 7, and an empty
                // table gives 0 on the next line.
                var entity = dbContext.UnitTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return entity == null ? 0 : entity.TId;
            }
        }
    }
}
