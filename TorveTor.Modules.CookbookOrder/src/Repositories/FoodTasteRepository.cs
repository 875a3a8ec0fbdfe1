/*
 * Saves, clears and looks up dish taste options, mapping each row field by field between the
 * module model and the data-access entity in both directions, with each method using and disposing
 * its own context. Rows are tied to a dish only through the foodno string, which is the field
 * GetFoodTasteListByFoodNo filters on.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 营养素口味实现类
    /// </summary>
    public class FoodTasteRepository
    {
        /// <summary>
        /// 保存口味数据
        /// </summary>
        /// <param name="FoodTastes"></param>
        /// <returns></returns>
        public bool AddFoodTastes(List<FoodTaste> FoodTastes)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // A null list throws at Select, and an empty list adds nothing, so SaveChanges
                // returns 0 and the result is false.
                dbContext.FoodTasteTable.AddRange(FoodTastes.Select(p => new DataAccess.CookbookOrder.Entities.FoodTaste()
                {
                    TId = p.TId,
                    TAccount = p.TAccount,
                    foodno = p.foodno,
                    TasteNo = p.TasteNo,
                    TasteAmt = p.TasteAmt,
                    TId_local = p.TId_local
                    ,
                    YSWarehouseNo = p.YSWarehouseNo
                }));
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 清除口味表的历史数据
        /// </summary>
        public bool RemoveAllData()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Only rows with a nonzero TId are removed, so a row with TId 0 survives the
                // clear; false means nothing was deleted, including when the table was already
                // empty.
                var allData = dbContext.FoodTasteTable.Where(p => p.TId != 0);
                dbContext.FoodTasteTable.RemoveRange(allData);
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据菜品ID获取营养素口味列表
        /// </summary>
        /// <param name="foodno"></param>
        /// <returns></returns>
        public List<FoodTaste> GetFoodTasteListByFoodNo(string foodno)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // The query has no orderby, so the order of tastes is not fixed; a foodno with no
                // tastes gives an empty list, and ToList reads it before the context is disposed.
                var result = (from p in dbContext.FoodTasteTable
                              where p.foodno == foodno
                              select new FoodTaste()
                              {
                                  TId = p.TId,
                                  TAccount = p.TAccount,
                                  foodno = p.foodno,
                                  TasteNo = p.TasteNo,
                                  TasteAmt = p.TasteAmt,
                                  TId_local = p.TId_local
                                  ,
                                  YSWarehouseNo = p.YSWarehouseNo
                              }).ToList();
                return result;
            }
        }
    }
}
