/*
 * Stores and reads takeaway order master rows, mapping field by field between the OrdMaster model
 * and the OrdMaster entity in both directions. Each method opens, uses and disposes its own
 * SQLiteDataContext, so no state is shared and calls need no set order. Orders move through
 * integer StateFlag values. The update methods find a row by FlowNo and WmFrom and write -1, -2 or
 * 1 onto it. The three paging queries list rows at 0, at -1, and at -2, -3 or 1, filtered by time
 * and phone and sorted by TId.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Linq;
using OrdMasterEntity = TorveTor.DataAccess.CookbookOrder.Entities.OrdMaster;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class OrdMasterRepository
    {
        /// <summary>
        /// 添加外卖订单主表记录
        /// </summary>
        /// <param name="ordMaster"></param>
        /// <returns></returns>
        public bool AddOrdMaster(OrdMaster ordMaster)
        {
            // The context is created and disposed within this call, so the added entity is only
            // stored if SaveChanges runs before the using block ends.
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // All twenty model fields are copied onto a new entity, and a null ordMaster
                // throws NullReferenceException here. A field added to both model and entity must
                // also be added here and in every Select below, or it is silently dropped.
                db.OrdMasterTable.Add(new OrdMasterEntity()
                {
                    BillAmt = ordMaster.BillAmt,
                    BillState = ordMaster.BillState,
                    CustAddr = ordMaster.CustAddr,
                    CustName = ordMaster.CustName,
                    CustRemark = ordMaster.CustRemark,
                    CustTel = ordMaster.CustTel,
                    DeliveryTime = ordMaster.DeliveryTime,
                    FlowNo = ordMaster.FlowNo,
                    FlowNoExt = ordMaster.FlowNoExt,
                    IncomeAmt = ordMaster.IncomeAmt,
                    InvoiceTitle = ordMaster.InvoiceTitle,
                    InvoiceType = ordMaster.InvoiceType,
                    NoticeFlag = ordMaster.NoticeFlag,
                    OrgTime = ordMaster.OrgTime,
                    StateFlag = ordMaster.StateFlag,
                    TaxpayerId = ordMaster.TaxpayerId,
                    TId = ordMaster.TId,
                    TranFlowNo = ordMaster.TranFlowNo,
                    WmFrom = ordMaster.WmFrom,
                    WxOpenId = ordMaster.WxOpenId
                });

                // True when at least one row was written; for this single insert that means the
                // new row was stored.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取订单主表信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="wmFrom"></param>
        /// <returns></returns>
        public OrdMaster GetOrderMasterByNo(string orderNo, string wmFrom)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Matching on both FlowNo and WmFrom keeps the same order number from different
                // sources apart. Projecting inside the query returns a plain model, or null when
                // no row matches.
                return db.OrdMasterTable.Where(p => p.FlowNo == orderNo && p.WmFrom == wmFrom)
                    .Select(p => new OrdMaster()
                    {
                        BillAmt = p.BillAmt,
                        BillState = p.BillState,
                        CustAddr = p.CustAddr,
                        CustName = p.CustName,
                        CustRemark = p.CustRemark,
                        CustTel = p.CustTel,
                        DeliveryTime = p.DeliveryTime,
                        FlowNo = p.FlowNo,
                        FlowNoExt = p.FlowNoExt,
                        IncomeAmt = p.IncomeAmt,
                        InvoiceTitle = p.InvoiceTitle,
                        InvoiceType = p.InvoiceType,
                        NoticeFlag = p.NoticeFlag,
                        OrgTime = p.OrgTime,
                        StateFlag = p.StateFlag,
                        TaxpayerId = p.TaxpayerId,
                        TId = p.TId,
                        TranFlowNo = p.TranFlowNo,
                        WmFrom = p.WmFrom,
                        WxOpenId = p.WxOpenId
                    }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Matches on FlowNo alone, unlike GetOrderMasterByNo. If several sources share a FlowNo,
        /// FirstOrDefault picks one with no ordering applied, so which row comes back is not fixed;
        /// null when none match.
        /// </summary>
        public OrdMaster GetOrdMasterByFlowNo(string flowNo)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                return db.OrdMasterTable.Where(p => p.FlowNo == flowNo)
                    .Select(p => new OrdMaster()
                    {
                        BillAmt = p.BillAmt,
                        BillState = p.BillState,
                        CustAddr = p.CustAddr,
                        CustName = p.CustName,
                        CustRemark = p.CustRemark,
                        CustTel = p.CustTel,
                        DeliveryTime = p.DeliveryTime,
                        FlowNo = p.FlowNo,
                        FlowNoExt = p.FlowNoExt,
                        IncomeAmt = p.IncomeAmt,
                        InvoiceTitle = p.InvoiceTitle,
                        InvoiceType = p.InvoiceType,
                        NoticeFlag = p.NoticeFlag,
                        OrgTime = p.OrgTime,
                        StateFlag = p.StateFlag,
                        TaxpayerId = p.TaxpayerId,
                        TId = p.TId,
                        TranFlowNo = p.TranFlowNo,
                        WmFrom = p.WmFrom,
                        WxOpenId = p.WxOpenId
                    }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 更新订单取消
        /// </summary>
        /// <param name="ordMaster"></param>
        /// <returns></returns>
        public bool UpdateCancelOrder(OrdMaster ordMaster)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Only FlowNo and WmFrom are read from the passed model; its other fields are
                // ignored and never written back.
                OrdMasterEntity ordMasterEntity = db.OrdMasterTable
                    .Where(p => p.FlowNo == ordMaster.FlowNo && p.WmFrom == ordMaster.WmFrom).FirstOrDefault();

                // When no row matches, nothing is changed, SaveChanges writes no rows, and the
                // method returns false rather than throwing.
                if (ordMasterEntity != null)
                {
                    // -1 is the value GetCancelOrdMasterPaging selects, so the order moves into
                    // that list and out of the pending list.
                    ordMasterEntity.StateFlag = -1;
                }
                return db.SaveChanges() > 0; 
            }
        }
        
        public bool CancelPendeOrder(string flowNo, string wmFrom,string tranFlowNo)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                OrdMasterEntity ordMasterEntity = db.OrdMasterTable.Where(p => p.FlowNo == flowNo && p.WmFrom == wmFrom).FirstOrDefault();

                if (ordMasterEntity != null)
                {
                    // -2 is one of the values GetProcessOrdMasterPaging lists, so the order leaves
                    // the pending list (StateFlag 0) and does not appear in the -1 list.
                    ordMasterEntity.StateFlag = -2;

                    // A null tranFlowNo keeps the stored TranFlowNo; any non-null argument
                    // overwrites it.
                    if (tranFlowNo != null)
                    {
                        ordMasterEntity.TranFlowNo = tranFlowNo;
                    }
                }
                return db.SaveChanges() > 0;
            }
        }

        public bool ConfirmOrder(string flowNo, string wmFrom,string tranFlowNo)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                OrdMasterEntity ordMasterEntity = db.OrdMasterTable.Where(p => p.FlowNo == flowNo && p.WmFrom == wmFrom).FirstOrDefault();
                if (ordMasterEntity != null)
                {
                    // 1 also belongs to the set GetProcessOrdMasterPaging lists, so confirmed and
                    // pending-cancelled orders appear on the same pages.
                    ordMasterEntity.StateFlag = 1;
                    // Unlike CancelPendeOrder, an existing TranFlowNo is kept: stored "A1" with
                    // argument "B2" stays "A1", while a stored null becomes "B2".
                    if (ordMasterEntity.TranFlowNo == null)
                    {
                        ordMasterEntity.TranFlowNo = tranFlowNo;
                    }
                }
                // Returns false when no row matches FlowNo and WmFrom.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Builds one page of orders at StateFlag -2, -3 or 1, with optional time and phone filters
        /// taken from queryParams.
        /// </summary>
        public Page<OrdMaster> GetProcessOrdMasterPaging(QueryOrdMasterParams queryParams)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                Page<OrdMaster> pageList = new Page<OrdMaster>();
                // Index is 1-based, as the Skip below computes (Index - 1) * Size.
                pageList.PageIndex = queryParams.Index;
                pageList.PageSize = queryParams.Size;

                // -3 is listed here, but no method in this class writes it.
                var collection = db.OrdMasterTable.Where(q =>q.StateFlag == -2 || q.StateFlag == -3 || q.StateFlag == 1);
                if (queryParams.BeginTime.HasValue)
                {
                    // Both time bounds are inclusive and each applies only when given, so either
                    // end can stay open.
                    collection = collection.Where(p => p.OrgTime >= queryParams.BeginTime);
                }
                if (queryParams.EndTime.HasValue)
                {
                    collection = collection.Where(p => p.OrgTime <= queryParams.EndTime);
                }
                if (!string.IsNullOrEmpty(queryParams.SearchText))
                {
                   // Substring match on CustTel; a null or empty SearchText applies no phone
                   // filter.
                   collection=  collection.Where(p => p.CustTel.Contains(queryParams.SearchText));
               }
                // Count runs as its own query over the same filtered set, before the page itself
                // is read.
                pageList.Total = collection.Count();
                // Integer division rounded up by the check below: Total 23 with Size 10 gives 2,
                // then remainder 3 raises PageCount to 3; Total 20 stays 2. A Size of 0 throws
                // DivideByZeroException here.
                pageList.PageCount = pageList.Total / pageList.PageSize;
                if (pageList.Total % pageList.PageSize != 0)
                {
                    pageList.PageCount++;
                }

                // Sorting by TId descending before Skip and Take decides which rows land on each
                // page: Index 3 with Size 10 skips 20 rows and takes the next 10.
                pageList.Items = collection.OrderByDescending(p => p.TId).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => new OrdMaster()
                {
                    BillAmt = p.BillAmt,
                    BillState = p.BillState,
                    CustAddr = p.CustAddr,
                    CustName = p.CustName,
                    CustRemark = p.CustRemark,
                    CustTel = p.CustTel,
                    DeliveryTime = p.DeliveryTime,
                    FlowNo = p.FlowNo,
                    FlowNoExt = p.FlowNoExt,
                    IncomeAmt = p.IncomeAmt,
                    InvoiceTitle = p.InvoiceTitle,
                    InvoiceType = p.InvoiceType,
                    NoticeFlag = p.NoticeFlag,
                    OrgTime = p.OrgTime,
                    StateFlag = p.StateFlag,
                    TaxpayerId = p.TaxpayerId,
                    TId = p.TId,
                    TranFlowNo = p.TranFlowNo,
                    WmFrom = p.WmFrom,
                    WxOpenId = p.WxOpenId
                }).ToList();

                // Items may be empty when Index is past PageCount, while Total and PageCount still
                // describe the whole filtered set.
                return pageList;
            }
        }

        /// <summary>
        /// Same paging, filtering and page count as GetProcessOrdMasterPaging, restricted to
        /// StateFlag -1, the value UpdateCancelOrder writes.
        /// </summary>
        public Page<OrdMaster> GetCancelOrdMasterPaging(QueryOrdMasterParams queryParams)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                Page<OrdMaster> pageList = new Page<OrdMaster>();
                pageList.PageIndex = queryParams.Index;
                pageList.PageSize = queryParams.Size;

                var collection = db.OrdMasterTable.Where(q => q.StateFlag == -1 );
                if (queryParams.BeginTime.HasValue)
                {
                    collection = collection.Where(p => p.OrgTime >= queryParams.BeginTime);
                }
                if (queryParams.EndTime.HasValue)
                {
                    collection = collection.Where(p => p.OrgTime <= queryParams.EndTime);
                }
                if (!string.IsNullOrEmpty(queryParams.SearchText))
                {
                    collection = collection.Where(p => p.CustTel.Contains(queryParams.SearchText));
                }
                pageList.Total = collection.Count();
                pageList.PageCount = pageList.Total / pageList.PageSize;
                if (pageList.Total % pageList.PageSize != 0)
                {
                    pageList.PageCount++;
                }

                pageList.Items = collection.OrderByDescending(p => p.TId).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => new OrdMaster()
                {
                    BillAmt = p.BillAmt,
                    BillState = p.BillState,
                    CustAddr = p.CustAddr,
                    CustName = p.CustName,
                    CustRemark = p.CustRemark,
                    CustTel = p.CustTel,
                    DeliveryTime = p.DeliveryTime,
                    FlowNo = p.FlowNo,
                    FlowNoExt = p.FlowNoExt,
                    IncomeAmt = p.IncomeAmt,
                    InvoiceTitle = p.InvoiceTitle,
                    InvoiceType = p.InvoiceType,
                    NoticeFlag = p.NoticeFlag,
                    OrgTime = p.OrgTime,
                    StateFlag = p.StateFlag,
                    TaxpayerId = p.TaxpayerId,
                    TId = p.TId,
                    TranFlowNo = p.TranFlowNo,
                    WmFrom = p.WmFrom,
                    WxOpenId = p.WxOpenId
                }).ToList();

                return pageList;
            }
        }

        /// <summary>
        /// Same paging again for StateFlag 0. No update method here writes 0, so rows reach this
        /// list only with the StateFlag value AddOrdMaster copies from the model.
        /// </summary>
        public Page<OrdMaster> GetPendingOrdMasterPaging(QueryOrdMasterParams queryParams)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                Page<OrdMaster> pageList = new Page<OrdMaster>();
                pageList.PageIndex = queryParams.Index;
                pageList.PageSize = queryParams.Size;

                // ConfirmOrder, CancelPendeOrder and UpdateCancelOrder each take a row out of this
                // set by overwriting 0 with 1, -2 or -1.
                var collection = db.OrdMasterTable.Where(q => q.StateFlag == 0);
                if (queryParams.BeginTime.HasValue)
                {
                    collection = collection.Where(p => p.OrgTime >= queryParams.BeginTime);
                }
                if (queryParams.EndTime.HasValue)
                {
                    collection = collection.Where(p => p.OrgTime <= queryParams.EndTime);
                }

                if (!string.IsNullOrEmpty(queryParams.SearchText))
                {
                    collection = collection.Where(p => p.CustTel.Contains(queryParams.SearchText));
                }
                pageList.Total = collection.Count();
                pageList.PageCount = pageList.Total / pageList.PageSize;
                if (pageList.Total % pageList.PageSize != 0)
                {
                    pageList.PageCount++;
                }

                pageList.Items = collection.OrderByDescending(p => p.TId).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => new OrdMaster()
                {
                    BillAmt = p.BillAmt,
                    BillState = p.BillState,
                    CustAddr = p.CustAddr,
                    CustName = p.CustName,
                    CustRemark = p.CustRemark,
                    CustTel = p.CustTel,
                    DeliveryTime = p.DeliveryTime,
                    FlowNo = p.FlowNo,
                    FlowNoExt = p.FlowNoExt,
                    IncomeAmt = p.IncomeAmt,
                    InvoiceTitle = p.InvoiceTitle,
                    InvoiceType = p.InvoiceType,
                    NoticeFlag = p.NoticeFlag,
                    OrgTime = p.OrgTime,
                    StateFlag = p.StateFlag,
                    TaxpayerId = p.TaxpayerId,
                    TId = p.TId,
                    TranFlowNo = p.TranFlowNo,
                    WmFrom = p.WmFrom,
                    WxOpenId = p.WxOpenId
                }).ToList();

                return pageList;
            }
        }
    }
}
