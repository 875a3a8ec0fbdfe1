/*
 * Saves, reads and clears suit detail rows in the local SQLite store, mapping each between the
 * module's FoodSuitExt model and the data-access FoodSuitExt entity. Each method uses its own
 * short-lived SQLiteDataContext. The read path first loads all of a suit's rows into memory and
 * can then narrow them to the food that a requested item replaces.
 */
using TorveTor.DataAccess.CookbookOrder;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class FoodSuitExtRepository
    {
        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="foodSuits"></param>
        /// <returns></returns>
        public bool AddFoodSuitExt(List<IModuleServices.CookbookOrder.Models.FoodSuitExt> foodSuits)
        {
            using (var db = new SQLiteDataContext())
            {
                db.FoodSuitExtTable.AddRange(foodSuits.Select(p => new DataAccess.CookbookOrder.Entities.FoodSuitExt()
                {
                    Account = p.Account,
                    ChangeAmt = p.ChangeAmt,
                    ChangeFoodNo = p.ChangeFoodNo,
                    FoodNo = p.FoodNo,
                    Id = p.Id,
                    SuitNo = p.SuitNo,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    YSWarehouseNo = p.YSWarehouseNo
                }));
                var result = db.SaveChanges();
                return result > 0;

            }
        }
        /// <summary>
        /// 获取套餐明细的数据
        /// </summary>
        /// <param name="suitNo"></param>
        /// <returns></returns>
        public List<IModuleServices.CookbookOrder.Models.FoodSuitExt> GetFoodSuitExts(string suitNo,string foodNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // The suit's rows are loaded into a list, so the filtering below runs in memory.
                var FoodSuitExts = db.FoodSuitExtTable.Where(p => p.SuitNo == suitNo).ToList();

                //说明是限制在套餐中有需要用分类切换商品的情况
                if (!string.IsNullOrEmpty(foodNo) && FoodSuitExts.Count > 0 && FoodSuitExts.Where(p=>p.FoodNo == foodNo).Count() == 0)
                {
                    // Reached only when foodNo is set, the suit has rows, and none of them has
                    // FoodNo equal to foodNo. The first row whose ChangeFoodNo equals foodNo gives
                    // the FoodNo to keep; e.g. rows {FoodNo A, ChangeFoodNo B} and {FoodNo C},
                    // asked for B, leave only the rows with FoodNo A. If no row has that
                    // ChangeFoodNo, changeFoodNo is null and only rows with a null FoodNo remain.
                    string changeFoodNo = FoodSuitExts.Where(p => p.ChangeFoodNo == foodNo)?.FirstOrDefault()?.FoodNo;

                    FoodSuitExts = FoodSuitExts.Where(p => p.FoodNo == changeFoodNo).ToList();

                }
               // When foodNo is empty or matches some row's FoodNo directly, all of the suit's
               // rows are returned unfiltered.
               return FoodSuitExts.Select(p => new IModuleServices.CookbookOrder.Models.FoodSuitExt()
                {
                    Account = p.Account,
                    ChangeAmt = p.ChangeAmt,
                    ChangeFoodNo = p.ChangeFoodNo,
                    FoodNo = p.FoodNo,
                    Id = p.Id,
                    SuitNo = p.SuitNo,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    YSWarehouseNo = p.YSWarehouseNo
                }).ToList();

            }
        }
        /// <summary>
        /// 获取菜品套餐明细表使用的数据包
        /// </summary>
        /// <returns></returns>
        public int GetFoodSuitPackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                // Largest TId in the table, or 0 when it is empty.
                var item = db.FoodSuitExtTable.OrderByDescending(p => p.TId).FirstOrDefault();

                return item == null ? 0 : item.TId;
            }
        }
        /// <summary>
        /// 清除数据表
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var db = new SQLiteDataContext())
            {
                // Rows with Id 0 are not selected and survive; false means no row was removed.
                var list = db.FoodSuitExtTable.Where(a => a.Id != 0);
                db.FoodSuitExtTable.RemoveRange(list);
                var result = db.SaveChanges();
                return result > 0;

            }

        }
    }
}
