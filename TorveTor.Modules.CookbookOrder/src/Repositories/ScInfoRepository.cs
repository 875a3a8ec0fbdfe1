/*
 * Keeps name/value configuration rows of the ScInfo table in the local SQLite database and copies
 * them field by field into the module's ScInfo model, so no entity leaves a context. Each method
 * opens its own SQLiteDataContext and disposes it before returning, so calls share no state.
 * Lookups for a fixed PName return the first matching row, or null when none exists. Writes report
 * success as "SaveChanges wrote at least one row", so an empty input or a no-op change reads as
 * false rather than as an error.
 */
using TorveTor.DataAccess.CookbookOrder;
using Entities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class ScInfoRepository
    {
        /// <summary>
        /// 将配置数据保存到数据库
        /// </summary>
        /// <param name="scinfos"></param>
        /// <returns></returns>
        public bool AddScInfos(List<ScInfo> scinfos)
        {
            // Id is left unset on the new entities; only the six columns shown below are taken
            // from each model.
            using (var context = new SQLiteDataContext())
            {
                context.ScInfoTable.AddRange(
                    scinfos.Select(p =>
                    {
                        return new Entities.ScInfo()
                        {
                            PName = p.PName,
                            PValue = p.PValue,
                            Remark = p.Remark,
                            TAccount = p.TAccount,
                            TId = p.TId,
                            WarehouseId = p.WarehouseId,
                        };
                    }));

                // An empty list adds nothing, so SaveChanges returns 0 and the method returns
                // false instead of throwing.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取支付方式配置
        /// </summary>
        /// <returns></returns>
        public ScInfo GetPaywayChannel()
        {
            using (var context = new SQLiteDataContext())
            {
                // No ordering is applied, so if several rows share the name SysThirdPayWay only
                // the first one the query yields is returned; Id is not part of the model and is
                // not copied.
                return context.ScInfoTable.Where(p => p.PName == "SysThirdPayWay").Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取ScInfo最大TId
        /// </summary>
        /// <returns></returns>
        public int GetScInfoPackageId()
        {
            using (var context = new SQLiteDataContext())
            {
                // Sorting by TId descending and taking the first row yields the largest TId: rows
                // with TId 3, 7 and 5 give 7.
                var scinfo = context.ScInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // An empty table gives 0 instead of a null reference.
                return scinfo == null ? 0 : scinfo.TId;
            }
        }

        /// <summary>
        /// 获取打包盒的编码
        /// </summary>
        /// <returns></returns>
        public ScInfo GetWmRpBoxPluNo()
        {
            using (var context = new SQLiteDataContext())
            {
                // Same single-row lookup as the payment getter, keyed on WmRpBoxPluNo.
                return context.ScInfoTable.Where(p => p.PName == "WmRpBoxPluNo").Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 清空ScInfo表
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var context = new SQLiteDataContext())
            {
                // Rows whose Id is 0 do not pass this filter and stay in the table; every other
                // row is deleted by the one SaveChanges below.
                var allData = context.ScInfoTable.Where(p => p.Id != 0);
                context.ScInfoTable.RemoveRange(allData);
                // Returns false when there was nothing to delete.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取送餐费的编码
        /// </summary>
        /// <returns></returns>
        public ScInfo GetWmRpShipPluNo()
        {
            using (var context = new SQLiteDataContext())
            {
                // Same single-row lookup, keyed on WmRpShipPluNo.
                return context.ScInfoTable.Where(p => p.PName == "WmRpShipPluNo").Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取自动接单的配置
        /// </summary>
        /// <returns></returns>
        public ScInfo GetWmAutoAcceptBill()
        {
            using (var context = new SQLiteDataContext())
            {
                // Same single-row lookup, keyed on WmAutoAcceptBill.
                return context.ScInfoTable.Where(p => p.PName == "WmAutoAcceptBill").Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 根据PName修改配置
        /// </summary>
        /// <returns></returns>
        public bool EditScInfoByPName(Dictionary<string, string> data)
        {
            using (var context = new SQLiteDataContext())
            {
                // ToList loads the matching rows into the context before any value is changed. A
                // key in data with no matching row is ignored, and no new row is inserted for it.
                foreach (var p in context.ScInfoTable.Where(p => data.Keys.Contains(p.PName)).ToList())
                {
                    // Several rows sharing one PName all receive the same value from the
                    // dictionary.
                    p.PValue = data[p.PName];
                }
                // True only if SaveChanges reports at least one written row.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取替换菜式的编码
        /// </summary>
        /// <returns></returns>
        public ScInfo GetWmReplacePluNo()
        {
            using (var context = new SQLiteDataContext())
            {
                // Same single-row lookup, keyed on WmReplacePluNo.
                return context.ScInfoTable.Where(p => p.PName == "WmReplacePluNo").Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 根据配置项获取相应的Pvalue值
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        public string GetPvalueByName(string pName)
        {
            using (var context = new SQLiteDataContext())
            {
                // General form of the fixed-name getters: the ?. returns null when no row has the
                // given name, otherwise the PValue of the first match.
                return context.ScInfoTable.Where(p => p.PName == pName).Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).FirstOrDefault()?.PValue;
            }
        }


        public List<ScInfo> GetScInfoAll()
        {
            using (var context = new SQLiteDataContext())
            {
                // Returns every row mapped to the model, in no set order; an empty table gives an
                // empty list.
                return context.ScInfoTable.Select(p => new ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.WarehouseId,
                }).ToList();
            }
        }
    }
}
