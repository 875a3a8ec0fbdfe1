/*
 * Keeps per-dish quantity records keyed by FoodNo, holding initial, adjusted, remaining and sold
 * amounts, and copies them between the data-access entity and the service model. Each method opens
 * and disposes its own context, so the stored rows are the only shared state. ModifyFoodDisable
 * resets LeftQty, InitQty and AlterQty together. ModifySingleQty and ModifyQty move an amount from
 * LeftQty to SaleQty. The single-dish methods act on the first row with a given FoodNo only. The
 * batch update and batch lookup act on every matching row.
 */
using TorveTor.DataAccess.CookbookOrder;
using Entities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class FoodDisableRepository
    {
        /// <summary>
        /// 添加至菜品沽清
        /// </summary>
        /// <param name="foodDisable"></param>
        /// <returns></returns>
        public bool AddFoodDisable(FoodDisable foodDisable)
        {
            using (SQLiteDataContext sqlLiteContext = new SQLiteDataContext())
            {
                // Id isn't copied from the model, so the new row's key is left to the entity and
                // the store; true means the insert was written.
                sqlLiteContext.FoodDisableTable.Add(new Entities.FoodDisable()
                {
                    // 调整数量
                    AlterQty = foodDisable.AlterQty,

                    // 菜品名称
                    FoodName = foodDisable.FoodName,

                    // 菜品编码
                    FoodNo = foodDisable.FoodNo,

                    // 初始数量
                    InitQty = foodDisable.InitQty,

                    // 规格
                    Itemsize = foodDisable.Itemsize,

                    // 剩余数量
                    LeftQty = foodDisable.LeftQty,

                    // 记录时间
                    OperDate = foodDisable.OperDate,

                    // 操作人
                    OperId = foodDisable.OperId,

                    // 已售数量
                    SaleQty = foodDisable.SaleQty,

                    // 单位
                    UnitName = foodDisable.UnitName,
                });
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 修改剩余数量
        /// </summary>
        /// <param name="foodNo"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        public bool ModifySingleQty(string foodNo, decimal qty)
        {
            using (SQLiteDataContext sqlLiteContext = new SQLiteDataContext())
            {
                // Only the first row with this FoodNo changes, and the amount moves from LeftQty
                // to SaleQty so their sum stays the same; LeftQty 10, SaleQty 2 and qty 3 give 7
                // and 5.
                var fooditem = sqlLiteContext.FoodDisableTable.Where(p => p.FoodNo == foodNo).FirstOrDefault();
                if (fooditem != null)
                {
                    fooditem.LeftQty = fooditem.LeftQty - qty;
                    fooditem.SaleQty = fooditem.SaleQty + qty;
                }
                // When no row matches, nothing is marked as changed, so SaveChanges writes nothing
                // and false is returned.
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取菜品沽清列表
        /// </summary>
        /// <returns></returns>
        public List<FoodDisable> GetFoodDisables()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Returns every record, unfiltered and unordered, as detached models.
                return sqlLiteContext.FoodDisableTable.Select(p => new FoodDisable
                {
                    InitQty = p.InitQty,
                    AlterQty = p.AlterQty,
                    FoodName = p.FoodName,
                    FoodNo = p.FoodNo,
                    Id = p.Id,
                    Itemsize = p.Itemsize,
                    LeftQty = p.LeftQty,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    SaleQty = p.SaleQty,
                    UnitName = p.UnitName
                }).ToList();
            }
        }

        /// <summary>
        /// 修改菜品沽清
        /// </summary>
        /// <param name="foodNo"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool ModifyFoodDisable(string foodNo, int num)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                var fooditem = sqlLiteContext.FoodDisableTable.Where(p => p.FoodNo == foodNo).FirstOrDefault();
                if (fooditem == null)
                {
                    return false;
                }
                // All three quantities take the same value, while SaleQty keeps its current value;
                // num 20 sets LeftQty, InitQty and AlterQty to 20.
                fooditem.LeftQty = num;
                fooditem.InitQty = num;
                fooditem.AlterQty = num;
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 修改菜品列表数量
        /// </summary>
        /// <param name="foods">key 是菜品编码 value是点菜总量</param>
        /// <returns></returns>
        public bool ModifyQty(Dictionary<string, decimal> foods)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                var foodNos = foods.Keys;
                // One query loads every row whose FoodNo is a key of foods; keys without a row are
                // skipped, and rows sharing a FoodNo are each updated.
                var foodDisables = sqlLiteContext.FoodDisableTable.Where(p => foodNos.Contains(p.FoodNo)).ToList();
                foreach (var foodDisable in foodDisables)
                {
                    // Each loaded row matched a key, so this lookup gets that dish's ordered
                    // total; a key mapped to 2, with LeftQty 5 and SaleQty 1, leaves LeftQty 3 and
                    // SaleQty 3.
                    var qty = foods[foodDisable.FoodNo];

                    foodDisable.LeftQty = foodDisable.LeftQty - qty;
                    foodDisable.SaleQty = foodDisable.SaleQty + qty;
                }
                // All adjusted rows are saved together; false when no key matched a row.
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 清空菜品沽清
        /// </summary>
        /// <returns></returns>
        public bool Clear()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // All rows are loaded first and then removed; on an empty table nothing is deleted
                // and false comes back.
                sqlLiteContext.FoodDisableTable.RemoveRange(sqlLiteContext.FoodDisableTable.ToList());

                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 移除菜品沽清
        /// </summary>
        /// <param name="foodNo"></param>
        /// <returns></returns>
        public bool RemoveFoodDisable(string foodNo)
        {
            using (SQLiteDataContext sqlLiteContext = new SQLiteDataContext())
            {
                // Only the first row with this FoodNo is removed; false when none matches.
                var fooditem = sqlLiteContext.FoodDisableTable.Where(p => p.FoodNo == foodNo).FirstOrDefault();
                if (fooditem == null)
                {
                    return false;
                }
                sqlLiteContext.FoodDisableTable.Remove(fooditem);
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 通过菜品编码数组查找菜品数据
        /// </summary>
        /// <param name="foodNos"></param>
        /// <returns></returns>
        public List<FoodDisable> GetFoodDisablesByFoodNos(params string[] foodNos)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Calling with no arguments passes an empty array and yields an empty list;
                // otherwise every row whose FoodNo is listed is returned, unordered, with one
                // entry per matching row.
                return sqlLiteContext.FoodDisableTable.Where(p => foodNos.Contains(p.FoodNo)).Select(p => new FoodDisable
                {
                    InitQty = p.InitQty,
                    AlterQty = p.AlterQty,
                    FoodName = p.FoodName,
                    FoodNo = p.FoodNo,
                    Id = p.Id,
                    Itemsize = p.Itemsize,
                    LeftQty = p.LeftQty,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    SaleQty = p.SaleQty,
                    UnitName = p.UnitName
                }).ToList();
            }
        }
    }
}
