/*
 * Stores and updates POS transaction orders in the SQLite database, each keyed by its TranFlowNo.
 * Every method opens its own SQLiteDataContext, finds rows by flow number or Status, changes them
 * and commits with SaveChanges, so no state is kept between calls. Status 1 marks the rows that
 * GetPosTranOrders lists and GetPosTranOrderCount counts, and TakeOrder moves that mark from one
 * flow number to another. The bool methods report whether SaveChanges wrote at least one row.
 */
using System;
using System.Linq;
using System.Data;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.DataAccess.CookbookOrder;
using System.Collections.Generic;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class PosTranOrderRepository
    {
        public PosTranOrder GetPosTranOrdersByFlowNo(string flowNo)
        {
            using (SQLiteDataContext dbcontext = new SQLiteDataContext())
            {
                // Projects the row into a new model object instead of returning the tracked
                // entity, and yields null when no row has this flow number.
                return dbcontext.PosTranOrderTable.Where(p => p.TranFlowNo == flowNo).Select(p => new PosTranOrder()
                {
                    Account = p.Account,
                    CreateTime = p.CreateTime,
                    Remark = p.Remark,
                    TotalAmt = p.TotalAmt,
                    Status = p.Status,
                    TId = p.TId,
                    TranFlowNo = p.TranFlowNo,
                    WarehouseID = p.WarehouseID,
                }).FirstOrDefault();
            }
        }

        public bool PlaceOrder(string flowNo, decimal totalAmt)
        {
            using (SQLiteDataContext dbcontext = new SQLiteDataContext())
            {
                // If no row matches, nothing is changed, so SaveChanges writes nothing and the
                // method returns false.
                var postran = dbcontext.PosTranOrderTable.Where(p => p.TranFlowNo == flowNo).FirstOrDefault();
                if(postran != null)
                {
                    postran.TotalAmt = totalAmt;
                    // Status 1 makes this order appear in GetPosTranOrders and count in
                    // GetPosTranOrderCount.
                    postran.Status = 1;
                }
                return dbcontext.SaveChanges() > 0;
            }
        }

        public bool SetWholeRemark(string flowNo,string remark)
        {
            using (SQLiteDataContext dbcontext = new SQLiteDataContext())
            {
                // As in PlaceOrder, an unknown flow number leaves nothing to save and gives false.
                var postran = dbcontext.PosTranOrderTable.Where(p => p.TranFlowNo == flowNo).FirstOrDefault();
                if (postran != null)
                    postran.Remark = remark;

                return dbcontext.SaveChanges() > 0;
            }
        }

        public bool TakeOrder(string flowNo,string newFlowNo)
        {
            using (SQLiteDataContext dbcontext = new SQLiteDataContext())
            {
                // Both status changes are committed by the single SaveChanges below, so they are
                // saved together. The result is true if either row was found and written, so it is
                // still true when only flowNo exists.
                var postran = dbcontext.PosTranOrderTable.Where(p => p.TranFlowNo == flowNo).FirstOrDefault();
                if (postran != null)
                {
                    postran.Status = 1;
                }
                var postranNew = dbcontext.PosTranOrderTable.Where(p => p.TranFlowNo == newFlowNo).FirstOrDefault();
                if(postranNew !=null)
                {
                    // Status 0 takes the row for the new flow number out of the Status 1 list and
                    // count.
                    postranNew.Status = 0;
                }
                return dbcontext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 查询出所有保留订单
        /// </summary>
        /// <returns></returns>
        public List<PosTranOrder> GetPosTranOrders()
        {
            using (SQLiteDataContext dbcontext=new SQLiteDataContext())
            {
                // Lists the Status 1 orders with the newest CreateTime first.
                return dbcontext.PosTranOrderTable.Where(p => p.Status == 1).OrderByDescending(p => p.CreateTime).Select(p => new PosTranOrder()
                {
                    Account=p.Account,
                    CreateTime=p.CreateTime,
                    Remark=p.Remark,
                    TotalAmt=p.TotalAmt,
                    Status=p.Status,
                    TId=p.TId,
                    TranFlowNo=p.TranFlowNo,
                    WarehouseID=p.WarehouseID,
                }).ToList();
            }
        }

        /// <summary>
        /// 删除保留订单
        /// </summary>
        /// <returns></returns>
        public bool RemovePosTranOrderByFlowNo(string flowNo)
        {
            // Deletes the first row with this flow number and returns false when no row matches.
            using (SQLiteDataContext dbcontext = new SQLiteDataContext())
            {
                //使用变量获取单个数据
                var posTranOrder = dbcontext.PosTranOrderTable.Where(p => p.TranFlowNo == flowNo).FirstOrDefault();
                //从当前EF中删除
                if (posTranOrder != null)
                    dbcontext.PosTranOrderTable.Remove(posTranOrder);
                //向数据库中提交
                return dbcontext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 保留订单总数量
        /// </summary>
        /// <returns></returns>
        public int GetPosTranOrderCount()
        {
            using(SQLiteDataContext dbcontext=new SQLiteDataContext())
            {
                // Counts the same Status 1 rows that GetPosTranOrders returns, without loading
                // them.
                return dbcontext.PosTranOrderTable.Where(p=>p.Status==1).Count();
            }
        }

        public bool AddPosTranOrders(PosTranOrder posTranOrder)
        {
            using(SQLiteDataContext dbcontext=new SQLiteDataContext())
            {
                // Skips the insert when this flow number is already stored, so a second call with
                // the same TranFlowNo adds nothing and returns false.
                if (!dbcontext.PosTranOrderTable.Any(p => p.TranFlowNo == posTranOrder.TranFlowNo))
                {
                    dbcontext.PosTranOrderTable.Add(new DataAccess.CookbookOrder.Entities.PosTranOrder()
                    {
                        Account = posTranOrder.Account,
                        CreateTime = posTranOrder.CreateTime,
                        Remark = posTranOrder.Remark,
                        TotalAmt = posTranOrder.TotalAmt,
                        Status = posTranOrder.Status,
                        TId = posTranOrder.TId,
                        TranFlowNo = posTranOrder.TranFlowNo,
                        WarehouseID = posTranOrder.WarehouseID,
                    });
                }

                return dbcontext.SaveChanges() > 0;
            }
        }
    }
}
