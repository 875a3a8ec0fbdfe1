/*
 * Stores and reads order payment rows in a local SQLite database through
 * SQLiteDataContext.PosTranpayTable. Each public method opens its own context, does one query or
 * one save, and disposes the context, so calls share no state and their order does not matter.
 * Rows are tied together by Flowno, and a shift's rows by ShiftFlowNo. SellWay codes "A", "F" and
 * "O" select the return, abnormal-shift and shift-lookup paths, and UploadFlag "Y"/"N" marks
 * whether a flow still waits for upload. Reads copy each stored PosTranpay row field by field into
 * the PosTranPay model, except for the paged query, which merges each flow into one summary row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Data.Entity;
using System.Linq.Expressions;
using TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of callers. Because every method builds
    /// and disposes its own SQLiteDataContext, no tracked entity outlives a call, and every write
    /// is committed by the SaveChanges inside the method that makes it.
    /// </summary>
    public class PosTranpayRepository
    {
        /// <summary>
        /// 添加订单支付流水
        /// </summary>
        /// <param name="posTranpays">订单支付流水集合</param>
        /// <returns>是否成功</returns>
        public bool AddPosTranPay(List<PosTranPay> posTranpays)
        {
            // The deletions and the inserts below go through this one context and are committed by
            // the single SaveChanges at the end, so one call removes the old rows and writes the
            // new ones.
            using (var dataContext = new SQLiteDataContext())
            {
                // Only the first record's Flowno is read, so the batch is expected to hold rows of
                // one flow. For an empty list this is null, nothing is deleted or added,
                // SaveChanges writes nothing and the method returns false.
                var flowno = posTranpays.Select(p => p.Flowno).FirstOrDefault();

                //如果是退单,清除当前流水之前的退单流水
                if (posTranpays.Any(p => p.SellWay == "A"))
                {
                    // ToList loads the matching rows into the context first, because RemoveRange
                    // works on loaded entities, not on a query.
                    dataContext.PosTranpayTable.RemoveRange(dataContext.PosTranpayTable
                        .Where(p => p.Flowno == flowno).ToList());
                }

                // Every model property, Id included, is copied to a new entity one for one. A
                // property added to PosTranPay has to be added here and in each read projection
                // below, or it is silently dropped on write or read.
                dataContext.PosTranpayTable.AddRange(posTranpays.Select(p => new PosTranpay()
                {
                    AccDate = p.AccDate,
                    Account = p.Account,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthId = p.AuthId,
                    CardNo = p.CardNo,
                    CoinNo = p.CoinNo,
                    CoinRate = p.CoinRate,
                    CounterNo = p.CounterNo,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskNo = p.DeskNo,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    flownoExt = p.flownoExt,
                    GiveAmt = p.GiveAmt,
                    GiveQty = p.GiveQty,
                    GrosalAmt = p.GrosalAmt,
                    Id = p.Id,
                    InvoiceFlag = p.InvoiceFlag,
                    IsDirectDisc = p.IsDirectDisc,
                    IsInRoom = p.IsInRoom,
                    Itemseq = p.Itemseq,
                    OpenDeskDate = p.OpenDeskDate,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PaidID = p.PaidID,
                    PaiHao = p.PaiHao,
                    PayAmt = p.PayAmt,
                    PayNoExt = p.PayNoExt,
                    PayOperId = p.PayOperId,
                    PayRemark = p.PayRemark,
                    PayWay = p.PayWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark = p.Remark,
                    RoomNo = p.RoomNo,
                    RtnFlowNo = p.RtnFlowNo,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SaleQty = p.SaleQty,
                    SellWay = p.SellWay,
                    ShiftFlowNo = p.ShiftFlowNo,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    UploadFlag = p.UploadFlag,
                    VipNo = p.VipNo,
                    VoucherNo = p.VoucherNo,
                    WarehouseID = p.WarehouseID,
                    WmIncomeAmt = p.WmIncomeAmt
                }));

                // SaveChanges counts every written entry, deleted and inserted rows alike. For
                // example, two old rows removed and three added gives 5, so the result is true
                // whenever anything was written. Exceptions from the save are not caught here.
                return dataContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据Id获取订单支付流水
        /// </summary>
        /// <param name="id">流水Id</param>
        /// <returns>订单支付流水</returns>
        public PosTranPay GetUpPosTranPayById(int id)
        {
            // Filtering, projection and FirstOrDefault all run as one database query. The result
            // is null when no row has the given Id.
            using (var dataContext = new SQLiteDataContext())
            {
                return dataContext.PosTranpayTable.Where(p => p.Id == id)
                    .Select(p => new PosTranPay()
                    {
                        AccDate = p.AccDate,
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = p.AfterDiscAmt,
                        AuthId = p.AuthId,
                        CardNo = p.CardNo,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        CounterNo = p.CounterNo,
                        CustChildNumber = p.CustChildNumber,
                        CustManNumber = p.CustManNumber,
                        CustNumber = p.CustNumber,
                        CustType = p.CustType,
                        CustWoManNumber = p.CustWoManNumber,
                        DeskNo = p.DeskNo,
                        DeskProperty = p.DeskProperty,
                        DeskRemark = p.DeskRemark,
                        DiscAmt = p.DiscAmt,
                        DiscStr = p.DiscStr,
                        DiscStrCn = p.DiscStrCn,
                        Flowno = p.Flowno,
                        flownoExt = p.flownoExt,
                        GiveAmt = p.GiveAmt,
                        GiveQty = p.GiveQty,
                        GrosalAmt = p.GrosalAmt,
                        Id = p.Id,
                        InvoiceFlag = p.InvoiceFlag,
                        IsDirectDisc = p.IsDirectDisc,
                        IsInRoom = p.IsInRoom,
                        Itemseq = p.Itemseq,
                        OpenDeskDate = p.OpenDeskDate,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OutTradeNo = p.OutTradeNo,
                        OverAmt = p.OverAmt,
                        PaidID = p.PaidID,
                        PaiHao = p.PaiHao,
                        PayAmt = p.PayAmt,
                        PayNoExt = p.PayNoExt,
                        PayOperId = p.PayOperId,
                        PayRemark = p.PayRemark,
                        PayWay = p.PayWay,
                        PrePayFlag = p.PrePayFlag,
                        Remark = p.Remark,
                        RoomNo = p.RoomNo,
                        RtnFlowNo = p.RtnFlowNo,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SaleQty = p.SaleQty,
                        SellWay = p.SellWay,
                        ShiftFlowNo = p.ShiftFlowNo,
                        SpDiscAmt = p.SpDiscAmt,
                        TId = p.TId,
                        TimeBand = p.TimeBand,
                        UploadFlag = p.UploadFlag,
                        VipNo = p.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        WmIncomeAmt = p.WmIncomeAmt
                    }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取最大的TId
        /// </summary>
        /// <returns>TId,无记录时为0</returns>
        public int GetPosTranPayPackageId()
        {
            // Returns the largest TId stored, or 0 for an empty table.
            using (var dataContext = new SQLiteDataContext())
            {
                // Sorting by TId descending and taking the first row yields the maximum. For
                // stored TIds 3, 7 and 5 this returns the row with 7.
                var tranpay = dataContext.PosTranpayTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // A null row can only mean the table is empty, which maps to 0.
                return tranpay == null ? 0 : tranpay.TId;
            }
        }

        /// <summary>
        /// 退单
        /// </summary>
        /// <param name="sourceFlowNo">原单流水号</param>
        /// <param name="rtnFlowNo">退单流水号</param>
        /// <returns>是否成功</returns>
        public bool RtnPosTranPayByFlowNo(string sourceFlowNo, string rtnFlowNo)
        {
            // Marks every row of the original flow as returned by storing the return flow number
            // on it.
            using (var dataContext = new SQLiteDataContext())
            {
                // ToList loads the rows as tracked entities, so the assignments below are detected
                // and written by SaveChanges.
                foreach (var item in dataContext.PosTranpayTable.Where(p => p.Flowno == sourceFlowNo).ToList())
                {
                    item.RtnFlowNo = rtnFlowNo;
                    // Resetting UploadFlag to "N" puts the flow back among those returned by
                    // GetUpPosTranPayFlowNos, which selects rows whose flag is not "Y", so the
                    // changed rows are picked up for upload again.
                    item.UploadFlag = "N";
                }

                // Returns false when no row carries sourceFlowNo, because then nothing is written.
                return dataContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据退单流水号获取订单支付流水
        /// </summary>
        /// <param name="flowNo">退单流水号</param>
        /// <returns>订单支付流水集合</returns>
        public List<PosTranPay> GetPosTranPayByRtnFlowNo(string flowNo)
        {
            // Finds the rows whose RtnFlowNo equals the given number, which RtnPosTranPayByFlowNo
            // writes. The result is an empty list, not null, when none match.
            using (var dataContext = new SQLiteDataContext())
            {
                return dataContext.PosTranpayTable.Where(p => p.RtnFlowNo == flowNo)
                    .Select(p => new PosTranPay()
                    {
                        AccDate = p.AccDate,
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = p.AfterDiscAmt,
                        AuthId = p.AuthId,
                        CardNo = p.CardNo,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        CounterNo = p.CounterNo,
                        CustChildNumber = p.CustChildNumber,
                        CustManNumber = p.CustManNumber,
                        CustNumber = p.CustNumber,
                        CustType = p.CustType,
                        CustWoManNumber = p.CustWoManNumber,
                        DeskNo = p.DeskNo,
                        DeskProperty = p.DeskProperty,
                        DeskRemark = p.DeskRemark,
                        DiscAmt = p.DiscAmt,
                        DiscStr = p.DiscStr,
                        DiscStrCn = p.DiscStrCn,
                        Flowno = p.Flowno,
                        flownoExt = p.flownoExt,
                        GiveAmt = p.GiveAmt,
                        GiveQty = p.GiveQty,
                        GrosalAmt = p.GrosalAmt,
                        Id = p.Id,
                        InvoiceFlag = p.InvoiceFlag,
                        IsDirectDisc = p.IsDirectDisc,
                        IsInRoom = p.IsInRoom,
                        Itemseq = p.Itemseq,
                        OpenDeskDate = p.OpenDeskDate,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OutTradeNo = p.OutTradeNo,
                        OverAmt = p.OverAmt,
                        PaidID = p.PaidID,
                        PaiHao = p.PaiHao,
                        PayAmt = p.PayAmt,
                        PayNoExt = p.PayNoExt,
                        PayOperId = p.PayOperId,
                        PayRemark = p.PayRemark,
                        PayWay = p.PayWay,
                        PrePayFlag = p.PrePayFlag,
                        Remark = p.Remark,
                        RoomNo = p.RoomNo,
                        RtnFlowNo = p.RtnFlowNo,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SaleQty = p.SaleQty,
                        SellWay = p.SellWay,
                        ShiftFlowNo = p.ShiftFlowNo,
                        SpDiscAmt = p.SpDiscAmt,
                        TId = p.TId,
                        TimeBand = p.TimeBand,
                        UploadFlag = p.UploadFlag,
                        VipNo = p.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        WmIncomeAmt = p.WmIncomeAmt
                    }).ToList();
            }
        }

        /// <summary>
        /// 分页获取订单支付流水
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns>分页数据</returns>
        public Page<PosTranPay> GetPosTranPayPaging(QueyTranPayParams queryParams)
        {
            // Builds one page of payment flows. Each Flowno appears once, with its amounts summed
            // and newest flows first.
            using (var dataContext = new SQLiteDataContext())
            {
                // Index and Size are echoed back unchanged. Index is 1-based: the Skip below skips
                // (Index - 1) * Size groups.
                Page<PosTranPay> pagingTranpay = new Page<PosTranPay>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };

                // This gives an IQueryable that the optional filters compose onto. Nothing runs
                // against the database until Count and ToList below.
                var query = dataContext.PosTranpayTable.Select(q => q);

                // Each filter is applied only when its parameter is non-empty, so empty strings
                // mean "no restriction". Payment must match PayWay exactly.
                if (!string.IsNullOrEmpty(queryParams.Payment))
                {
                    query = query.Where(p => p.PayWay == queryParams.Payment);
                }

                // The Status parameter is matched against SellWay, not against a separate status
                // column.
                if (!string.IsNullOrEmpty(queryParams.Status))
                {
                    query = query.Where(p => p.SellWay == queryParams.Status);
                }

                // PayType "1" keeps rows with IsInRoom "Y". Any other non-empty value, such as "0"
                // or "2", keeps rows with IsInRoom "N".
                if (!string.IsNullOrEmpty(queryParams.PayType))
                {
                    if (queryParams.PayType == "1")
                    {
                        query = query.Where(p => p.IsInRoom == "Y");
                    }
                    else
                    {
                        query = query.Where(p => p.IsInRoom == "N");
                    }
                }

                if (!string.IsNullOrEmpty(queryParams.SearchText))
                {
                    // The search text must equal either the flow number or the desk number
                    // exactly. No partial or case-folded matching is done.
                    query = query.Where(p => p.Flowno == queryParams.SearchText || p.DeskNo == queryParams.SearchText);
                }

                // The date range is applied only when both ends are set. A StartDate without an
                // EndDate adds no filter, and both bounds are inclusive on OperDate.
                if (queryParams.StartDate.HasValue)
                {
                    if (queryParams.EndDate.HasValue)
                    {
                        query = query.Where(p =>p.OperDate >= queryParams.StartDate
                            && p.OperDate <= queryParams.EndDate);
                    }
                }


                //查询条件返回记录数总和
                pagingTranpay.Total = query.GroupBy(p => p.Flowno).Count();

                //计算总页数
                pagingTranpay.PageCount = pagingTranpay.Total / pagingTranpay.PageSize;
                // Total counts distinct Flowno groups left after filtering, not rows. Page count
                // is rounded up: Total 21 with PageSize 10 gives 21 / 10 = 2, and the remainder 1
                // adds a page for 3.
                if (pagingTranpay.Total % pagingTranpay.PageSize != 0)
                {
                    // This increment covers the final partly filled page.
                    pagingTranpay.PageCount++;
                }

                //查询当前页数据
                pagingTranpay.Items = query.GroupBy(p => p.Flowno).OrderByDescending(p => p.Min(m => m.OperDate)).Skip((queryParams.Index - 1) * queryParams.Size)
                    .Take(queryParams.Size).Select(p => new PosTranPay()
                    {
                        AccDate = p.Min(m => m.AccDate),
                        Account = p.Min(m => m.Account),
                        ADiscAuthId = p.Min(m => m.ADiscAuthId),
                        AfterDiscAmt = p.Min(m => m.AfterDiscAmt),
                        AuthId = p.Min(m => m.AuthId),
                        CardNo = p.Min(m => m.CardNo),
                        CoinNo = p.Min(m => m.CoinNo),
                        CoinRate = p.Min(m => m.CoinRate),
                        CounterNo = p.Min(m => m.CounterNo),
                        CustChildNumber = p.Min(m => m.CustChildNumber),
                        CustManNumber = p.Min(m => m.CustManNumber),
                        CustNumber = p.Min(m => m.CustNumber),
                        CustType = p.Min(m => m.CustType),
                        CustWoManNumber = p.Min(m => m.CustWoManNumber),
                        DeskNo = p.Min(m => m.DeskNo),
                        DeskProperty = p.Min(m => m.DeskProperty),
                        DeskRemark = p.Min(m => m.DeskRemark),
                        DiscAmt = p.Sum(m => m.DiscAmt),
                        DiscStr = p.Min(m => m.DiscStr),
                        DiscStrCn = p.Min(m => m.DiscStrCn),
                        Flowno = p.Min(m => m.Flowno),
                        flownoExt = p.Min(m => m.flownoExt),
                        GiveAmt = p.Sum(m => m.GiveAmt),
                        GiveQty = p.Sum(m => m.GiveQty),
                        GrosalAmt = p.Sum(m => m.GrosalAmt),
                        Id = p.Min(m => m.Id),
                        InvoiceFlag = p.Min(m => m.InvoiceFlag),
                        IsDirectDisc = p.Min(m => m.IsDirectDisc),
                        IsInRoom = p.Min(m => m.IsInRoom),
                        Itemseq = p.Min(m => m.Itemseq),
                        OpenDeskDate = p.Min(m => m.OpenDeskDate),
                        OperDate = p.Min(m => m.OperDate),
                        OperId = p.Min(m => m.OperId),
                        OutTradeNo = p.Min(m => m.OutTradeNo),
                        OverAmt = p.Min(m => m.OverAmt),
                        PaidID = p.Min(m => m.PaidID),
                        PaiHao = p.Min(m => m.PaiHao),
                        PayAmt = p.Sum(m => m.PayAmt),
                        PayNoExt = p.Min(m => m.PayNoExt),
                        PayOperId = p.Min(m => m.PayOperId),
                        PayRemark = p.Min(m => m.PayRemark),
                        PayWay = p.Min(m => m.PayWay),
                        PrePayFlag = p.Min(m => m.PrePayFlag),
                        Remark = p.Min(m => m.Remark),
                        RoomNo = p.Min(m => m.RoomNo),
                        RtnFlowNo = p.Min(m => m.RtnFlowNo),
                        SaleAmt = p.Sum(m => m.SaleAmt),
                        SaleMan = p.Min(m => m.SaleMan),
                        SaleQty = p.Sum(m => m.SaleQty),
                        SellWay = p.Min(m => m.SellWay),
                        ShiftFlowNo = p.Min(m => m.ShiftFlowNo),
                        SpDiscAmt = p.Sum(m => m.SpDiscAmt),
                        TId = p.Min(m => m.TId),
                        TimeBand = p.Min(m => m.TimeBand),
                        UploadFlag = p.Min(m => m.UploadFlag),
                        VipNo = p.Min(m => m.VipNo),
                        VoucherNo = p.Min(m => m.VoucherNo),
                        WarehouseID = p.Min(m => m.WarehouseID),
                        WmIncomeAmt = p.Sum(m => m.WmIncomeAmt)
                    }).ToList();

                // The page holds the total, page count and the requested page of merged flow rows.
                // An index past the last page yields an empty Items list.
                return pagingTranpay;
            }
        }

        /// <summary>
        /// 根据班结流水号获取订单支付流水
        /// </summary>
        /// <param name="shiftNo">班结流水号</param>
        /// <returns>订单支付流水集合</returns>
        public List<PosTranPay> GetPosTranPayByShiftNo(string shiftNo)
        {
            // Returns every row recorded under the given ShiftFlowNo, one model per row without
            // merging, or an empty list.
            using (var dataContext = new SQLiteDataContext())
            {
                return dataContext.PosTranpayTable.Where(p => p.ShiftFlowNo == shiftNo)
                    .Select(p => new PosTranPay()
                    {
                        AccDate = p.AccDate,
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = p.AfterDiscAmt,
                        AuthId = p.AuthId,
                        CardNo = p.CardNo,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        CounterNo = p.CounterNo,
                        CustChildNumber = p.CustChildNumber,
                        CustManNumber = p.CustManNumber,
                        CustNumber = p.CustNumber,
                        CustType = p.CustType,
                        CustWoManNumber = p.CustWoManNumber,
                        DeskNo = p.DeskNo,
                        DeskProperty = p.DeskProperty,
                        DeskRemark = p.DeskRemark,
                        DiscAmt = p.DiscAmt,
                        DiscStr = p.DiscStr,
                        DiscStrCn = p.DiscStrCn,
                        Flowno = p.Flowno,
                        flownoExt = p.flownoExt,
                        GiveAmt = p.GiveAmt,
                        GiveQty = p.GiveQty,
                        GrosalAmt = p.GrosalAmt,
                        Id = p.Id,
                        InvoiceFlag = p.InvoiceFlag,
                        IsDirectDisc = p.IsDirectDisc,
                        IsInRoom = p.IsInRoom,
                        Itemseq = p.Itemseq,
                        OpenDeskDate = p.OpenDeskDate,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OutTradeNo = p.OutTradeNo,
                        OverAmt = p.OverAmt,
                        PaidID = p.PaidID,
                        PaiHao = p.PaiHao,
                        PayAmt = p.PayAmt,
                        PayNoExt = p.PayNoExt,
                        PayOperId = p.PayOperId,
                        PayRemark = p.PayRemark,
                        PayWay = p.PayWay,
                        PrePayFlag = p.PrePayFlag,
                        Remark = p.Remark,
                        RoomNo = p.RoomNo,
                        RtnFlowNo = p.RtnFlowNo,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SaleQty = p.SaleQty,
                        SellWay = p.SellWay,
                        ShiftFlowNo = p.ShiftFlowNo,
                        SpDiscAmt = p.SpDiscAmt,
                        TId = p.TId,
                        TimeBand = p.TimeBand,
                        UploadFlag = p.UploadFlag,
                        VipNo = p.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        WmIncomeAmt = p.WmIncomeAmt
                    }).ToList();
            }
        }

        /// <summary>
        /// 获取订单支付流水
        /// </summary>
        /// <param name="flowNos">流水号集合</param>
        /// <returns>订单支付流水集合</returns>
        public List<PosTranPay> GetUpPosTranPayByFlowNos(params string[] flowNos)
        {
            // Loads the rows of several flows in one query.
            using (var dataContext = new SQLiteDataContext())
            {
                // Contains on the params array becomes an IN test in the query. Calling with no
                // arguments passes an empty array, which matches nothing and returns an empty
                // list.
                return dataContext.PosTranpayTable.Where(p => flowNos.Contains(p.Flowno))
                    .Select(p => new PosTranPay()
                    {
                        AccDate = p.AccDate,
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = p.AfterDiscAmt,
                        AuthId = p.AuthId,
                        CardNo = p.CardNo,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        CounterNo = p.CounterNo,
                        CustChildNumber = p.CustChildNumber,
                        CustManNumber = p.CustManNumber,
                        CustNumber = p.CustNumber,
                        CustType = p.CustType,
                        CustWoManNumber = p.CustWoManNumber,
                        DeskNo = p.DeskNo,
                        DeskProperty = p.DeskProperty,
                        DeskRemark = p.DeskRemark,
                        DiscAmt = p.DiscAmt,
                        DiscStr = p.DiscStr,
                        DiscStrCn = p.DiscStrCn,
                        Flowno = p.Flowno,
                        flownoExt = p.flownoExt,
                        GiveAmt = p.GiveAmt,
                        GiveQty = p.GiveQty,
                        GrosalAmt = p.GrosalAmt,
                        Id = p.Id,
                        InvoiceFlag = p.InvoiceFlag,
                        IsDirectDisc = p.IsDirectDisc,
                        IsInRoom = p.IsInRoom,
                        Itemseq = p.Itemseq,
                        OpenDeskDate = p.OpenDeskDate,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OutTradeNo = p.OutTradeNo,
                        OverAmt = p.OverAmt,
                        PaidID = p.PaidID,
                        PaiHao = p.PaiHao,
                        PayAmt = p.PayAmt,
                        PayNoExt = p.PayNoExt,
                        PayOperId = p.PayOperId,
                        PayRemark = p.PayRemark,
                        PayWay = p.PayWay,
                        PrePayFlag = p.PrePayFlag,
                        Remark = p.Remark,
                        RoomNo = p.RoomNo,
                        RtnFlowNo = p.RtnFlowNo,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SaleQty = p.SaleQty,
                        SellWay = p.SellWay,
                        ShiftFlowNo = p.ShiftFlowNo,
                        SpDiscAmt = p.SpDiscAmt,
                        TId = p.TId,
                        TimeBand = p.TimeBand,
                        UploadFlag = p.UploadFlag,
                        VipNo = p.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        WmIncomeAmt = p.WmIncomeAmt
                    }).ToList();
            }
        }

        /// <summary>
        /// 查看班结是否出现异常
        /// </summary>
        /// <param name="shiftNo">班结流水</param>
        /// <returns>异常否</returns>
        public bool IsShift(string shiftNo)
        {
            // Reports a shift as abnormal (true) when any of its rows has SellWay "F", or when it
            // has no row with SellWay "O". It is normal only with at least one "O" row and no "F"
            // row, and a shift number with no rows at all counts as abnormal.
            using (var dataContext = new SQLiteDataContext())
            {
                var isAbnormal = dataContext.PosTranpayTable.Any(p => p.ShiftFlowNo == shiftNo && p.SellWay == "F");
                // The second query runs only when the first found no "F" row.
                if (!isAbnormal)
                {
                    isAbnormal = !dataContext.PosTranpayTable.Any(p => p.ShiftFlowNo == shiftNo && p.SellWay == "O");
                }

                return isAbnormal;
            }
        }

        /// <summary>
        /// 更新已上传
        /// </summary>
        /// <param name="flowNo">流水号</param>
        /// <returns>是否成功</returns>
        public bool SetUpPloadByFlowNos(string flowNo)
        {
            // Marks a flow as uploaded, so GetUpPosTranPayFlowNos stops returning it until
            // RtnPosTranPayByFlowNo resets the flag.
            using (var dataContext = new SQLiteDataContext())
            {
                // Every row of the flow is loaded and updated, not just one, because the upload
                // list groups by Flowno and would keep a flow listed while any of its rows is not
                // "Y".
                foreach (var item in dataContext.PosTranpayTable.Where(p => p.Flowno == flowNo).ToList())
                {
                    item.UploadFlag = "Y";
                }

                // Returns false when the flow number matches no row.
                return dataContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取订单支付流水
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <returns>订单支付流水集合</returns>
        public List<PosTranPay> GetPosTranPayByShift(DateTime beginTime)
        {
            // Returns all rows of the shift that contains the latest "O" row at or before
            // beginTime.
            using (var dataContext = new SQLiteDataContext())
            {
                // Among the "O" rows with OperDate not after beginTime, the one with the highest
                // Id wins, not the one with the latest OperDate. Only its ShiftFlowNo is used
                // afterwards.
                var tranpay = dataContext.PosTranpayTable.Where(p => p.OperDate <= beginTime && p.SellWay == "O")
                    .OrderByDescending(p => p.Id).FirstOrDefault();

                if (tranpay != null)
                {
                    // The result holds every row of that shift, including rows whose OperDate is
                    // after beginTime.
                    return dataContext.PosTranpayTable.Where(p => p.ShiftFlowNo == tranpay.ShiftFlowNo)
                    .Select(p => new PosTranPay()
                    {
                        AccDate = p.AccDate,
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = p.AfterDiscAmt,
                        AuthId = p.AuthId,
                        CardNo = p.CardNo,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        CounterNo = p.CounterNo,
                        CustChildNumber = p.CustChildNumber,
                        CustManNumber = p.CustManNumber,
                        CustNumber = p.CustNumber,
                        CustType = p.CustType,
                        CustWoManNumber = p.CustWoManNumber,
                        DeskNo = p.DeskNo,
                        DeskProperty = p.DeskProperty,
                        DeskRemark = p.DeskRemark,
                        DiscAmt = p.DiscAmt,
                        DiscStr = p.DiscStr,
                        DiscStrCn = p.DiscStrCn,
                        Flowno = p.Flowno,
                        flownoExt = p.flownoExt,
                        GiveAmt = p.GiveAmt,
                        GiveQty = p.GiveQty,
                        GrosalAmt = p.GrosalAmt,
                        Id = p.Id,
                        InvoiceFlag = p.InvoiceFlag,
                        IsDirectDisc = p.IsDirectDisc,
                        IsInRoom = p.IsInRoom,
                        Itemseq = p.Itemseq,
                        OpenDeskDate = p.OpenDeskDate,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OutTradeNo = p.OutTradeNo,
                        OverAmt = p.OverAmt,
                        PaidID = p.PaidID,
                        PaiHao = p.PaiHao,
                        PayAmt = p.PayAmt,
                        PayNoExt = p.PayNoExt,
                        PayOperId = p.PayOperId,
                        PayRemark = p.PayRemark,
                        PayWay = p.PayWay,
                        PrePayFlag = p.PrePayFlag,
                        Remark = p.Remark,
                        RoomNo = p.RoomNo,
                        RtnFlowNo = p.RtnFlowNo,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SaleQty = p.SaleQty,
                        SellWay = p.SellWay,
                        ShiftFlowNo = p.ShiftFlowNo,
                        SpDiscAmt = p.SpDiscAmt,
                        TId = p.TId,
                        TimeBand = p.TimeBand,
                        UploadFlag = p.UploadFlag,
                        VipNo = p.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        WmIncomeAmt = p.WmIncomeAmt
                    }).ToList();
                }

                // Without a qualifying "O" row the caller gets an empty list, never null.
                return new List<PosTranPay>();
            }
        }

        /// <summary>
        /// 获取订单支付流水
        /// </summary>
        /// <param name="flowNo">流水号</param>
        /// <returns>订单支付流水集合</returns>
        public List<PosTranPay> GetPosTranPayByFlowNo(string flowNo)
        {
            // Returns all rows of one flow in stored order, or an empty list.
            using (var dataContext = new SQLiteDataContext())
            {
                return dataContext.PosTranpayTable.Where(p => p.Flowno == flowNo)
                    .Select(p => new PosTranPay()
                    {
                        AccDate = p.AccDate,
                        Account = p.Account,
                        ADiscAuthId = p.ADiscAuthId,
                        AfterDiscAmt = p.AfterDiscAmt,
                        AuthId = p.AuthId,
                        CardNo = p.CardNo,
                        CoinNo = p.CoinNo,
                        CoinRate = p.CoinRate,
                        CounterNo = p.CounterNo,
                        CustChildNumber = p.CustChildNumber,
                        CustManNumber = p.CustManNumber,
                        CustNumber = p.CustNumber,
                        CustType = p.CustType,
                        CustWoManNumber = p.CustWoManNumber,
                        DeskNo = p.DeskNo,
                        DeskProperty = p.DeskProperty,
                        DeskRemark = p.DeskRemark,
                        DiscAmt = p.DiscAmt,
                        DiscStr = p.DiscStr,
                        DiscStrCn = p.DiscStrCn,
                        Flowno = p.Flowno,
                        flownoExt = p.flownoExt,
                        GiveAmt = p.GiveAmt,
                        GiveQty = p.GiveQty,
                        GrosalAmt = p.GrosalAmt,
                        Id = p.Id,
                        InvoiceFlag = p.InvoiceFlag,
                        IsDirectDisc = p.IsDirectDisc,
                        IsInRoom = p.IsInRoom,
                        Itemseq = p.Itemseq,
                        OpenDeskDate = p.OpenDeskDate,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OutTradeNo = p.OutTradeNo,
                        OverAmt = p.OverAmt,
                        PaidID = p.PaidID,
                        PaiHao = p.PaiHao,
                        PayAmt = p.PayAmt,
                        PayNoExt = p.PayNoExt,
                        PayOperId = p.PayOperId,
                        PayRemark = p.PayRemark,
                        PayWay = p.PayWay,
                        PrePayFlag = p.PrePayFlag,
                        Remark = p.Remark,
                        RoomNo = p.RoomNo,
                        RtnFlowNo = p.RtnFlowNo,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SaleQty = p.SaleQty,
                        SellWay = p.SellWay,
                        ShiftFlowNo = p.ShiftFlowNo,
                        SpDiscAmt = p.SpDiscAmt,
                        TId = p.TId,
                        TimeBand = p.TimeBand,
                        UploadFlag = p.UploadFlag,
                        VipNo = p.VipNo,
                        VoucherNo = p.VoucherNo,
                        WarehouseID = p.WarehouseID,
                        WmIncomeAmt = p.WmIncomeAmt
                    }).ToList();
            }
        }

        /// <summary>
        /// 获取订单支付流水
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns>订单支付流水集合</returns>
        public List<PosTranPay> GetPosTranPayByBeginTime(DateTime beginTime, DateTime endTime)
        {
            // Selects rows by accounting day, comparing the AccDate text with both bounds as
            // strings.
            using (var dataContext = new SQLiteDataContext())
            {
                // Both bounds are cut to the day, so the time parts of beginTime and endTime have
                // no effect. Zero-padded yyyy-MM-dd strings sort the same way as the dates they
                // show, which makes the string comparison work as a date comparison.
                var begin = beginTime.ToString("yyyy-MM-dd");
                var end = endTime.ToString("yyyy-MM-dd");

                // CompareTo is translated into a string comparison in the query, and both ends are
                // inclusive. A row matches by calendar day only when AccDate holds the same
                // yyyy-MM-dd form. A longer value on the end day, such as one with a time suffix,
                // sorts after end and is left out.
                return dataContext.PosTranpayTable.Where(p => p.AccDate.CompareTo(begin) >= 0 &&
                        p.AccDate.CompareTo(end) <= 0).Select(p => new PosTranPay()
                        {
                            AccDate = p.AccDate,
                            Account = p.Account,
                            ADiscAuthId = p.ADiscAuthId,
                            AfterDiscAmt = p.AfterDiscAmt,
                            AuthId = p.AuthId,
                            CardNo = p.CardNo,
                            CoinNo = p.CoinNo,
                            CoinRate = p.CoinRate,
                            CounterNo = p.CounterNo,
                            CustChildNumber = p.CustChildNumber,
                            CustManNumber = p.CustManNumber,
                            CustNumber = p.CustNumber,
                            CustType = p.CustType,
                            CustWoManNumber = p.CustWoManNumber,
                            DeskNo = p.DeskNo,
                            DeskProperty = p.DeskProperty,
                            DeskRemark = p.DeskRemark,
                            DiscAmt = p.DiscAmt,
                            DiscStr = p.DiscStr,
                            DiscStrCn = p.DiscStrCn,
                            Flowno = p.Flowno,
                            flownoExt = p.flownoExt,
                            GiveAmt = p.GiveAmt,
                            GiveQty = p.GiveQty,
                            GrosalAmt = p.GrosalAmt,
                            Id = p.Id,
                            InvoiceFlag = p.InvoiceFlag,
                            IsDirectDisc = p.IsDirectDisc,
                            IsInRoom = p.IsInRoom,
                            Itemseq = p.Itemseq,
                            OpenDeskDate = p.OpenDeskDate,
                            OperDate = p.OperDate,
                            OperId = p.OperId,
                            OutTradeNo = p.OutTradeNo,
                            OverAmt = p.OverAmt,
                            PaidID = p.PaidID,
                            PaiHao = p.PaiHao,
                            PayAmt = p.PayAmt,
                            PayNoExt = p.PayNoExt,
                            PayOperId = p.PayOperId,
                            PayRemark = p.PayRemark,
                            PayWay = p.PayWay,
                            PrePayFlag = p.PrePayFlag,
                            Remark = p.Remark,
                            RoomNo = p.RoomNo,
                            RtnFlowNo = p.RtnFlowNo,
                            SaleAmt = p.SaleAmt,
                            SaleMan = p.SaleMan,
                            SaleQty = p.SaleQty,
                            SellWay = p.SellWay,
                            ShiftFlowNo = p.ShiftFlowNo,
                            SpDiscAmt = p.SpDiscAmt,
                            TId = p.TId,
                            TimeBand = p.TimeBand,
                            UploadFlag = p.UploadFlag,
                            VipNo = p.VipNo,
                            VoucherNo = p.VoucherNo,
                            WarehouseID = p.WarehouseID,
                            WmIncomeAmt = p.WmIncomeAmt
                        }).ToList();
            }
        }

        /// <summary>
        /// 分页获取未上传流水号
        /// </summary>
        /// <param name="queryParams">查询条件</param>
        /// <returns>分页数据</returns>
        public Page<string> GetUpPosTranPayFlowNos(QueryParams queryParams)
        {
            // Pages through the flow numbers that still have rows whose UploadFlag is not "Y".
            // These are the flows waiting for upload, and SetUpPloadByFlowNos removes them from
            // this list.
            using (var dataContext = new SQLiteDataContext())
            {
                // Rows are grouped by Flowno, so a flow counts once however many rows it has. Each
                // group keeps its highest Id, and the page is ordered by that Id ascending, so the
                // flows written earliest come first. Only the flow numbers are returned. The same
                // grouping is built twice, once for the count and once for the page.
                Page<string> pagingPackage = new Page<string>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };

                //查询条件返回记录数总和
                pagingPackage.Total = dataContext.PosTranpayTable.Where(q => q.UploadFlag != "Y")
                    .GroupBy(q => q.Flowno)
                    .Select(p => new
                    {
                        FlowNo = p.Key,
                        Id = p.Max(m => m.Id)
                    }).Count();

                //计算总页数
                pagingPackage.PageCount = pagingPackage.Total / pagingPackage.PageSize;
                // Rounds up as in GetPosTranPayPaging: Total 5 with PageSize 2 gives 5 / 2 = 2,
                // and the remainder 1 makes 3 pages.
                if (pagingPackage.Total % pagingPackage.PageSize != 0)
                {
                    pagingPackage.PageCount++;
                }

                //查询当前页数据
                pagingPackage.Items = dataContext.PosTranpayTable.Where(q => q.UploadFlag != "Y")
                    .GroupBy(q => q.Flowno)
                    .Select(p => new
                    {
                        FlowNo = p.Key,
                        Id = p.Max(m => m.Id)
                    }).OrderBy(p => p.Id).Skip((queryParams.Index - 1) * queryParams.Size)
                    .Take(queryParams.Size).Select(p => p.FlowNo).ToList();

                // Items holds at most Size flow numbers. An Index past the last page gives an
                // empty list while Total still reports every pending flow.
                return pagingPackage;
            }
        }
    }
}
