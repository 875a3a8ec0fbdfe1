/*
 * Stores shift handover rows in a SQLite context and reads them back in three shapes: a page of
 * flow numbers still awaiting upload, a page of one aggregated summary per flow number, and the
 * full rows for a set of numbers. Each method opens its own SQLiteDataContext and disposes it
 * before returning, so calls share no state and the returned models are detached copies. Several
 * rows may share one Flowno, which is why both paging methods group by it. The pending listing
 * skips rows whose ShiftUpdateFlag is "Y", the value SetUpPloadByFlowNos writes to every row of a
 * number, so marking a number removes it from later pending pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Data.Entity;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 交班
    /// </summary>
    public class ShiftRepository
    {
        /// <summary>
        /// 新增交班
        /// </summary>
        /// <param name="shift"></param>
        /// <returns></returns>
        public bool AddShift(IModuleServices.CookbookOrder.Models.Shift shift)
        {
            // The new entity is only added to this short-lived context; nothing reaches the
            // database until SaveChanges below, and the context is disposed whether that succeeds
            // or throws.
            using (SQLiteDataContext ctx = new SQLiteDataContext())
            {
                // Copies the service model field by field into a new entity. A null shift throws
                // NullReferenceException on the first property read, before anything is added.
                ctx.ShiftTable.Add(new DataAccess.CookbookOrder.Entities.Shift()
                {
                    Accdate = shift.AccDate,//会计
                    Account = shift.Account,//账号
                    AgentAmt = shift.AgentAmt,//代金金额
                    BTime = shift.BTime,//开始时间
                    CardAddAmt = shift.CardAddAmt,//会员卡赠送金额
                    CardAddCnt = shift.CardAddCnt,//会员卡赠送数量
                    CardRealAmt = shift.CardRealAmt,//会员卡券销售金额
                    CardRealRtnAmt = shift.CardRealRtnAmt,//会员卡券销售退货金额
                    CardRtnAmt = shift.CardRtnAmt,//会员卡券退货总金额
                    CardRtnCnt = shift.CardRtnCnt,//会员卡券退货数量
                    CashierId = shift.CashierId,
                    CustChildNumber = shift.CustChildNumber,//儿童人数
                    CustManNumber = shift.CustManNumber,//男性人数
                    CustNumber = shift.CustNumber,//客流
                    CustWoManNumber = shift.CustWoManNumber,//女性人数
                    DiscAmt = shift.DiscAmt,//折扣金额
                    ETime = shift.ETime,//结束时间
                    FkCount = shift.FkCount,//付款人数
                    Flowno = shift.Flowno,//交班号
                    GiveAmt = shift.GiveAmt,//赠送金额
                    GrosalAmt = shift.GrosalAmt,//规格销售总金额
                    LkCount = shift.LkCount,//连卡销售人数
                    MaxFlowNo = shift.MaxFlowNo,//结束流水号
                    MeCnt = shift.MeCnt,
                    MinFlowNo = shift.MinFlowNo,//开始流水号
                    OperDate = shift.OperDate,//操作日期
                    OverAmt = shift.OverAmt,//溢出金额
                    PaidInAmt = shift.PaidInAmt,//入账金额
                    PaidOutAmt = shift.PaidOutAmt,//出帐金额
                    PayAmt = shift.PayAmt,//付款总金额
                    payCnt = shift.payCnt,//付款总人数
                    PayWay = shift.PayWay,//付款方式
                    RealRmbAmt = shift.RealRmbAmt,//实收金额
                    Remark = shift.Remark,//备注
                    RtnAmt = shift.RtnAmt,//退菜总金额
                    SaleAmt = shift.SaleAmt,//销售总金额
                    ShiftAmt = shift.ShiftAmt,//交班总金额
                    ShiftUpdateFlag = shift.ShiftUpdateFlag,//是否已上传
                    TId = shift.TId,
                    TimeBand = shift.TimeBand,//时段
                    TkCount = shift.TkCount,//退货人数
                    TranInCount = shift.TranInCount,//转入人数
                    TranOutCount = shift.TranOutCount,//转出人数
                    UniqueID = shift.UniqueID,
                    UploadFlag = shift.UploadFlag,//是否需要上传
                    WarehouseID = shift.WarehouseID
                });


                // SaveChanges returns how many entries it wrote, so true means the row was
                // inserted; a database failure surfaces as an exception rather than false.
                return ctx.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 分页获取交班记录
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Page<string> GetShiftByFlowNos(QueryParams queryParams)
        {
            using (SQLiteDataContext ctx = new SQLiteDataContext())
            {
                // PageIndex is treated as 1-based by the Skip below: Index 1 skips nothing, while
                // Index 0 gives a negative skip count.
                Page<string> page = new Page<string>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size,
                    
                };

                // Reduces the pending rows to one entry per flow number, carrying that number's
                // largest Id so numbers can be ordered by their most recent row.
                var q = ctx.ShiftTable.Where(q1=>q1.ShiftUpdateFlag!="Y")
                    .GroupBy(p => p.Flowno)
                    .Select(p => new { FlowNo = p.Key, Id = p.Max(m => m.Id) });//返回每个交班号的最大ID号
                // Total counts distinct pending flow numbers, not rows: three rows under one
                // number count once.
                page.Total = q.Count();
                // Rounds up by integer division plus a remainder check, for example Total 23 and
                // Size 10 give 2, then 3 because 23 % 10 is 3; Total 0 gives 0 pages, and Size 0
                // throws DivideByZeroException.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount++;
                }
                // Ascending by largest Id puts the oldest pending numbers first, and only the
                // numbers themselves are returned. With Index 3 and Size 10, entries 21 to 30 are
                // taken.
                page.Items = q.OrderBy(p => p.Id).Skip((queryParams.Index - 1) * queryParams.Size)
                    .Take(queryParams.Size).Select(p => p.FlowNo)
                    .ToList();
                return page;
            }
        }

        /// <summary>
        /// Returns a page of aggregated summaries, one per flow number, covering every row whether
        /// uploaded or not, with the newest number (largest Id) first. Totals and paging use the
        /// same rules as the pending listing: Index is 1-based and the page count is rounded up.
        /// </summary>
        public Page<IModuleServices.CookbookOrder.Models.Shift> GetShiftPageByFlowNos(QueryParams queryParams)
        {
            using (SQLiteDataContext ctx = new SQLiteDataContext())
            {
                Page<IModuleServices.CookbookOrder.Models.Shift> page = new Page<IModuleServices.CookbookOrder.Models.Shift>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size,

                };
                // The grouping must be ordered before Skip, since LINQ to Entities rejects Skip on
                // unordered input; ordering by each group's largest Id keeps pages stable as
                // numbers are added.
                var t = ctx.ShiftTable.Select(q => q)
                    .GroupBy(p => p.Flowno)
                    .OrderByDescending(p=>p.Max(m=>m.Id));
                
                // Total counts distinct shift numbers, not rows, and is set before PageCount.
                page.Total = t.Count();
                // Rounds up as in the pending listing, so a partial last page still counts.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount++;
                }
                // AgentAmt and the six card fields are summed across the rows of a number, while
                // every other field takes its own maximum, strings included. Example: two rows
                // with AgentAmt 5 and 7 give 12, but DiscAmt 3 and 4 give 4. Because each Max is
                // taken independently, one summary's fields can come from different rows.
                page.Items = t
                   .Skip((queryParams.Index - 1) * queryParams.Size)
                   .Take(queryParams.Size).Select(p => new IModuleServices.CookbookOrder.Models.Shift()
                   {
                       AccDate = p.Max(m => m.Accdate),//会计
                       Account = p.Max(m => m.Account),//账号
                       AgentAmt = p.Sum(m => m.AgentAmt),//代金金额
                       BTime = p.Max(m => m.BTime),//开始时间
                       CardAddAmt = p.Sum(m => m.CardAddAmt),//会员卡赠送金额
                       CardAddCnt = p.Sum(m => m.CardAddCnt),//会员卡赠送数量
                       CardRealAmt = p.Sum(m => m.CardRealAmt),//会员卡券销售金额
                       CardRealRtnAmt = p.Sum(m => m.CardRealRtnAmt),//会员卡券销售退货金额
                       CardRtnAmt = p.Sum(m => m.CardRtnAmt),//会员卡券退货总金额
                       CardRtnCnt = p.Sum(m => m.CardRtnCnt),//会员卡券退货数量
                       CashierId = p.Max(m => m.CashierId),
                       CustChildNumber = p.Max(m => m.CustChildNumber),//儿童人数
                       CustManNumber = p.Max(m => m.CustManNumber),//男性人数
                       CustNumber = p.Max(m => m.CustNumber),//客流
                       CustWoManNumber = p.Max(m => m.CustWoManNumber),//女性人数
                       DiscAmt = p.Max(m => m.DiscAmt),//折扣金额
                       ETime = p.Max(m => m.ETime),//结束时间
                       FkCount = p.Max(m => m.FkCount),//付款人数
                       Flowno = p.Key,//交班号
                       GiveAmt = p.Max(m => m.GiveAmt),//赠送金额
                       GrosalAmt = p.Max(m => m.GrosalAmt),//规格销售总金额
                       LkCount = p.Max(m => m.LkCount),//连卡销售人数
                       MaxFlowNo = p.Max(m => m.MaxFlowNo),//结束流水号
                       MeCnt = p.Max(m => m.MeCnt),
                       MinFlowNo = p.Max(m => m.MinFlowNo),//开始流水号
                       OperDate = p.Max(m => m.OperDate),//操作日期
                       OverAmt = p.Max(m => m.OverAmt),//溢出金额
                       PaidInAmt = p.Max(m => m.PaidInAmt),//入账金额
                       PaidOutAmt = p.Max(m => m.PaidOutAmt),//出帐金额
                       PayAmt = p.Max(m => m.PayAmt),//付款总金额
                       payCnt = p.Max(m => m.payCnt),//付款总人数
                       PayWay = p.Max(m => m.PayWay),//付款方式
                       RealRmbAmt = p.Max(m => m.RealRmbAmt),//实收金额
                       Remark = p.Max(m => m.Remark),//备注
                       RtnAmt = p.Max(m => m.RtnAmt),//退菜总金额
                       SaleAmt = p.Max(m => m.SaleAmt),//销售总金额
                       ShiftAmt = p.Max(m => m.ShiftAmt),//交班总金额
                       ShiftUpdateFlag = p.Max(m => m.ShiftUpdateFlag) ,//是否已上传
                       TId = p.Max(m => m.TId),
                       TimeBand = p.Max(m => m.TimeBand),//时段
                       TkCount = p.Max(m => m.TkCount),//退货人数
                       TranInCount = p.Max(m => m.TranInCount),//转入人数
                       TranOutCount = p.Max(m => m.TranOutCount),//转出人数
                       UniqueID = p.Max(m => m.UniqueID),
                       UploadFlag = p.Max(m => m.UploadFlag),//是否需要上传
                       WarehouseID = p.Max(m => m.WarehouseID)
                   }).ToList();
                return page;
            }

        }
        /// <summary>
        /// 按交班号批量查询记录
        /// </summary>
        /// <param name="shiftNos"></param>
        /// <returns></returns>
        public List<IModuleServices.CookbookOrder.Models.Shift> GetShiftByFlowNos(params string[] shiftNos)
        {
            // Returns one model per matching row, not per number, so a number stored in several
            // rows appears several times. No ordering is applied, duplicate numbers in shiftNos
            // add nothing, and an empty array yields an empty list.
            using (SQLiteDataContext ctx = new SQLiteDataContext())
            {
                // Contains over the captured array is translated into a database-side membership
                // test, so filtering happens in the query rather than in memory.
                return ctx.ShiftTable.Where(p => shiftNos.Contains(p.Flowno))
                    .Select(p => new IModuleServices.CookbookOrder.Models.Shift()
                    {
                        AccDate = p.Accdate,//会计
                        Account = p.Account,//账号
                        AgentAmt = p.AgentAmt,//代金金额
                        BTime = p.BTime,//开始时间
                        CardAddAmt = p.CardAddAmt,//会员卡赠送金额
                        CardAddCnt = p.CardAddCnt,//会员卡赠送数量
                        CardRealAmt = p.CardRealAmt,//会员卡券销售金额
                        CardRealRtnAmt = p.CardRealRtnAmt,//会员卡券销售退货金额
                        CardRtnAmt = p.CardRtnAmt,//会员卡券退货总金额
                        CardRtnCnt = p.CardRtnCnt,//会员卡券退货数量
                        CashierId = p.CashierId,
                        CustChildNumber = p.CustChildNumber,//儿童人数
                        CustManNumber = p.CustManNumber,//男性人数
                        CustNumber = p.CustNumber,//客流
                        CustWoManNumber = p.CustWoManNumber,//女性人数
                        DiscAmt = p.DiscAmt,//折扣金额
                        ETime = p.ETime,//结束时间
                        FkCount = p.FkCount,//付款人数
                        Flowno = p.Flowno,//交班号
                        GiveAmt = p.GiveAmt,//赠送金额
                        GrosalAmt = p.GrosalAmt,//规格销售总金额
                        LkCount = p.LkCount,//连卡销售人数
                        MaxFlowNo = p.MaxFlowNo,//结束流水号
                        MeCnt = p.MeCnt,
                        MinFlowNo = p.MinFlowNo,//开始流水号
                        OperDate = p.OperDate,//操作日期
                        OverAmt = p.OverAmt,//溢出金额
                        PaidInAmt = p.PaidInAmt,//入账金额
                        PaidOutAmt = p.PaidOutAmt,//出帐金额
                        PayAmt = p.PayAmt,//付款总金额
                        payCnt = p.payCnt,//付款总人数
                        PayWay = p.PayWay,//付款方式
                        RealRmbAmt = p.RealRmbAmt,//实收金额
                        Remark = p.Remark,//备注
                        RtnAmt = p.RtnAmt,//退菜总金额
                        SaleAmt = p.SaleAmt,//销售总金额
                        ShiftAmt = p.ShiftAmt,//交班总金额
                        ShiftUpdateFlag = p.ShiftUpdateFlag,//是否已上传
                        TId = p.TId,
                        TimeBand = p.TimeBand,//时段
                        TkCount = p.TkCount,//退货人数
                        TranInCount = p.TranInCount,//转入人数
                        TranOutCount = p.TranOutCount,//转出人数
                        UniqueID = p.UniqueID,
                        UploadFlag = p.UploadFlag,//是否需要上传
                        WarehouseID = p.WarehouseID
                    }).ToList();
            }
        }

        /// <summary>
        /// 标记交班已上传
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool SetUpPloadByFlowNos(string flowNo)
        {
            // Each call opens its own context, so the flag change below is saved independently of
            // any other repository call.
            using (SQLiteDataContext ctx = new SQLiteDataContext())
            {
                // Loads every row sharing the number, so all of them are marked together; rows
                // under other numbers are untouched.
                var shifts = ctx.ShiftTable.Where(p => p.Flowno == flowNo).ToList();
                foreach (var shift in shifts)
                {
                    // "Y" is the exact value the pending listing filters out, so a number
                    // disappears from it once all its rows carry it.
                    shift.ShiftUpdateFlag = "Y";
                }
                // When no rows match flowNo nothing is modified and SaveChanges returns 0, so the
                // method reports false instead of throwing.
                return ctx.SaveChanges() > 0;
            }
        }
    }
}
