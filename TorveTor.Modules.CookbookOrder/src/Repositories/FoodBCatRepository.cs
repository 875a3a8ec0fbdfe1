/*
 * Stores and reads the food category rows, copying them between the service-layer FoodBCat model
 * and the data-access entity field by field. Each method creates and disposes its own context, so
 * nothing is carried between calls except the rows themselves, and callers get detached model
 * copies. The reads differ in their filters. GetFoodBCats keeps only rows flagged "N" and sorts
 * them by FIndex. The single and multi-number lookups apply neither that filter nor any ordering.
 * GetFoodBCatPackageId returns the largest TId stored, and RemoveAllData with AddFoodBCat can
 * clear and then reload the table.
 */
using TorveTor.DataAccess.CookbookOrder;
using Entities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class FoodBCatRepository
    {
        public bool AddFoodBCat(List<FoodBCat> foodBCats)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Unlike the code table insert, Id and Id_local are copied from the model as well,
                // so the caller's key values go into the new rows; all rows are saved in one
                // SaveChanges, and true means at least one was written.
                sqlLiteContext.FoodBCatTable.AddRange(foodBCats.Select(p => new Entities.FoodBCat
                {
                    Account = p.Account,
                    BCatName = p.BCatName,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewFlag = p.CpViewFlag,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId
                }));
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据大类编号查询大类
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public FoodBCat GetFoodBCatByNo(string no)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Matches BCatNo exactly and returns the first row as a model, or null when none
                // matches; with no ordering, it isn't fixed which row comes first if several share
                // a number.
                return sqlLiteContext.FoodBCatTable.Where(p => p.BCatNo == no).Select(p => new FoodBCat
                {
                    Account = p.Account,
                    BCatName = p.BCatName,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewFlag = p.CpViewFlag,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId
                }).FirstOrDefault();

            }
        }

        /// <summary>
        /// 查询所有的大类列表
        /// </summary>
        /// <returns></returns>
        public List<FoodBCat> GetFoodBCats()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Only rows whose DisableFlag is exactly "N" are kept, sorted by FIndex ascending;
                // rows with any other flag value, null included, are left out.
                return sqlLiteContext.FoodBCatTable.Where(p=>p.DisableFlag=="N").OrderBy(p=>p.FIndex).Select(p => new FoodBCat
                {
                    Account = p.Account,
                    BCatName = p.BCatName,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewFlag = p.CpViewFlag,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId
                }).ToList();
            }
        }

        /// <summary>
        /// 删除整张表数据
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Selects every row with a non-zero Id; a row with Id 0 would be kept.
                var foodBCats = sqlLiteContext.FoodBCatTable.Where(a=>a.Id!=0);

                sqlLiteContext.FoodBCatTable.RemoveRange(foodBCats);
                // False when nothing was deleted, such as on an empty table.
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据大类编号集合查询大类
        /// </summary>
        /// <param name="nos"></param>
        /// <returns></returns>
        public List<FoodBCat> GetFoodSCatByNos(List<string> nos)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Returns every row whose BCatNo appears in nos, with no DisableFlag filter and no
                // ordering, so disabled rows come back too; numbers without a row are simply
                // absent, and an empty list yields an empty result.
                return sqlLiteContext.FoodBCatTable.Where(p => nos.Contains(p.BCatNo)).Select(p => new FoodBCat
                {
                    Account = p.Account,
                    BCatName = p.BCatName,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewFlag = p.CpViewFlag,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId
                }).ToList();
            }
        }

        /// <summary>
        /// Sorting by TId descending gives the largest TId in the table, or 0 when it is empty;
        /// rows with TIds 2 and 9 give 9.
        /// </summary>
        public int GetFoodBCatPackageId()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                var foodBCat = sqlLiteContext.FoodBCatTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return foodBCat == null ? 0 : foodBCat.TId;
            }
        }
    }
}
