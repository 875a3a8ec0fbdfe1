/*
 * Stores MbCardFlow records in the local SQLite store and tracks which of them still await upload
 * through the UploadStatus field. Inserts copy each model field by field into a new entity, and
 * GetMbCardFlowById copies the other way. A caller can page through Ids of rows whose UploadStatus
 * is not "Y" with GetMbCardFlows, load each with GetMbCardFlowById, and then mark it with
 * SetUpPloadById, which drops it from later pages. Each method opens and disposes its own
 * SQLiteDataContext, so nothing is shared between calls.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class MbCardFlowRepository
    {
        /// <summary>
        /// 新增MbCardFlow数据集合
        /// </summary>
        /// <param name="mbCardFlows"></param>
        /// <returns></returns>
        public bool AddMbCardFlow(List<MbCardFlow> mbCardFlows)
        {
            // A new context per call; entities added here are written only at SaveChanges below.
            using (var db = new SQLiteDataContext())
            {
                // One entity per model; Id is not set here, and UploadStatus is kept as given,
                // which decides whether the row counts as pending.
                db.MbCardFlowTable.AddRange(mbCardFlows.Select(p => new DataAccess.CookbookOrder.Entities.MbCardFlow
                {
                    Accdate = p.Accdate,
                    Account = p.Account,
                    AddAmt = p.AddAmt,
                    AddScore = p.AddScore,
                    AddTcAmt = p.AddTcAmt,
                    AddType = p.AddType,
                    CardAmtLeft_b = p.CardAmtLeft_b,
                    CardAmtLeft_g = p.CardAmtLeft_g,
                    CardAmt_b = p.CardAmt_b,
                    CardAmt_g = p.CardAmt_g,
                    CardAmt_up = p.CardAmt_up,
                    CardCnt = p.CardCnt,
                    CardId = p.CardId,
                    DiscountAmt = p.DiscountAmt,
                    LastCardAmt = p.LastCardAmt,
                    MbExt = p.MbExt,
                    MbNo = p.MbNo,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    orgCardId = p.orgCardId,
                    OutTradeNo = p.OutTradeNo,
                    PaidAmt = p.PaidAmt,
                    PaidFlag = p.PaidFlag,
                    PayWay = p.PayWay,
                    PhysiNo = p.PhysiNo,
                    PosNO = p.PosNO,
                    RealAmt = p.RealAmt,
                    RemainAmt = p.RemainAmt,
                    Remark = p.Remark,
                    SalesMan = p.SalesMan,
                    ShiftAmt = p.ShiftAmt,
                    ShiftFlowNo = p.ShiftFlowNo,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TranFlowNo = p.TranFlowNo,
                    TranFlowNoHD = p.TranFlowNoHD,
                    TranSaleAmt = p.TranSaleAmt,
                    UploadStatus = p.UploadStatus,
                    WarehouseID = p.WarehouseID
                }));
                // True only if at least one row was written; an empty list gives false.
                return db.SaveChanges() > 0;
            }
        }

        public int GetMbCardFlowPackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                // Largest TId in the table, so TIds 4, 9 and 2 give 9; an empty table gives 0.
                var mbCardFlow = db.MbCardFlowTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return mbCardFlow == null ? 0 : mbCardFlow.TId;
            }
        }
        
        /// <summary>
        /// Reads one record by its store Id, as returned in the Items of GetMbCardFlows.
        /// </summary>
        public MbCardFlow GetMbCardFlowById(int id)
        {
            using (var db = new SQLiteDataContext())
            {
                // The projection copies the same fields as the inserts back into a model; the
                // model does not receive Id here.
                var mbCardFlow = db.MbCardFlowTable.Where(p => p.Id == id).Select(p=>new MbCardFlow
                {
                    Accdate = p.Accdate,
                    Account = p.Account,
                    AddAmt = p.AddAmt,
                    AddScore = p.AddScore,
                    AddTcAmt = p.AddTcAmt,
                    AddType = p.AddType,
                    CardAmtLeft_b = p.CardAmtLeft_b,
                    CardAmtLeft_g = p.CardAmtLeft_g,
                    CardAmt_b = p.CardAmt_b,
                    CardAmt_g = p.CardAmt_g,
                    CardAmt_up = p.CardAmt_up,
                    CardCnt = p.CardCnt,
                    CardId = p.CardId,
                    DiscountAmt = p.DiscountAmt,
                    LastCardAmt = p.LastCardAmt,
                    MbExt = p.MbExt,
                    MbNo = p.MbNo,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    orgCardId = p.orgCardId,
                    OutTradeNo = p.OutTradeNo,
                    PaidAmt = p.PaidAmt,
                    PaidFlag = p.PaidFlag,
                    PayWay = p.PayWay,
                    PhysiNo = p.PhysiNo,
                    PosNO = p.PosNO,
                    RealAmt = p.RealAmt,
                    RemainAmt = p.RemainAmt,
                    Remark = p.Remark,
                    SalesMan = p.SalesMan,
                    ShiftAmt = p.ShiftAmt,
                    ShiftFlowNo = p.ShiftFlowNo,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TranFlowNo = p.TranFlowNo,
                    TranFlowNoHD = p.TranFlowNoHD,
                    TranSaleAmt = p.TranSaleAmt,
                    UploadStatus = p.UploadStatus,
                    WarehouseID = p.WarehouseID
                }).FirstOrDefault();
                // Null when no row has this Id.
                return mbCardFlow;
            }
        }

        /// <summary>
        /// 根据Id修改UpLoadStatus
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetUpPloadById(int id)
        {
            using (var db = new SQLiteDataContext())
            {
                // Every matching row is loaded and marked, then saved in one SaveChanges.
                foreach (var item in db.MbCardFlowTable.Where(p => p.Id == id).ToList())
                {
                    // Marked rows are filtered out by GetMbCardFlows, so they no longer show as
                    // pending.
                    item.UploadStatus = "Y";
                }
                // False when no row has this Id.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 新增MbCardFlow数据
        /// </summary>
        /// <param name="mbCardFlow"></param>
        /// <returns></returns>
        public bool AddMbCardFlow(MbCardFlow mbCardFlow)
        {
            using (var db = new SQLiteDataContext())
            {
                // Same field-by-field copy as the list overload, for a single record.
                db.MbCardFlowTable.Add(new DataAccess.CookbookOrder.Entities.MbCardFlow
                {
                    Accdate = mbCardFlow.Accdate,
                    Account = mbCardFlow.Account,
                    AddAmt = mbCardFlow.AddAmt,
                    AddScore = mbCardFlow.AddScore,
                    AddTcAmt = mbCardFlow.AddTcAmt,
                    AddType = mbCardFlow.AddType,
                    CardAmtLeft_b = mbCardFlow.CardAmtLeft_b,
                    CardAmtLeft_g = mbCardFlow.CardAmtLeft_g,
                    CardAmt_b = mbCardFlow.CardAmt_b,
                    CardAmt_g = mbCardFlow.CardAmt_g,
                    CardAmt_up = mbCardFlow.CardAmt_up,
                    CardCnt = mbCardFlow.CardCnt,
                    CardId = mbCardFlow.CardId,
                    DiscountAmt = mbCardFlow.DiscountAmt,
                    LastCardAmt = mbCardFlow.LastCardAmt,
                    MbExt = mbCardFlow.MbExt,
                    MbNo = mbCardFlow.MbNo,
                    OperDate = mbCardFlow.OperDate,
                    OperId = mbCardFlow.OperId,
                    orgCardId = mbCardFlow.orgCardId,
                    OutTradeNo = mbCardFlow.OutTradeNo,
                    PaidAmt = mbCardFlow.PaidAmt,
                    PaidFlag = mbCardFlow.PaidFlag,
                    PayWay = mbCardFlow.PayWay,
                    PhysiNo = mbCardFlow.PhysiNo,
                    PosNO = mbCardFlow.PosNO,
                    RealAmt = mbCardFlow.RealAmt,
                    RemainAmt = mbCardFlow.RemainAmt,
                    Remark = mbCardFlow.Remark,
                    SalesMan = mbCardFlow.SalesMan,
                    ShiftAmt = mbCardFlow.ShiftAmt,
                    ShiftFlowNo = mbCardFlow.ShiftFlowNo,
                    TId = mbCardFlow.TId,
                    TId_local = mbCardFlow.TId_local,
                    TranFlowNo = mbCardFlow.TranFlowNo,
                    TranFlowNoHD = mbCardFlow.TranFlowNoHD,
                    TranSaleAmt = mbCardFlow.TranSaleAmt,
                    UploadStatus = mbCardFlow.UploadStatus,
                    WarehouseID = mbCardFlow.WarehouseID
                });
                // True when the row was written.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 数据降序-分页
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Page<int> GetMbCardFlows(QueryParams queryParams)
        {
            using (var db = new SQLiteDataContext())
            {
                // Index counts pages from 1 and Size is rows per page; both are echoed back in the
                // result.
                var pages = new Page<int>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };

                // Only Ids of rows not yet marked "Y" are paged; the query is built here and run
                // by the Count and the paging below.
                var datas = db.MbCardFlowTable.Where(q => q.UploadStatus != "Y")
                    .Select(q => q.Id);
                // Total counts all pending rows, not just this page.
                pages.Total = datas.Count();
                // Size is a divisor here, so it must not be 0. Integer division rounds down and
                // the remainder check rounds up: 25 pending rows with Size 10 give 2, plus 1 for
                // the leftover 5, so 3 pages.
                pages.PageCount = pages.Total / pages.PageSize;
                if (pages.Total % pages.PageSize != 0)
                {
                    pages.PageCount += 1;
                }

                // Ids are sorted ascending before paging; for Index 3 and Size 10 the first 20 are
                // skipped and up to 10 taken, so with 25 pending rows the last page holds 5.
                pages.Items = datas.OrderBy(p => p)
                     .Skip((queryParams.Index - 1) * queryParams.Size)
                     .Take(queryParams.Size).ToList();

                // An Index past the last page gives an empty Items list with Total and PageCount
                // still filled.
                return pages;
            }
        }
    }
}
