/*
 * Reads and writes the food item size table of the local SQLite store, copying each row field by
 * field between the module's FoodItemSize model and the data-access FoodItemSize entity. Every
 * method opens its own SQLiteDataContext and disposes it before returning, so no context or
 * tracked entity is shared between calls. Query results are materialized while the context is
 * still open. Writes report success as whether SaveChanges affected at least one row.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class FoodItemSizeRepository
    {
        /// <summary>
        /// Returns the largest TId in the table, or 0 when the table is empty; for rows with TId 3
        /// and 7 it returns 7.
        /// </summary>
        public int GetFoodItemSizePackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                var item = db.FoodItemSizeTable.OrderByDescending(p => p.TId).FirstOrDefault();

                return item == null ? 0 : item.TId;
            }
        }

        /// <summary>
        /// Inserts all given sizes in one SaveChanges call, copying TId from the input like every
        /// other field; an empty list saves nothing and yields false.
        /// </summary>
        public bool AddFoodItemSize(List<IModuleServices.CookbookOrder.Models.FoodItemSize> FoodItemSizes)
        {
            using (var db = new SQLiteDataContext())
            {
                db.FoodItemSizeTable.AddRange(FoodItemSizes.Select(p => new FoodItemSize()
                {
                    TId = p.TId,
                    TCreateTime = p.TCreateTime,
                    TAccount = p.TAccount,
                    ModifyDate = p.ModifyDate,
                    foodno = p.foodno,
                    itemsize = p.itemsize,
                    salePrice1 = p.salePrice1,
                    salePrice2 = p.salePrice2,
                    salePrice3 = p.salePrice3,
                    MemberPrice = p.MemberPrice,
                    batchPrice = p.batchPrice,
                    StockRate = p.StockRate
                }));
                var result = db.SaveChanges();
                return result > 0;
            }
        }

        /// <summary>
        /// Looks up the row with the given TId and copies it into a new model object.
        /// </summary>
        internal IModuleServices.CookbookOrder.Models.FoodItemSize GetFoodItemSizeListById(int tid)
        {
            using (var db = new SQLiteDataContext())
            {
                var lb = db.FoodItemSizeTable.FirstOrDefault(a => a.TId == tid);
                return new IModuleServices.CookbookOrder.Models.FoodItemSize()
                {
                    TId = lb.TId,
                    TCreateTime = lb.TCreateTime,
                    TAccount = lb.TAccount,
                    ModifyDate = lb.ModifyDate,
                    foodno = lb.foodno,
                    itemsize = lb.itemsize,
                    salePrice1 = lb.salePrice1,
                    salePrice2 = lb.salePrice2,
                    salePrice3 = lb.salePrice3,
                    MemberPrice = lb.MemberPrice,
                    batchPrice = lb.batchPrice,
                    StockRate = lb.StockRate
                };

            }
        }

        public bool RemoveAllData()
        {
            using (var db = new SQLiteDataContext())
            {
                // Only rows with a nonzero TId are selected, so a row whose TId is 0 stays in the
                // table; the call returns false when nothing was removed.
                var list = db.FoodItemSizeTable.Where(a => a.TId != 0);
                db.FoodItemSizeTable.RemoveRange(list);
                var result = db.SaveChanges();
                return result > 0;
            }
        }

        //更具菜品编号查询对应的规格数据
        public List<IModuleServices.CookbookOrder.Models.FoodItemSize> GetFoodItemSizeListByFoodNo(string  foodno)
        {
            using (var db = new SQLiteDataContext())
            {
                var FoodItemSizeList = db.FoodItemSizeTable.Where(a => a.foodno == foodno).Select(p => new IModuleServices.CookbookOrder.Models.FoodItemSize()
                {
                    TId = p.TId,
                    TCreateTime = p.TCreateTime,
                    TAccount = p.TAccount,
                    ModifyDate = p.ModifyDate,
                    foodno = p.foodno,
                    itemsize = p.itemsize,
                    salePrice1 = p.salePrice1,
                    salePrice2 = p.salePrice2,
                    salePrice3 = p.salePrice3,
                    MemberPrice = p.MemberPrice,
                    batchPrice = p.batchPrice,
                    StockRate = p.StockRate
                });
                // ToList runs the deferred query while the context is still open; returning the
                // query itself would leave it to run after the context is disposed.
                return FoodItemSizeList.ToList();
            }
        }
    }
}
