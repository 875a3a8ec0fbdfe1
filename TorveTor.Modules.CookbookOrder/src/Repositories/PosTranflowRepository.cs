/*
 * Stores and reads sales flow rows in a local SQLite table, translating between the service model
 * PosTranflow and the data-access entity of the same name. Every method opens its own
 * SQLiteDataContext in a using block and disposes it before returning, so no context or tracked
 * entity is shared between calls and the methods can be called in any order. Writing replaces all
 * rows of one Flowno, and a second write path flips the Uploadflag of those rows back to "N". Four
 * reads filter by Flowno, ShiftFlowno, a set of Flownos or an AccDate range and copy the same
 * property list into new model objects. One more read returns the largest TId stored.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields; the same property list is copied by hand in five places, so a property
    /// added to both PosTranflow types must be added to the insert mapping and to all four read
    /// projections, or it will silently stay at its default value on that path.
    /// </summary>
    public class PosTranflowRepository
    {
        /// <summary>
        /// 新增消费流水账
        /// </summary>
        /// <param name="posTranFlowHDs"></param>
        /// <returns></returns>
        public bool AddPosTranflow(List<PosTranflow> posTranFlowHDs)
        {
            // The context lives only for this call, so the delete and the insert below are queued
            // on it and reach the database through the single SaveChanges at the end.
            using (var context = new SQLiteDataContext())
            {
                // Only the first element's Flowno decides which stored rows are deleted; rows
                // later in the list that carry another Flowno are inserted without their older
                // rows being removed. With an empty list flowno is null and nothing is added.
                var flowno = posTranFlowHDs.Select(p => p.Flowno).FirstOrDefault();
                // Loads the existing rows into the context because RemoveRange works on tracked
                // entities; ToList runs the query now so the removal list is fixed before new rows
                // are added.
                var oldPosTranflows = context.PosTranflowTable.Where(p => p.Flowno == flowno).ToList();
                // Removing before adding makes a repeat call with the same bill behave as a
                // replace rather than appending a second copy of every line. For example, saving
                // three lines, then saving the same bill again with four lines, leaves four rows
                // for that Flowno.
                context.PosTranflowTable.RemoveRange(oldPosTranflows);
                // Each model object becomes a new entity with every listed value copied as given,
                // including Id and TId, so the caller decides the key values written to the table.
                context.PosTranflowTable.AddRange(posTranFlowHDs.Select(p => new DataAccess.CookbookOrder.Entities.PosTranflow()
                {
                    Account = p.Account,
                    AccDate = p.AccDate,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthID = p.AuthID,
                    AvPrice = p.AvPrice,
                    BCatno = p.BCatno,
                    BeforeDiscAmt = p.BeforeDiscAmt,
                    CutTcAmt = p.CutTcAmt,
                    DCAmt = p.DCAmt,
                    DCAmtCn = p.DCAmtCn,
                    DCMan = p.DCMan,
                    Deskno = p.Deskno,
                    DeskProperty = p.DeskProperty,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FlownoExt = p.FlownoExt,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FWAmt = p.FWAmt,
                    FWAmtCn = p.FWAmtCn,
                    Id = p.Id,
                    IsDirectDisc = p.IsDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    JsDZAmt = p.JsDZAmt,
                    JsMan = p.JsMan,
                    JsManDZ = p.JsManDZ,
                    JsTcAmt = p.JsTcAmt,
                    JsTcCn = p.JsTcCn,
                    LdRtnQty = p.LdRtnQty,
                    OpenDeskDate = p.OpenDeskDate,
                    operDate = p.operDate,
                    OperId = p.OperId,
                    OrgSuitDetail = p.OrgSuitDetail,
                    orgUnitPrice = p.orgUnitPrice,
                    Pluno = p.Pluno,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SCatno = p.SCatno,
                    SellWay = p.SellWay,
                    ShiftFlowno = p.ShiftFlowno,
                    SpDiscAmt = p.SpDiscAmt,
                    SpDiscType = p.SpDiscType,
                    SpMemberPrice = p.SpMemberPrice,
                    SpUnitQty = p.SpUnitQty,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    TmpPluName = p.TmpPluName,
                    TXAmt = p.TXAmt,
                    TXAmtCn = p.TXAmtCn,
                    TXMan = p.TXMan,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    ZlMan = p.ZlMan,
                    ZlTcAmt = p.ZlTcAmt
                }));
                // True when at least one row was deleted or inserted; a call that neither deletes
                // nor inserts anything returns false.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据消费流水账单号更改上传标志，等待重新上传
        /// </summary>
        /// <param name="sourceFlowNo"></param>
        /// <param name="rtnFlowNo"></param>
        /// <returns></returns>
        public bool RtnPosTranFlowByFlowNo(string sourceFlowNo, string rtnFlowNo)
        {
            // Separate context from the other methods, so entities loaded here are tracked only
            // for this update and then discarded.
            using (var context = new SQLiteDataContext())
            {
                // Selects rows by the source bill number only; rtnFlowNo does not take part in the
                // filter or the update.
                var posTranFlows = context.PosTranflowTable.Where(p => p.Flowno == sourceFlowNo).ToList();
                // Every line of the bill is updated, not just one, so the whole bill goes back to
                // the same upload state together.
                foreach (var item in posTranFlows)
                {
                    // Modifies the tracked entities in place; the change reaches the database only
                    // through the SaveChanges call that follows.
                    item.Uploadflag = "N";
                }
                // If no row has the given Flowno the loop runs zero times, nothing is saved and
                // the method returns false.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据账单号获取消费流水账
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public List<PosTranflow> GetPosTranFlowByFlowNo(string flowNo)
        {
            // The context is disposed when this block ends, so the query below must be fully run
            // before that point.
            using (var context = new SQLiteDataContext())
            {
                // The Select builds model objects inside the query and ToList executes it while
                // the context is still open; returning the query without ToList would hand the
                // caller a query bound to a disposed context. No matching rows gives an empty
                // list, never null.
                return context.PosTranflowTable.Where(p => p.Flowno == flowNo).Select(p => new PosTranflow()
                {
                    Account = p.Account,
                    AccDate = p.AccDate,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthID = p.AuthID,
                    AvPrice = p.AvPrice,
                    BCatno = p.BCatno,
                    BeforeDiscAmt = p.BeforeDiscAmt,
                    CutTcAmt = p.CutTcAmt,
                    DCAmt = p.DCAmt,
                    DCAmtCn = p.DCAmtCn,
                    DCMan = p.DCMan,
                    Deskno = p.Deskno,
                    DeskProperty = p.DeskProperty,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FlownoExt = p.FlownoExt,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FWAmt = p.FWAmt,
                    FWAmtCn = p.FWAmtCn,
                    Id = p.Id,
                    IsDirectDisc = p.IsDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    JsDZAmt = p.JsDZAmt,
                    JsMan = p.JsMan,
                    JsManDZ = p.JsManDZ,
                    JsTcAmt = p.JsTcAmt,
                    JsTcCn = p.JsTcCn,
                    LdRtnQty = p.LdRtnQty,
                    OpenDeskDate = p.OpenDeskDate,
                    operDate = p.operDate,
                    OperId = p.OperId,
                    OrgSuitDetail = p.OrgSuitDetail,
                    orgUnitPrice = p.orgUnitPrice,
                    Pluno = p.Pluno,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SCatno = p.SCatno,
                    SellWay = p.SellWay,
                    ShiftFlowno = p.ShiftFlowno,
                    SpDiscAmt = p.SpDiscAmt,
                    SpDiscType = p.SpDiscType,
                    SpMemberPrice = p.SpMemberPrice,
                    SpUnitQty = p.SpUnitQty,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    TmpPluName = p.TmpPluName,
                    TXAmt = p.TXAmt,
                    TXAmtCn = p.TXAmtCn,
                    TXMan = p.TXMan,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    ZlMan = p.ZlMan,
                    ZlTcAmt = p.ZlTcAmt
                }).ToList();
            }
        }

        /// <summary>
        /// 根据shiftflowNo获取消费流水账
        /// </summary>
        /// <param name="shiftflowNo"></param>
        /// <returns></returns>
        public List<PosTranflow> GetPosTranFlowByShiftFlowNo(string shiftflowNo)
        {
            // Own short-lived context, as in the other reads; results are detached copies, so
            // changing them does not alter the table.
            using (var context = new SQLiteDataContext())
            {
                // Filters on ShiftFlowno instead of Flowno, so the result can span many bills, one
                // row per stored line; the projection is the same copy used by the Flowno read and
                // ToList runs it before the context is disposed.
                return context.PosTranflowTable.Where(p => p.ShiftFlowno == shiftflowNo).Select(p => new PosTranflow()
                {
                    Account = p.Account,
                    AccDate = p.AccDate,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthID = p.AuthID,
                    AvPrice = p.AvPrice,
                    BCatno = p.BCatno,
                    BeforeDiscAmt = p.BeforeDiscAmt,
                    CutTcAmt = p.CutTcAmt,
                    DCAmt = p.DCAmt,
                    DCAmtCn = p.DCAmtCn,
                    DCMan = p.DCMan,
                    Deskno = p.Deskno,
                    DeskProperty = p.DeskProperty,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FlownoExt = p.FlownoExt,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FWAmt = p.FWAmt,
                    FWAmtCn = p.FWAmtCn,
                    Id = p.Id,
                    IsDirectDisc = p.IsDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    JsDZAmt = p.JsDZAmt,
                    JsMan = p.JsMan,
                    JsManDZ = p.JsManDZ,
                    JsTcAmt = p.JsTcAmt,
                    JsTcCn = p.JsTcCn,
                    LdRtnQty = p.LdRtnQty,
                    OpenDeskDate = p.OpenDeskDate,
                    operDate = p.operDate,
                    OperId = p.OperId,
                    OrgSuitDetail = p.OrgSuitDetail,
                    orgUnitPrice = p.orgUnitPrice,
                    Pluno = p.Pluno,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SCatno = p.SCatno,
                    SellWay = p.SellWay,
                    ShiftFlowno = p.ShiftFlowno,
                    SpDiscAmt = p.SpDiscAmt,
                    SpDiscType = p.SpDiscType,
                    SpMemberPrice = p.SpMemberPrice,
                    SpUnitQty = p.SpUnitQty,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    TmpPluName = p.TmpPluName,
                    TXAmt = p.TXAmt,
                    TXAmtCn = p.TXAmtCn,
                    TXMan = p.TXMan,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    ZlMan = p.ZlMan,
                    ZlTcAmt = p.ZlTcAmt
                }).ToList();
            }
        }


        /// <summary>
        /// 根据账单号集合获取待上传的消费流水账
        /// </summary>
        /// <param name="flowNos"></param>
        /// <returns></returns>
        public List<PosTranflow> GetUpPosTranFlowByFlowNos(params string[] flowNos)
        {
            // Like the other reads, the context is created and disposed here, and the returned
            // list holds new model objects rather than tracked entities.
            using (var context = new SQLiteDataContext())
            {
                // flowNos.Contains(p.Flowno) matches a row whose Flowno equals any of the passed
                // numbers, so one query serves many bills; with params a caller may pass single
                // strings or an array, and an empty array matches no row and yields an empty list.
                return context.PosTranflowTable.Where(p => flowNos.Contains(p.Flowno)).Select(p => new PosTranflow()
                {
                    Account = p.Account,
                    AccDate = p.AccDate,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthID = p.AuthID,
                    AvPrice = p.AvPrice,
                    BCatno = p.BCatno,
                    BeforeDiscAmt = p.BeforeDiscAmt,
                    CutTcAmt = p.CutTcAmt,
                    DCAmt = p.DCAmt,
                    DCAmtCn = p.DCAmtCn,
                    DCMan = p.DCMan,
                    Deskno = p.Deskno,
                    DeskProperty = p.DeskProperty,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FlownoExt = p.FlownoExt,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FWAmt = p.FWAmt,
                    FWAmtCn = p.FWAmtCn,
                    Id = p.Id,
                    IsDirectDisc = p.IsDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    JsDZAmt = p.JsDZAmt,
                    JsMan = p.JsMan,
                    JsManDZ = p.JsManDZ,
                    JsTcAmt = p.JsTcAmt,
                    JsTcCn = p.JsTcCn,
                    LdRtnQty = p.LdRtnQty,
                    OpenDeskDate = p.OpenDeskDate,
                    operDate = p.operDate,
                    OperId = p.OperId,
                    OrgSuitDetail = p.OrgSuitDetail,
                    orgUnitPrice = p.orgUnitPrice,
                    Pluno = p.Pluno,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SCatno = p.SCatno,
                    SellWay = p.SellWay,
                    ShiftFlowno = p.ShiftFlowno,
                    SpDiscAmt = p.SpDiscAmt,
                    SpDiscType = p.SpDiscType,
                    SpMemberPrice = p.SpMemberPrice,
                    SpUnitQty = p.SpUnitQty,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    TmpPluName = p.TmpPluName,
                    TXAmt = p.TXAmt,
                    TXAmtCn = p.TXAmtCn,
                    TXMan = p.TXMan,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    ZlMan = p.ZlMan,
                    ZlTcAmt = p.ZlTcAmt
                }).ToList();
            }
        }


        /// <summary>
        /// 根据日期范围查询消费流水账数据
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public List<PosTranflow> GetPosTranflowByBeginTime(DateTime beginTime, DateTime endTime)
        {
            // Single context for the range query; the formatted bounds are computed before the
            // query runs.
            using (var context = new SQLiteDataContext())
            {
                // Formatting as a zero-padded year, month and day string drops the time of day, so
                // any moment within the begin day includes that whole day.
                var begin = beginTime.ToString("yyyy-MM-dd");
                // The end bound is also reduced to its day, so rows whose AccDate equals that day
                // string still pass the less-or-equal test below.
                var end = endTime.ToString("yyyy-MM-dd");
                // AccDate is a string here, so the range is a string comparison; it follows
                // calendar order only because the bounds use the fixed-width yyyy-MM-dd layout,
                // where comparing character by character gives the same order as comparing dates.
                // Both ends are inclusive, and a begin later than the end matches no row.
                return context.PosTranflowTable.Where(p => p.AccDate.CompareTo(begin) >= 0 && p.AccDate.CompareTo(end) <= 0).Select(p => new PosTranflow()
                {
                    Account = p.Account,
                    AccDate = p.AccDate,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthID = p.AuthID,
                    AvPrice = p.AvPrice,
                    BCatno = p.BCatno,
                    BeforeDiscAmt = p.BeforeDiscAmt,
                    CutTcAmt = p.CutTcAmt,
                    DCAmt = p.DCAmt,
                    DCAmtCn = p.DCAmtCn,
                    DCMan = p.DCMan,
                    Deskno = p.Deskno,
                    DeskProperty = p.DeskProperty,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FlownoExt = p.FlownoExt,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FWAmt = p.FWAmt,
                    FWAmtCn = p.FWAmtCn,
                    Id = p.Id,
                    IsDirectDisc = p.IsDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    JsDZAmt = p.JsDZAmt,
                    JsMan = p.JsMan,
                    JsManDZ = p.JsManDZ,
                    JsTcAmt = p.JsTcAmt,
                    JsTcCn = p.JsTcCn,
                    LdRtnQty = p.LdRtnQty,
                    OpenDeskDate = p.OpenDeskDate,
                    operDate = p.operDate,
                    OperId = p.OperId,
                    OrgSuitDetail = p.OrgSuitDetail,
                    orgUnitPrice = p.orgUnitPrice,
                    Pluno = p.Pluno,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SCatno = p.SCatno,
                    SellWay = p.SellWay,
                    ShiftFlowno = p.ShiftFlowno,
                    SpDiscAmt = p.SpDiscAmt,
                    SpDiscType = p.SpDiscType,
                    SpMemberPrice = p.SpMemberPrice,
                    SpUnitQty = p.SpUnitQty,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    TmpPluName = p.TmpPluName,
                    TXAmt = p.TXAmt,
                    TXAmtCn = p.TXAmtCn,
                    TXMan = p.TXMan,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    ZlMan = p.ZlMan,
                    ZlTcAmt = p.ZlTcAmt
                }).ToList();
            }
        }

        /// <summary>
        /// 获取消费流水账表自动生成最后一个ID
        /// </summary>
        /// <returns></returns>
        public int GetPosTranflowPackageId()
        {
            // Reads with its own context, independent of any insert done through AddPosTranflow.
            using (var context = new SQLiteDataContext())
            {
                // Sorting by TId descending and taking the first row gives the largest stored TId;
                // for stored TIds 3, 7 and 5 the first row after sorting has TId 7.
                var tranFlow = context.PosTranflowTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // An empty table gives no row, so 0 is returned instead of throwing; otherwise the
                // largest TId itself is returned, with no increment applied.
                return tranFlow == null ? 0 : tranFlow.TId;
            }
        }
    }
}
