/*
 * Stores, reads, pages and flags TsPosInfo rows in SQLite, mapping between the model type and the
 * entity type field by field. Each method creates and disposes its own SQLiteDataContext, so every
 * call is independent and no tracked entities outlive it. An upload cycle uses the UploadFlag
 * column. GetUpTsPosInfos pages the Ids of rows whose flag is not "Y", GetTsPosInfoByIds loads
 * those rows, and SetUpTsPosInfos marks each one "Y". SetTsPosInfo resets the flag to "N" when it
 * changes a value, so the row is offered for upload again.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class TsPosInfoRepository
    {
        /// <summary>
        /// Inserts every item with no duplicate check. Id and UploadFlag are not copied, so they
        /// keep the entity defaults.
        /// </summary>
        public bool AddTsPosInfo(List<TsPosInfo> tsPosInfos)
        {
            using (var context = new SQLiteDataContext())
            {
                context.TsPosInfoTable.AddRange(tsPosInfos.Select(p => new DataAccess.CookbookOrder.Entities.TsPosInfo()
                {
                    Account = p.Account,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.ParaBcat,
                    ParaIndex = p.ParaIndex,
                    ParaName = p.ParaName,
                    ParaNameCn = p.ParaNameCn,
                    ParaScat = p.ParaScat,
                    ParaSys = p.ParaSys,
                    ParaValue = p.ParaValue,
                    PosNo = p.PosNo,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.WareHouseId
                }));
                // True when any row was saved; an empty list gives false.
                return context.SaveChanges() > 0 ? true : false;
            }
        }

        /// <summary>
        /// Inserts only the items whose TId is not already in the table, and returns nothing, so
        /// the caller cannot tell how many were added.
        /// </summary>
        public void AddTsPosInfos(List<TsPosInfo> tsPosInfos)
        {
            using (var context = new SQLiteDataContext())
            {

                // Example: the input TIds are 5, 6 and 7, and the table already holds TId 6.
                var tids = tsPosInfos.Select(p => p.TId).ToList();

                // Loads the stored rows whose TId is among the incoming ones; in the example this
                // is the row with TId 6.
                var list = context.TsPosInfoTable.Where(p => tids.Contains(p.TId)).ToList();

                // tids is reused for the TIds already present, here [6].
                tids = list.Select(p => p.TId).ToList();

                // Keeps the items with TIds 5 and 7. Two input items sharing a new TId are both
                // kept, because duplicates within the input are not removed.
                tsPosInfos = tsPosInfos.Where(p => !tids.Contains(p.TId)).ToList();

                context.TsPosInfoTable.AddRange(tsPosInfos.Select(p => new DataAccess.CookbookOrder.Entities.TsPosInfo()
                {
                    Account = p.Account,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.ParaBcat,
                    ParaIndex = p.ParaIndex,
                    ParaName = p.ParaName,
                    ParaNameCn = p.ParaNameCn,
                    ParaScat = p.ParaScat,
                    ParaSys = p.ParaSys,
                    ParaValue = p.ParaValue,
                    PosNo = p.PosNo,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.WareHouseId
                }));
                context.SaveChanges();
            }
        }

        /// <summary>
        /// With no ids passed, the Contains filter matches nothing and an empty list comes back.
        /// Unlike GetTsPosInfoByScat, this copies Id and UploadFlag.
        /// </summary>
        public List<TsPosInfo> GetTsPosInfoByIds(params int[] ids)
        {
            using (var context = new SQLiteDataContext())
            {
                return context.TsPosInfoTable.Where(p => ids.Contains(p.Id)).Select(p => new TsPosInfo()
                {
                    Account = p.Account,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.ParaBcat,
                    Id = p.Id,
                    ParaIndex = p.ParaIndex,
                    ParaName = p.ParaName,
                    ParaNameCn = p.ParaNameCn,
                    ParaScat = p.ParaScat,
                    ParaSys = p.ParaSys,
                    ParaValue = p.ParaValue,
                    PosNo = p.PosNo,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    UploadFlag = p.UploadFlag,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.WareHouseId
                }).ToList();
            }
        }



        /// <summary>
        /// 获取要上传的TsPosInfos
        /// </summary>
        public Core.Common.FormatModel.Page<int> GetUpTsPosInfos(Core.Common.FormatModel.QueryParams queryParams)
        {

            // Returns a page of row Ids whose UploadFlag is not "Y", in ascending Id order, along
            // with the total count and the page count.
            using (var context = new SQLiteDataContext())
            {
                Core.Common.FormatModel.Page<int> result = new Core.Common.FormatModel.Page<int>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };
                // Grouping by Id and taking Max(Id) gives one entry per distinct Id, and that
                // entry's value is the Id itself. The anonymous ParaName member holds the group
                // key (an Id), not a parameter name.
                var gtab = context.TsPosInfoTable.Where(q => q.UploadFlag != "Y").GroupBy(q => q.Id).Select(tmp => new { ParaName = tmp.Key, TranflowNo = tmp.Max(p => p.Id) });
                result.Total = gtab.Count();
                // Ceiling division. With Total 25 and Size 10, this gives 25 / 10 = 2, and the
                // remainder 5 adds one, so there are 3 pages. Total 0 gives 0 pages. Size 0 throws
                // DivideByZeroException here.
                result.PageCount = result.Total / result.PageSize;
                if (result.Total % result.PageSize != 0)
                {
                    result.PageCount += 1;
                }
                // Index is 1-based. With Index 2 and Size 10, the first 10 Ids are skipped and Ids
                // 11 to 20 are returned. Index 0 gives a negative Skip.
                result.Items = gtab.OrderBy(p => p.TranflowNo).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => p.TranflowNo).ToList();
                return result;
            }
        }

        /// <summary>
        /// Loads the whole table into memory with no filter or paging.
        /// </summary>
        public List<TsPosInfo> GetTsPosInfos()
        {
            using (var context = new SQLiteDataContext())
            {
                return context.TsPosInfoTable.Select(p => new TsPosInfo()
                {
                    Account = p.Account,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.ParaBcat,
                    Id = p.Id,
                    ParaIndex = p.ParaIndex,
                    ParaName = p.ParaName,
                    ParaNameCn = p.ParaNameCn,
                    ParaScat = p.ParaScat,
                    ParaSys = p.ParaSys,
                    ParaValue = p.ParaValue,
                    PosNo = p.PosNo,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    UploadFlag = p.UploadFlag,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.WareHouseId
                }).ToList();
            }
        }

        /// <summary>
        /// Matches on ParaName alone, so it ignores PosNo, Account and WareHouseId and takes the
        /// first matching row; null when none match.
        /// </summary>
        public TsPosInfo GetTsPosInfoByParaName(string name)
        {
            using (var context = new SQLiteDataContext())
            {
                return context.TsPosInfoTable.Where(p => p.ParaName == name).Select(p => new TsPosInfo()
                {
                    Account = p.Account,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.ParaBcat,
                    Id = p.Id,
                    ParaIndex = p.ParaIndex,
                    ParaName = p.ParaName,
                    ParaNameCn = p.ParaNameCn,
                    ParaScat = p.ParaScat,
                    ParaSys = p.ParaSys,
                    ParaValue = p.ParaValue,
                    PosNo = p.PosNo,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    UploadFlag = p.UploadFlag,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.WareHouseId
                }).FirstOrDefault();
            }
        }
        /// <summary>
        /// 设置已上传
        /// </summary>
        public bool SetUpTsPosInfos(int id)
        {
            // Every row with this Id is flagged "Y" and saved. When no row has the Id, nothing
            // changes and false is returned.
            using (var context = new SQLiteDataContext())
            {
                foreach (var item in context.TsPosInfoTable.Where(p => p.Id == id).ToList())
                {
                    item.UploadFlag = "Y";
                }
                return context.SaveChanges() > 0 ? true : false;
            }
        }


        /// <summary>
        /// The highest stored TId, or 0 when the table is empty.
        /// </summary>
        public int GetTsPosInfoPackageId()
        {
            using (var context = new SQLiteDataContext())
            {
                var tsPosInfo = context.TsPosInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return tsPosInfo == null ? 0 : tsPosInfo.TId;
            }
        }

        /// <summary>
        /// Deletes every row with a nonzero Id. It returns false when nothing was deleted, such as
        /// when the table is already empty.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var context = new SQLiteDataContext())
            {
                var tablist = context.TsPosInfoTable.Where(p => p.Id != 0);
                context.TsPosInfoTable.RemoveRange(tablist);
                return context.SaveChanges() > 0 ? true : false;
            }
        }

        /// <summary>
        /// Filters on PosNo. Id and UploadFlag are not mapped, so the returned models keep their
        /// defaults for both. These results cannot be passed to SetUpTsPosInfos by Id.
        /// </summary>
        public List<TsPosInfo> GetTsPosInfoByScat(string posNo)
        {
            using (var context = new SQLiteDataContext())
            {
                var tabs= context.TsPosInfoTable.Where(p => p.PosNo == posNo).Select(p => new TsPosInfo()
                {
                    Account = p.Account,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.ParaBcat,
                    ParaIndex = p.ParaIndex,
                    ParaName = p.ParaName,
                    ParaNameCn = p.ParaNameCn,
                    ParaScat = p.ParaScat,
                    ParaSys = p.ParaSys,
                    ParaValue = p.ParaValue,
                    PosNo = p.PosNo,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.WareHouseId
                }).ToList();

                return tabs;
            }
        }

        /// <summary>
        /// Inserts or updates one row, keyed by the combination of WareHouseId, Account, PosNo and
        /// ParaName.
        /// </summary>
        public bool SetTsPosInfo(TsPosInfo tsPosInfo)
        {
            using (var context = new SQLiteDataContext())
            {
                var tsPosInfo1 = context.TsPosInfoTable.Where(p => p.WareHouseId== tsPosInfo.WareHouseId && p.Account == tsPosInfo.Account && p.PosNo == tsPosInfo.PosNo && p.ParaName == tsPosInfo.ParaName).FirstOrDefault();

                // For an existing row, only ParaValue is overwritten. Other fields such as
                // ParaNameCn or Remark keep their stored values. Setting UploadFlag to "N" puts
                // the row back in GetUpTsPosInfos.
                if (tsPosInfo1 != null)
                {
                    tsPosInfo1.ParaValue = tsPosInfo.ParaValue;
                    tsPosInfo1.UploadFlag = "N";
                }
                else
                {
                    // A new row is built from the model without Id or UploadFlag, so both take the
                    // entity defaults.
                    context.TsPosInfoTable.Add(new DataAccess.CookbookOrder.Entities.TsPosInfo()
                    {
                        Account= tsPosInfo.Account,
                        DataType = tsPosInfo.DataType,
                        EditFlag = tsPosInfo.EditFlag,
                        ParaBcat = tsPosInfo.ParaBcat,
                        ParaIndex = tsPosInfo.ParaIndex,
                        ParaName = tsPosInfo.ParaName,
                        ParaNameCn = tsPosInfo.ParaNameCn,
                        ParaScat = tsPosInfo.ParaScat,
                        ParaSys = tsPosInfo.ParaSys,
                        ParaValue = tsPosInfo.ParaValue,
                        PosNo = tsPosInfo.PosNo,
                        Remark = tsPosInfo.Remark,
                        TId = tsPosInfo.TId,
                        TId_local = tsPosInfo.TId_local,
                        ValueKeys = tsPosInfo.ValueKeys,
                        ValueNames = tsPosInfo.ValueNames,
                        WareHouseId = tsPosInfo.WareHouseId
                    });
                }
                // True when SaveChanges reports at least one written row.
                return context.SaveChanges() > 0 ? true : false;
            }
        }
    }
}
