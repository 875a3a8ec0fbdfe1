/*
 * Keeps TsGroups rows in a local SQLite table through a fresh data context per call, copying the
 * same fields between the module model and the data-access entity in both directions. Rows are
 * added in batches, read back all at once, cleared in bulk, and the highest TId stored can be
 * queried on its own.
 */
using System.Collections.Generic;
using System.Linq;
using mdlCo = TorveTor.IModuleServices.CookbookOrder.Models;
using dalCo = TorveTor.DataAccess.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 本地 数据库 套餐分组表
    /// </summary>
    public class TsGroupsRepository
    {
        /// <summary>
        /// 批量新增 套餐分组
        /// </summary>
        /// <param name="tsGroups">套餐分组</param>
        /// <returns>成功/失败</returns>
        public bool AddTsGroups(List<mdlCo.TsGroups> tsGroups)
        {
            // The context lives only for this call and is disposed on return.
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Id is not copied, so each new row gets whatever Id the entity or database
                // assigns.
                context.TsGroupsTable.AddRange(tsGroups.Select(p => new dalCo.Entities.TsGroups()
                {
                    Account = p.Account,                        //交易账号
                    CostAuth = p.CostAuth,                      //整单折扣抵扣授权
                    CreateTime = p.CreateTime,                  //创建时间
                    GroupID = p.GroupID,                        //组ID
                    GroupName = p.GroupName,                    //组名称
                    GroupStatus = p.GroupStatus,                //0AA1原价  0BA1折后价
                    GroupType = p.GroupType,                    //分组类型
                    GrpTcStyle = p.GrpTcStyle,                  //服务费系数
                    PosDiscAmt = p.PosDiscAmt,                  //整单折上减抵扣金额
                    PosGrpAuth = p.PosGrpAuth,                  //套餐组折上减授权
                    PosSpDiscAmt = p.PosSpDiscAmt,              //整单打折抵扣金额
                    PromotFlag = p.PromotFlag,                  //促销活动 套餐组内所有下单品促销活动Or
                    ScGrpAuth = p.ScGrpAuth,                    //套餐组服务费授权
                    ServiceFlag = p.ServiceFlag,                //0NN是4YY是
                    TId = p.TId                                 //交易实物号
                }));
                // An empty input list writes nothing, so this returns false.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取 最新 套餐分组 包号
        /// </summary>
        /// <returns>最新 套餐分组 包号</returns>
        public int GetTsGroupsPackageId()
        {
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Taking the row with the largest TId means stored TIds 3, 7 and 5 give 7.
                var tsGroups = context.TsGroupsTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // An empty table gives 0, which cannot be told apart from a stored TId of 0.
                return tsGroups == null ? 0 : tsGroups.TId;
            }
        }

        /// <summary>
        /// 获取 套餐分组
        /// </summary>
        /// <returns>套餐分组</returns>
        public List<mdlCo.TsGroups> GetTsGroups()
        {
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Every row is returned with no filter or order, and Id is not mapped into the
                // model.
                return context.TsGroupsTable.Select(p => new mdlCo.TsGroups()
                {
                    Account = p.Account,                        //交易账号
                    CostAuth = p.CostAuth,                      //整单折扣抵扣授权
                    CreateTime = p.CreateTime,                  //创建时间
                    GroupID = p.GroupID,                        //组ID
                    GroupName = p.GroupName,                    //组名称
                    GroupStatus = p.GroupStatus,                //0AA1原价  0BA1折后价
                    GroupType = p.GroupType,                    //分组类型
                    GrpTcStyle = p.GrpTcStyle,                  //服务费系数
                    PosDiscAmt = p.PosDiscAmt,                  //整单折上减抵扣金额
                    PosGrpAuth = p.PosGrpAuth,                  //套餐组折上减授权
                    PosSpDiscAmt = p.PosSpDiscAmt,              //整单打折抵扣金额
                    PromotFlag = p.PromotFlag,                  //促销活动 套餐组内所有下单品促销活动Or
                    ScGrpAuth = p.ScGrpAuth,                    //套餐组服务费授权
                    ServiceFlag = p.ServiceFlag,                //0NN是4YY是
                    TId = p.TId                                 //交易实物号
                }).ToList();
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        /// <returns>成功/失败</returns>
        public bool RemoveAllData()
        {
            using (var context = new dalCo.SQLiteDataContext())
            {
                // Only rows with a nonzero Id match, so a row stored with Id 0 would survive the
                // clear.
                var deleteItems = context.TsGroupsTable.Where(a => a.Id != 0);
                context.TsGroupsTable.RemoveRange(deleteItems);
                // An already empty table gives false, even though nothing remained to remove.
                return context.SaveChanges() > 0;
            }
        }
    }
}
