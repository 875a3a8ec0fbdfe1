/*
 * Stores and reads the child items of set meals, with each method opening its own data context and
 * disposing it before returning. Items are copied field by field between the module model and the
 * data-access entity in both directions, so a field added to one side must be mapped in both the
 * insert and the query. GetFoodSuitPackageId reads the highest TId, and RemoveAllData clears the
 * table.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;
namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 套餐子营养素数据仓储
    /// </summary>
    public class FoodSuitRepository
    {
        /// <summary>
        /// 保存批量数据
        /// </summary>
        /// <param name="foodSuits"></param>
        /// <returns></returns>
        public bool AddFoodSuits(List<FoodSuit> foodSuits)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Each model becomes a new entity with its Id copied from the model rather than
                // left for the context to assign; a null list throws at Select before anything is
                // saved.
                dbContext.FoodSuitTable.AddRange(foodSuits.Select(p => new DataAccess.CookbookOrder.Entities.FoodSuit()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    CreateTime = p.CreateTime,
                    FIndex = p.FIndex,
                    FoodNo = p.FoodNo,
                    FoodQty = p.FoodQty,
                    ForceChange = p.ForceChange,
                    Id = p.Id,
                    ItemSize = p.ItemSize,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Suitno = p.Suitno,
                    TId = p.TId,
                    TId_local = p.TId_local
                    ,
                    YSWarehouseNo = p.YSWarehouseNo
                }));
                // An empty list adds nothing, so SaveChanges returns 0 and the method reports
                // false even though nothing failed.
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取套餐子项集合
        /// </summary>
        /// <param name="suitNo"></param>
        /// <returns></returns>
        public List<FoodSuit> GetFoodSuitsBySuitNo(string suitNo)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Filtering and ordering run in the query, so items come back in ascending FIndex
                // order, and a suitNo with no match yields an empty list.
                var result = (from p in dbContext.FoodSuitTable
                              where p.Suitno == suitNo
                              orderby p.FIndex
                              select new FoodSuit()
                              {
                                  Account = p.Account,
                                  CreateDate = p.CreateDate,
                                  CreateMan = p.CreateMan,
                                  CreateTime = p.CreateTime,
                                  FIndex = p.FIndex,
                                  FoodNo = p.FoodNo,
                                  FoodQty = p.FoodQty,
                                  ForceChange = p.ForceChange,
                                  Id = p.Id,
                                  ItemSize = p.ItemSize,
                                  ModifyDate = p.ModifyDate,
                                  ModifyMan = p.ModifyMan,
                                  Suitno = p.Suitno,
                                  TId = p.TId,
                                  TId_local = p.TId_local,
                                  YSWarehouseNo = p.YSWarehouseNo
                              }).ToList();
                // ToList has already run the query while the context was open; returning the
                // deferred query instead would fail once the using block disposes the context.
                return result;
            }
        }

        /// <summary>
        /// Returns the largest TId in the table, or 0 when the table is empty; for rows with TIds
        /// 3, 7 and 5 it returns 7.
        /// </summary>
        public int GetFoodSuitPackageId()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                var result = dbContext.FoodSuitTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return result == null ? 0 : result.TId;
            }
        }

        public bool RemoveAllData()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // The Id != 0 filter leaves any row whose Id is 0 in place, and on an already
                // empty table SaveChanges returns 0 so the method returns false.
                var allData = dbContext.FoodSuitTable.Where(p => p.Id != 0);
                dbContext.FoodSuitTable.RemoveRange(allData);
                return dbContext.SaveChanges() > 0;
            }
        }
    }
}
