/*
 * Stores and edits the dish rows of an order flow in a local SQLite table through an Entity
 * Framework 6 context, and applies pricing changes to them: quantity edits, returns, per-dish and
 * whole-order discounts, an order-level reduction split across rows, giveaways, and moving or
 * merging rows between flow numbers. Each method opens its own SQLiteDataContext, loads the rows
 * it needs by Id, FlowNo, PluNo, TId or Status, changes the tracked entities in memory and commits
 * once with SaveChanges. The reader methods copy each column of the data-access entity into the
 * service-layer PosTranFlowHD model, and the add methods copy the other way. Status drives the
 * order states seen here: SetPosTranFlowSuccess sets 1, SetTakeOrderUse and SetWaitById set 0, and
 * the removal and query methods select rows by 0, 1 or 2. Most writers return true only when
 * SaveChanges reports at least one affected row.
 */
using TorveTor.DataAccess.CookbookOrder;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using TorveTor.IModuleServices.CookbookOrder.Models;


namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields, so instances share nothing and one can be created for each use. Calls
    /// coordinate only through the stored rows, for example the per-flow ItemSeq numbering and the
    /// TId values that GetPosTranFlowHDPackageId reads back.
    /// </summary>
    public class PosTranFlowHDRepository
    {

        /// <summary>
        /// 添加PosTranFlowHD实体
        /// </summary>
        /// <param name="posTranFlowHDs"></param>
        /// <returns></returns>
        public bool AddPosTranFlowHD(List<PosTranFlowHD> posTranFlowHDs)
        {
           // Adds a batch of rows to one flow and numbers them after the flow's current highest
           // ItemSeq. TId and every other listed column are copied from the inputs as they are.
           using(SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The flow number comes from the first input only, and every row in the batch is
                // numbered against that flow even if later inputs carry another FlowNo. An empty
                // list gives null here, adds no rows and returns false.
                string tranflowNo = posTranFlowHDs.Select(p => p.FlowNo).FirstOrDefault();

                // This is the highest ItemSeq already stored for the flow. It is 0 when the flow
                // has no rows, because Max over an empty nullable sequence yields null and the ??
                // turns that into 0.
                int seq = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == tranflowNo).Max(p => p.ItemSeq) ?? 0;
                // Select is lazy, so the lambda runs once per input while AddRange enumerates it,
                // and ++seq hands out consecutive numbers. With a stored maximum of 3 and two
                // inputs, the new rows get ItemSeq 4 and 5.
                sqlite.PosTranFlowHDTable.AddRange(posTranFlowHDs.Select(p => {
                    // The model's Id is not copied across. Every other column listed in the
                    // initializer is copied, and ItemSeq is replaced by the counter.
                    return new DataAccess.CookbookOrder.Entities.PosTranFlowHD()
                    {
                        Account = p.Account,
                        AuthID = p.AuthID,
                        BcatNo = p.BcatNo,
                        CanPrintBill = p.CanPrintBill,
                        CanSellDay = p.CanSellDay,
                        ChangePriceFlag = p.ChangePriceFlag,
                        ChangePxFlag = p.ChangePxFlag,
                        CustFlagGroup = p.CustFlagGroup,
                        CustPluFlag = p.CustPluFlag,
                        DCMan = p.DCMan,
                        DetailDefaultQty = p.DetailDefaultQty,
                        DiscAmt = p.DiscAmt,
                        DiscFlag = p.DiscFlag,
                        DiscState = p.DiscState,
                        DiscStr = p.DiscStr,
                        DiscStrExt = p.DiscStrExt,
                        FlagGroup = p.FlagGroup,
                        FlowNo = p.FlowNo,
                        FmText = p.FmText,
                        FoodType = p.FoodType,
                        FoodWareID = p.FoodWareID,
                        FromDev = p.FromDev,
                        FromWxOpenId = p.FromWxOpenId,
                        GetSpType = p.GetSpType,
                        Givedqty = p.Givedqty,
                        InUse = p.InUse,
                        IsDirectDisc = p.IsDirectDisc,
                        IsNewItem = p.IsNewItem,
                        ItemSeq = ++seq,
                        Itemsize = p.Itemsize,
                        MainGivePluNo = p.MainGivePluNo,
                        MemberPrice = p.MemberPrice,
                        OperDate = p.OperDate,
                        OperId = p.OperId,
                        OrgPrice = p.OrgPrice,
                        OrgSiteNo = p.OrgSiteNo,
                        OrgSuitDetail = p.OrgSuitDetail,
                        OrgUnitPrice = p.OrgUnitPrice,
                        PluName = p.PluName,
                        PluNo = p.PluNo,
                        Plusubname = p.Plusubname,
                        Posno = p.Posno,
                        PrintFlag = p.PrintFlag,
                        PrintKCFlag = p.PrintKCFlag,
                        PrintKitAndKC = p.PrintKitAndKC,
                        PrintName = p.PrintName,
                        PrintNameBK = p.PrintNameBK,
                        PrintNameKC = p.PrintNameKC,
                        QuickFlag = p.QuickFlag,
                        ReturnQty = p.ReturnQty,
                        SaleAmt = p.SaleAmt,
                        SaleMan = p.SaleMan,
                        SalePrice = p.SalePrice,
                        SaleQty = p.SaleQty,
                        ScatNo = p.ScatNo,
                        ScoreRate = p.ScoreRate,
                        SellWay = p.SellWay,
                        SiteNo = p.SiteNo,
                        SpGroupID = p.SpGroupID,
                        SpGroupProp = p.SpGroupProp,
                        SpMemberPrice = p.SpMemberPrice,
                        SpPriceAmt = p.SpPriceAmt,
                        StampStr = p.StampStr,
                        StockPrice = p.StockPrice,
                        StockRate = p.StockRate,
                        SuitIndex = p.SuitIndex,
                        SuitNo = p.SuitNo,
                        TasteAmt = p.TasteAmt,
                        TasteList = p.TasteList,
                        TCStr = p.TCStr,
                        TId = p.TId,
                        TXMan = p.TXMan,
                        TxMan1 = p.TxMan1,
                        TxMan2 = p.TxMan2,
                        TxManDZ = p.TxManDZ,
                        UnitName = p.UnitName,
                        UnitPrice = p.UnitPrice,
                        Uploadflag = p.Uploadflag,
                        WarehouseID = p.WarehouseID,
                        Status=p.Status
                    };
                }));
                // Returns true when at least one row was inserted, and false for an empty batch.
                return sqlite.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// 根据单号删除实体
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool DelPosTranFlowHDByFlowNo(string flowNo)
        {
            // Deletes every row of the given flow, whatever its Status.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The rows have to be loaded and tracked before RemoveRange can mark them deleted,
                // because EF6 offers no bulk delete on a query.
                var list = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).ToList();
                sqlite.PosTranFlowHDTable.RemoveRange(list);
                // Returns false when the flow had no rows, since RemoveRange on an empty list
                // leaves nothing to save.
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 添加PosTranFlowHD实体
        /// </summary>
        /// <param name="posTranFlowHD"></param>
        /// <returns></returns>
        public bool AddPosTranFlowHD(TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHD)
        {
            // Adds one row. The row gets the next ItemSeq within its own flow and a TId one above
            // the highest Id in the whole table, across all flows.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // This finds the row with the highest Id in any flow, or null on an empty table.
                // AsNoTracking keeps it out of the change tracker, so SaveChanges below writes
                // only the new row.
                var maxsortNum = sqlite.PosTranFlowHDTable.AsNoTracking().OrderByDescending(p => p.Id).FirstOrDefault();
                // Uses the same per-flow numbering as the batch overload. A stored maximum of 7
                // gives the new row ItemSeq 8, and a flow with no rows gives 1.
                var seq = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == posTranFlowHD.FlowNo).Max(p => p.ItemSeq) ?? 0;
                // TId is computed here instead of being copied from the model. If the highest Id
                // is 41, the row gets TId 42; on an empty table it gets TId 1. Every other listed
                // column comes from posTranFlowHD.
                sqlite.PosTranFlowHDTable.Add(new DataAccess.CookbookOrder.Entities.PosTranFlowHD()
                {
                    Account = posTranFlowHD.Account,
                    AuthID = posTranFlowHD.AuthID,
                    BcatNo = posTranFlowHD.BcatNo,
                    CanPrintBill = posTranFlowHD.CanPrintBill,
                    CanSellDay = posTranFlowHD.CanSellDay,
                    ChangePriceFlag = posTranFlowHD.ChangePriceFlag,
                    ChangePxFlag = posTranFlowHD.ChangePxFlag,
                    CustFlagGroup = posTranFlowHD.CustFlagGroup,
                    CustPluFlag = posTranFlowHD.CustPluFlag,
                    DCMan = posTranFlowHD.DCMan,
                    DetailDefaultQty = posTranFlowHD.DetailDefaultQty,
                    DiscAmt = posTranFlowHD.DiscAmt,
                    DiscFlag = posTranFlowHD.DiscFlag,
                    DiscState = posTranFlowHD.DiscState,
                    DiscStr = posTranFlowHD.DiscStr,
                    DiscStrExt = posTranFlowHD.DiscStrExt,
                    FlagGroup = posTranFlowHD.FlagGroup,
                    FlowNo = posTranFlowHD.FlowNo,
                    FmText = posTranFlowHD.FmText,
                    FoodType = posTranFlowHD.FoodType,
                    FoodWareID = posTranFlowHD.FoodWareID,
                    FromDev = posTranFlowHD.FromDev,
                    FromWxOpenId = posTranFlowHD.FromWxOpenId,
                    GetSpType = posTranFlowHD.GetSpType,
                    Givedqty = posTranFlowHD.Givedqty,
                    InUse = posTranFlowHD.InUse,
                    IsDirectDisc = posTranFlowHD.IsDirectDisc,
                    IsNewItem = posTranFlowHD.IsNewItem,
                    ItemSeq = seq +1,
                    Itemsize = posTranFlowHD.Itemsize,
                    MainGivePluNo = posTranFlowHD.MainGivePluNo,
                    MemberPrice = posTranFlowHD.MemberPrice,
                    OperDate = posTranFlowHD.OperDate,
                    OperId = posTranFlowHD.OperId,
                    OrgPrice = posTranFlowHD.OrgPrice,
                    OrgSiteNo = posTranFlowHD.OrgSiteNo,
                    OrgSuitDetail = posTranFlowHD.OrgSuitDetail,
                    OrgUnitPrice = posTranFlowHD.OrgUnitPrice,
                    PluName = posTranFlowHD.PluName,
                    PluNo = posTranFlowHD.PluNo,
                    Plusubname = posTranFlowHD.Plusubname,
                    Posno = posTranFlowHD.Posno,
                    PrintFlag = posTranFlowHD.PrintFlag,
                    PrintKCFlag = posTranFlowHD.PrintKCFlag,
                    PrintKitAndKC = posTranFlowHD.PrintKitAndKC,
                    PrintName = posTranFlowHD.PrintName,
                    PrintNameBK = posTranFlowHD.PrintNameBK,
                    PrintNameKC = posTranFlowHD.PrintNameKC,
                    QuickFlag = posTranFlowHD.QuickFlag,
                    ReturnQty = posTranFlowHD.ReturnQty,
                    SaleAmt = posTranFlowHD.SaleAmt,
                    SaleMan = posTranFlowHD.SaleMan,
                    SalePrice = posTranFlowHD.SalePrice,
                    SaleQty = posTranFlowHD.SaleQty,
                    ScatNo = posTranFlowHD.ScatNo,
                    ScoreRate = posTranFlowHD.ScoreRate,
                    SellWay = posTranFlowHD.SellWay,
                    SiteNo = posTranFlowHD.SiteNo,
                    SpGroupID = posTranFlowHD.SpGroupID,
                    SpGroupProp = posTranFlowHD.SpGroupProp,
                    SpMemberPrice = posTranFlowHD.SpMemberPrice,
                    SpPriceAmt = posTranFlowHD.SpPriceAmt,
                    StampStr = posTranFlowHD.StampStr,
                    StockPrice = posTranFlowHD.StockPrice,
                    StockRate = posTranFlowHD.StockRate,
                    SuitIndex = posTranFlowHD.SuitIndex,
                    SuitNo = posTranFlowHD.SuitNo,
                    TasteAmt = posTranFlowHD.TasteAmt,
                    TasteList = posTranFlowHD.TasteList,
                    TCStr = posTranFlowHD.TCStr,
                    TId = (maxsortNum?.Id ?? 0) + 1,
                    TXMan = posTranFlowHD.TXMan,
                    TxMan1 = posTranFlowHD.TxMan1,
                    TxMan2 = posTranFlowHD.TxMan2,
                    TxManDZ = posTranFlowHD.TxManDZ,
                    UnitName = posTranFlowHD.UnitName,
                    UnitPrice = posTranFlowHD.UnitPrice,
                    Uploadflag = posTranFlowHD.Uploadflag,
                    WarehouseID = posTranFlowHD.WarehouseID,
                    Status=posTranFlowHD.Status
                });
                // Returns true when the insert was written.
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据单号获取菜品
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHDByFlowNo(string flowNo)
        {
            // Returns every row of one flow as service models, whatever its Status. An unknown
            // flow gives an empty list.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The projection is part of the query, so only the listed columns are read. A null
                // OperDate is filled with the current time. Only this reader and the Status-0
                // reader do that; the others pass a null through.
                return sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Id = p.Id,
                    Account = p.Account,
                    AuthID = p.AuthID,
                    BcatNo = p.BcatNo,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.ChangePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.FlowNo,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.IsDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.ItemSeq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate??DateTime.Now,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    OrgSuitDetail = p.OrgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    PluNo = p.PluNo,
                    Plusubname = p.Plusubname,
                    Posno = p.Posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    ScatNo = p.ScatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    SiteNo = p.SiteNo,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    Status=p.Status
                }).ToList();
            }
        }

        /// <summary>
        /// 取带状态单据
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHDByFlowNoOrStats(string flowNo)
        {
            // Works like GetPosTranFlowHDByFlowNo but keeps only rows with Status 0. That is the
            // state SetTakeOrderUse and SetWaitById set and SetPosTranFlowSuccess moves rows out
            // of.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // A flow with no Status-0 rows yields an empty list, not null.
                return sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo && p.Status == 0).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Id = p.Id,
                    Account = p.Account,
                    AuthID = p.AuthID,
                    BcatNo = p.BcatNo,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.ChangePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.FlowNo,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.IsDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.ItemSeq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate ?? DateTime.Now,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    OrgSuitDetail = p.OrgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    PluNo = p.PluNo,
                    Plusubname = p.Plusubname,
                    Posno = p.Posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    ScatNo = p.ScatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    SiteNo = p.SiteNo,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    Status=p.Status
                }).ToList();
            }
        }

        /// <summary>
        /// 口味存储
        /// </summary>
        /// <param name="id"></param>
        /// <param name="tasteList"></param>
        /// <returns></returns>
        public bool SetRemark(int id,string tasteList)
        {
            // Overwrites the taste list of one row, found by Id.
            using(SQLiteDataContext sqlite=new SQLiteDataContext())
            {
                // The Id must exist. With no match, model is null and the next line throws
                // NullReferenceException.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                // The value replaces the stored text rather than adding to it, so callers pass the
                // complete list.
                model.TasteList = tasteList;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 修改套菜菜品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool EditPackagePosTranFlowHD(int id, TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHD)
        {
            // Rewrites the descriptive and price fields of one row from the model. SaleQty,
            // Status, FlowNo, ItemSeq, TId, DiscStr and DiscAmt are left as they were.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {

                // Same precondition as SetRemark: a missing Id leaves model null and the first
                // assignment throws.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                model.Account = posTranFlowHD.Account;
                model.CanSellDay = posTranFlowHD.CanSellDay;
                model.ChangePxFlag = posTranFlowHD.ChangePxFlag;
                model.DiscFlag = posTranFlowHD.DiscFlag;
                model.FlagGroup = posTranFlowHD.FlagGroup;
                model.Itemsize = posTranFlowHD.Itemsize;
                model.PluName = posTranFlowHD.PluName;
                model.PluNo = posTranFlowHD.PluNo;
                model.Posno = posTranFlowHD.Posno;
                // SaleAmt and SalePrice are taken as given and are not recomputed from UnitPrice
                // and SaleQty, so the caller must supply values that agree with the row's
                // quantity.
                model.SaleAmt = posTranFlowHD.SaleAmt;
                model.SalePrice = posTranFlowHD.SalePrice;
                // OperDate is stamped with the local time of this edit instead of the model's
                // value.
                model.OperDate = DateTime.Now;
                model.PrintFlag = posTranFlowHD.PrintFlag;
                model.PrintKitAndKC = posTranFlowHD.PrintKitAndKC;
                model.PrintName = posTranFlowHD.PrintName;
                model.UnitName = posTranFlowHD.UnitName;
                model.PrintNameBK = posTranFlowHD.PrintNameBK;
                model.PrintNameKC = posTranFlowHD.PrintNameKC;
                model.OrgUnitPrice = posTranFlowHD.OrgUnitPrice;
                model.UnitPrice = posTranFlowHD.UnitPrice;
                model.BcatNo = posTranFlowHD.BcatNo;
                model.ScatNo = posTranFlowHD.ScatNo;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取套菜主项Id
        /// </summary>
        /// <returns></returns>
        public int GetPosTranFlowHDPackageId()
        {
            // Returns the highest TId stored in any flow, or 0 when the table is empty.
            using(SQLiteDataContext sqlite=new SQLiteDataContext())
            {
                // Sorting by TId descending and taking the first row gives the maximum. The whole
                // row is loaded, but only its TId is used.
                var model = sqlite.PosTranFlowHDTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return model == null ? 0 : model.TId;
            }
        }

        /// <summary>
        /// 根据套菜编号获取菜品信息
        /// </summary>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHDBySuitNo(string flowNo, string suitNo)
        {
            // Returns the rows of one flow that carry a given SuitNo. Both values must match, so
            // the same SuitNo in another flow is not returned.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // OperDate is copied as it is here, null included.
                return sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo && p.SuitNo == suitNo).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Id = p.Id,
                    Account = p.Account,
                    AuthID = p.AuthID,
                    BcatNo = p.BcatNo,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.ChangePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.FlowNo,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.IsDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.ItemSeq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    OrgSuitDetail = p.OrgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    PluNo = p.PluNo,
                    Plusubname = p.Plusubname,
                    Posno = p.Posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    ScatNo = p.ScatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    SiteNo = p.SiteNo,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    Status=p.Status
                }).ToList();
            }
        }

        /// <summary>
        /// 获取单所有菜品 
        /// </summary>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHD()
        {
            // Returns every row of every flow, with no filter and no ordering in the query.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // Loads the whole table in one query, so the cost grows with the number of rows
                // kept.
                return sqlite.PosTranFlowHDTable.Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Id = p.Id,
                    Account = p.Account,
                    AuthID = p.AuthID,
                    BcatNo = p.BcatNo,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.ChangePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.FlowNo,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.IsDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.ItemSeq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    OrgSuitDetail = p.OrgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    PluNo = p.PluNo,
                    Plusubname = p.Plusubname,
                    Posno = p.Posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    ScatNo = p.ScatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    SiteNo = p.SiteNo,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    Status=p.Status
                }).ToList();
            }
        }

        /// <summary>
        /// 根据Id删除单条信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeletePosTranFlowHDById(int id)
        {
            // Deletes one row by Id.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The Id must exist. Otherwise Remove is handed null and throws instead of
                // returning false.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                sqlite.PosTranFlowHDTable.Remove(model);
                return sqlite.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// 删除所有未上单的菜品
        /// </summary>
        /// <param name="tids"></param>
        /// <returns></returns>
        public bool DeletePosTranFlowHDByUnconfirmed(params int[] tids)
        {
            // Deletes every row whose TId is in tids, in any flow. Calling with no arguments
            // deletes nothing and returns false.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // Contains on the array is translated into an IN list in the query, so only the
                // matching rows are loaded before removal.
                var list = sqlite.PosTranFlowHDTable.Where(p => tids.Contains(p.TId)).ToList();
                sqlite.PosTranFlowHDTable.RemoveRange(list);
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 转菜
        /// </summary>
        /// <param name="id"></param>
        /// <param name="targetFlowNO"></param>
        /// <returns></returns>
        public bool TurnFood(int id, string targetFlowNO)
        {
            // Moves one row to another flow by rewriting its FlowNo. ItemSeq, Status and all
            // prices are kept.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The Id must exist, as in SetRemark.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                // targetFlowNO is not checked against existing flows. The row's ItemSeq may equal
                // one already used in the target flow.
                model.FlowNo = targetFlowNO;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 修改菜品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool UpdatePosTranFlowHD(int id, decimal saleQty)
        {
            // Sets a row's quantity and recomputes its price fields from UnitPrice, keeping any
            // percentage already stored in DiscStr.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {

                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                model.SaleQty = saleQty;//数量
                // The total is rounded to two places. A quantity of 3 at UnitPrice 12.5 gives
                // 37.50.
                decimal price = Math.Round(saleQty * model.UnitPrice, 2);
                model.SalePrice = price;//售价
                // OrgPrice is reset to the same undiscounted total, so later discount methods work
                // from the new quantity.
                model.OrgPrice = price;//原价
                // DiscStr holds a percentage: with the 37.50 above and DiscStr "90", SaleAmt is
                // 33.75. This product is not rounded. A DiscStr that is not a number makes
                // Convert.ToDecimal throw FormatException before anything is saved.
                if (!string.IsNullOrEmpty(model.DiscStr)) model.SaleAmt = price * Convert.ToDecimal(model.DiscStr) / 100;//让价
                else model.SaleAmt = price;//让价
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 点菜
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetWaitById(int id)
        {
            // SiteNo value that this toggle compares against; the row flips between 1 and 2.
            Int32 waitSiteNo = 1;
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {

                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                // A row at 1 moves to 2. A row at 2, null or any other value moves to 1.
                model.SiteNo = model.SiteNo == waitSiteNo ? 2 : 1;
                // Status goes back to 0 whichever way SiteNo flips, which puts the row in the set
                // read by GetPosTranFlowHDByFlowNoOrStats.
                model.Status = 0;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 点菜
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool SetWaitByFlowNo(string flowNo)
        {
            // SiteNo given to the chosen row.
            int targetSiteNo = 2;
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // FirstOrDefault picks a single row with no ordering, so the other rows of the
                // flow keep their SiteNo. An unknown flow leaves model null and the next line
                // throws.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).FirstOrDefault();
                model.SiteNo = targetSiteNo;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 打折
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DiscountFood1(int id, decimal discount, decimal discountAmt, string dscStrExt)
        {
            // Applies a per-dish discount where the caller supplies the final sale amount.
            // discount is stored only as text in DiscStr and is not used in the arithmetic.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                // ToString uses the current culture, the same culture the Convert.ToDecimal reads
                // of DiscStr elsewhere use.
                model.DiscStr = discount.ToString();
                // DiscAmt is what the row loses against OrgPrice: OrgPrice 50 with discountAmt 40
                // gives DiscAmt 10 and SaleAmt 40. A null OrgPrice leaves DiscAmt null.
                model.DiscAmt = model.OrgPrice - discountAmt;
                model.SaleAmt = discountAmt;
                // SalePrice is not changed here. Only SaleAmt carries the discounted figure.
                model.DiscStrExt = dscStrExt;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 点退菜
        /// </summary>
        /// <param name="id"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        public bool ReturnFood(int id, decimal qty, string tranReason)
        {
            // Takes back qty of a row: lowers SaleQty, raises ReturnQty and recomputes the amounts
            // from the remaining quantity.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The Id must exist; a missing row makes the comparison below throw.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                // Returning more than is sold is refused with false, and nothing is saved.
                if (model.SaleQty < qty) return false;
                model.SaleQty = model.SaleQty - qty;
                // ReturnQty accumulates across calls; a null count starts from 0.
                model.ReturnQty = model.ReturnQty.GetValueOrDefault() + qty;
                // With no DiscStr the factor is 100/100. For SaleQty 3 at UnitPrice 20 and DiscStr
                // "80", returning 1 leaves SaleQty 2 and SaleAmt 2 × 20 × 0.8 = 32.
                model.SaleAmt =
                    model.SaleQty.GetValueOrDefault() * model.UnitPrice * (Convert.ToDecimal(string.IsNullOrEmpty(model.DiscStr) ? "100" : model.DiscStr) / 100);
                // Unlike UpdatePosTranFlowHD, nothing is rounded here. The example above gives
                // SalePrice 40.
                model.SalePrice = model.SaleQty.GetValueOrDefault() * model.UnitPrice;//售价
                // OrgPrice uses OrgUnitPrice, not UnitPrice, so a changed unit price shows up as a
                // gap between OrgPrice and SalePrice.
                model.OrgPrice = model.SaleQty.GetValueOrDefault() * model.OrgUnitPrice;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 打折
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DiscountFood(int id, decimal discount, string dscStrExt)
        {
            // Applies a percentage discount to one row, based on its OrgPrice. SalePrice is left
            // unchanged.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The Id must exist; a missing row makes the next assignment throw.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                model.DiscStr = discount.ToString();
                // discount is a percentage to keep. A value of 85 on OrgPrice 200 gives DiscAmt 30
                // and SaleAmt 170, so DiscAmt plus SaleAmt equals OrgPrice.
                model.DiscAmt = model.OrgPrice * ((100 - discount) / 100);
                // A null OrgPrice counts as 0 for SaleAmt, while DiscAmt above stays null.
                model.SaleAmt = model.OrgPrice.GetValueOrDefault() * (discount / 100);
                model.DiscStrExt = dscStrExt;
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取菜品
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public PosTranFlowHD GetPosTranFlowHDById(int id)
        {
            // Reads one row by Id. Unlike the update methods, an unknown Id returns null instead
            // of throwing.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                return sqlite.PosTranFlowHDTable.Where(p => p.Id == id).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Id = p.Id,
                    Account = p.Account,
                    AuthID = p.AuthID,
                    BcatNo = p.BcatNo,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.ChangePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.FlowNo,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.IsDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.ItemSeq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    OrgSuitDetail = p.OrgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    PluNo = p.PluNo,
                    Plusubname = p.Plusubname,
                    Posno = p.Posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    ScatNo = p.ScatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    SiteNo = p.SiteNo,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    Status=p.Status
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 取消未下单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool RemoveUnPlaceOrderTranFlow(string flowNo, string[] excludeFoodNo = null)
        {
            // Removes the rows of a flow whose Status is 0 or 2, optionally sparing some dishes by
            // PluNo. Rows with Status 1 stay.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var list = sqlite.PosTranFlowHDTable.Where(q => (q.Status == 0 || q.Status==2) && q.FlowNo == flowNo).ToList();
                // The exclusion runs in memory after loading. excludeFoodNo is therefore compared
                // with ordinary .NET string equality, not with the database's comparison rules.
                if (excludeFoodNo != null)
                {
                    list = list.Where(p => !excludeFoodNo.Contains(p.PluNo)).ToList();
                }
                // If every candidate is excluded, nothing is removed and the method returns false.
                sqlite.PosTranFlowHDTable.RemoveRange(list);
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 取消已下单未上菜的菜品
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool RemovePlaceOrderTranFlow(string flowNo)
        {
            // Removes every row of the flow whatever its Status. This has the same effect as
            // DelPosTranFlowHDByFlowNo.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var list = sqlite.PosTranFlowHDTable.Where(q => q.FlowNo == flowNo).ToList();
                sqlite.PosTranFlowHDTable.RemoveRange(list);
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 查询已下单菜品
        /// </summary>
        /// <param name="flowNos"></param>
        /// <returns></returns>
        public List<PlaceOrder> GetPlaceOrderTranFlow(List<string> flowNos)
        {
            // Reports, for the given flows, which of the Status values 1 and 2 their rows hold.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The flowNos list becomes an IN filter in the query. Rows with Status 0 are
                // ignored, so a flow with only such rows gets no entry at all.
                var list = sqlite.PosTranFlowHDTable.Where(q => flowNos.Contains(q.FlowNo)).Where(q => q.Status == 1 || q.Status == 2);
                // Grouping on FlowNo and Status gives one PlaceOrder per pair, so a flow holding
                // both 1 and 2 appears twice. A group is never empty, so IsInclude is true in
                // every entry. IsConfirm is true for the Status-1 entry and false for the Status-2
                // entry.
                return list.GroupBy(q => new { q.FlowNo, q.Status }).Select(tmp => new PlaceOrder
                {
                    FlowNo = tmp.Key.FlowNo,
                    IsInclude = tmp.Any(),
                    IsConfirm = tmp.Any(m => m.Status != 2)
                }).ToList();

            }
        }

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool SetPosTranFlowSuccess(string flowNo, string inUse)
        {
            // Marks every row of a flow as placed, with Status 1 and the given InUse.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var list = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).ToList();
                foreach (var item in list)
                {
                    // Status 1 is the value GetPlaceOrderTranFlow reports and
                    // RemoveUnPlaceOrderTranFlow leaves in place.
                    item.Status = 1;
                    item.InUse = inUse;
                }

                // SaveChanges never returns a negative count, so this is true whenever it does not
                // throw, even for an unknown flow or when nothing changed.
                return sqlite.SaveChanges() >= 0;
            }
        }

        /// <summary>
        /// 设置订正正式下单未确认
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool SetTakeOrderUse(string flowNo, string inUse)
        {
            // Sets every row of a flow back to Status 0, with the given InUse.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var list = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).ToList();
                foreach (var item in list)
                {
                    // Status 0 puts the rows back among those GetPosTranFlowHDByFlowNoOrStats
                    // returns and RemoveUnPlaceOrderTranFlow may delete.
                    item.Status = 0;
                    item.InUse = inUse;
                }
                // Unlike SetPosTranFlowSuccess, this reports false when nothing was written.
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Deletes one row of the flow with the given PluNo. If the dish appears on several rows,
        /// only the first row the query returns is removed; a missing dish just yields false.
        /// </summary>
        public bool DeletePosTranFlowHDByFoodNo(string foodNo, string flowNo)
        {
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var model = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo && p.PluNo == foodNo).FirstOrDefault();
                // The null check lets an absent dish pass without an exception, and SaveChanges
                // then has nothing to write.
                if(model!=null)
                    sqlite.PosTranFlowHDTable.Remove(model);
                return sqlite.SaveChanges() > 0;
            }

        }

        /// <summary>
        /// 赠送
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sellway"></param>
        /// <returns></returns>
        public bool GiveawayFood(int id, string sellway)
        {
            // Toggles a row between giveaway and normal sale, using the value stored in SellWay.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The Id must exist; a missing row makes the SellWay test throw.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                // A row already marked "C" is restored to "A". Its UnitPrice is taken back from
                // OrgUnitPrice and its SaleAmt from OrgPrice, each 0 when null.
                if (model.SellWay == "C")
                {
                    model.SellWay = "A";
                    model.UnitPrice = model.OrgUnitPrice.GetValueOrDefault();
                    model.SaleAmt = model.OrgPrice.GetValueOrDefault();
                }
                else
                {
                    // Any other row takes the caller's sellway and a zero SaleAmt. SalePrice and
                    // OrgPrice are kept, so the original amount stays available for the restore
                    // branch. A later call restores the row only if the sellway stored here was
                    // "C".
                    model.SellWay = sellway;
                    model.SaleAmt = decimal.Zero;
                }
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 订单打折
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="discount">折扣值</param>
        /// <param name="dscStrExt"></param>
        /// <returns></returns>
        public bool SetPriceByOrderDiscount(string flowNo, decimal discount, string dscStrExt)
        {
            // Applies one percentage discount to every discountable row of a flow, folding each
            // row's existing SpPriceAmt share into the figures.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var tranlists = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).ToList();
                foreach (var item in tranlists)
                {
                    // Only rows with DiscFlag "Y" and a SellWay other than "C" or "B" change. The
                    // other rows keep their prices and DiscStr.
                    if (item.DiscFlag == "Y" && item.SellWay != "C" && item.SellWay != "B")
                    {
                        decimal spAmt = item.SpPriceAmt.GetValueOrDefault();
                        decimal orgPrice = item.OrgPrice.GetValueOrDefault();
                        item.DiscStr = discount.ToString();
                        // For OrgPrice 100, discount 90 and SpPriceAmt 5, DiscAmt is 10 + 5 = 15
                        // and SalePrice is 90 − 5 = 85, so DiscAmt plus SalePrice equals OrgPrice.
                        item.DiscAmt = orgPrice * ((100 - discount) / 100) + spAmt;
                        item.SalePrice = orgPrice * (discount / 100) - spAmt;
                        // SaleAmt is set equal to SalePrice, and DiscStr above replaces any
                        // earlier per-dish percentage on the row.
                        item.SaleAmt = orgPrice * (discount / 100) - spAmt;
                        item.DiscStrExt = dscStrExt;
                    }
                    
                }
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 订单整单优惠分摊
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="TotalAmt">订单总额</param>
        /// <param name="spDisc">优惠金额</param>
        /// <param name="dscStrExt"></param>
        /// <returns></returns>
        public bool SetPriceByOrderSpDiscount(string flowNo, decimal TotalAmt, decimal spDisc, string dscStrExt)
        {
            // Splits a fixed reduction spDisc over the discountable rows of a flow in proportion
            // to OrgPrice, on top of any percentage already stored in DiscStr. The shares are
            // written to SpPriceAmt.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var tranlists = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).ToList();
                // Running remainder: each row's share is subtracted, so what is left after the
                // loop is the rounding leftover.
                decimal spDiscAmt = spDisc;
                foreach (var item in tranlists)
                {
                    // Uses the same row filter as SetPriceByOrderDiscount, so giveaway-marked and
                    // non-discountable rows get no share.
                    if (item.DiscFlag == "Y" && item.SellWay != "C" && item.SellWay != "B")
                    {
                        decimal tempdiscamt = 0;
                        // A null or non-numeric DiscStr leaves tempdiscamt at 0. The null case is
                        // handled separately on the lines below.
                        decimal.TryParse(item.DiscStr, out tempdiscamt);
                        // The share is rounded to cents: OrgPrice 60 out of TotalAmt 200 with
                        // spDisc 20 gives 6.00. A TotalAmt of 0 throws DivideByZeroException.
                        item.SpPriceAmt = decimal.Round(item.OrgPrice.GetValueOrDefault() / TotalAmt * spDisc, 2);
                        decimal spAmt = item.SpPriceAmt.GetValueOrDefault();
                        decimal orgPrice = item.OrgPrice.GetValueOrDefault();
                        // A null DiscStr stays null; otherwise it is rewritten from the parsed
                        // value. The next lines test the result, so a row without a percentage is
                        // priced as OrgPrice minus its share.
                        item.DiscStr = item.DiscStr == null ? item.DiscStr : tempdiscamt.ToString();
                        // DiscAmt stays null when it was null. Otherwise it becomes the percentage
                        // discount plus the share.
                        item.DiscAmt = item.DiscAmt == null ? item.DiscAmt : orgPrice * ((100 - tempdiscamt) / 100) + spAmt;
                        // With the 6.00 share, a row with no DiscStr gets 54, and DiscStr "90"
                        // gives 60 × 0.9 − 6 = 48.
                        item.SalePrice = item.DiscStr == null ? (orgPrice - spAmt) : orgPrice * (tempdiscamt / 100) - spAmt;
                        item.SaleAmt = item.DiscStr == null ? (orgPrice - spAmt) : orgPrice * (tempdiscamt / 100) - spAmt;
                        item.DiscStrExt = dscStrExt;
                        spDiscAmt = spDiscAmt - item.SpPriceAmt.GetValueOrDefault();
                    }
                }
                // The leftover from rounding goes to the last row loaded that passed the filter.
                // Three rows of 30 take 3.33 each, leaving 0.01 to subtract
                // from the last row.
                var model = tranlists.LastOrDefault(p => p.DiscFlag == "Y" && p.SellWay != "C" && p.SellWay != "B");
                // When no row passed the filter, model is null and the leftover is dropped. The
                // leftover can also be negative: three rows of 10 sharing 5 take 1.67 each, so
                // −0.01 is subtracted and the last row pays 0.01 more.
                if (model != null)
                {
                    model.SaleAmt = model.SaleAmt - spDiscAmt;
                    model.SalePrice = model.SalePrice - spDiscAmt;
                    // DiscAmt moves the opposite way to SaleAmt, so the two still add up; a null
                    // DiscAmt stays null. SpPriceAmt on that row keeps its rounded share.
                    model.DiscAmt = model.DiscAmt + spDiscAmt;
                }
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 订单取消打折
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool CancelPriceByOrderDiscount(string flowNo)
        {
            // Clears the percentage discount on every row of the flow. Unlike the discount
            // methods, it applies no DiscFlag or SellWay filter.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                var tranlists = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).ToList();
                foreach (var item in tranlists)
                {
                    decimal spAmt = item.SpPriceAmt.GetValueOrDefault();
                    decimal orgPrice = item.OrgPrice.GetValueOrDefault();
                    item.DiscStr = null;
                    item.DiscAmt = null;
                    // SpPriceAmt is not cleared, and SalePrice becomes OrgPrice plus that stored
                    // amount.
                    item.SalePrice = orgPrice + spAmt;
                    item.SaleAmt = orgPrice + spAmt;
                    item.DiscStrExt = null;
                }
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 取消单菜打折
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CancelDiscount(int id)
        {
            // Clears the per-dish discount of one row and sets SaleAmt back to OrgPrice, or 0 when
            // OrgPrice is null. SalePrice and SpPriceAmt are not touched.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // The Id must exist; a missing row makes the next line throw.
                var tranhd = sqlite.PosTranFlowHDTable.Where(p => p.Id == id).FirstOrDefault();
                tranhd.DiscStr = null;
                tranhd.DiscAmt = null;
                tranhd.SaleAmt = tranhd.OrgPrice.GetValueOrDefault();
                tranhd.DiscStrExt = null;
                return sqlite.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// 查询速记菜品
        /// </summary>
        /// <returns></returns>
        public List<PosTranFlowHD> GetPosTranFlowHDByQuickFlag()
        {
            // Returns the rows in any flow with QuickFlag "Y" and InUse "Y", copying the same
            // columns as the other readers. OperDate nulls are passed through.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                return sqlite.PosTranFlowHDTable.Where(p => p.QuickFlag == "Y" && p.InUse == "Y").Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.PosTranFlowHD()
                {
                    Id = p.Id,
                    Account = p.Account,
                    AuthID = p.AuthID,
                    BcatNo = p.BcatNo,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.ChangePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.FlowNo,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.FoodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.IsDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.ItemSeq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    OrgSuitDetail = p.OrgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    PluNo = p.PluNo,
                    Plusubname = p.Plusubname,
                    Posno = p.Posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.SaleMan,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    ScatNo = p.ScatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    SiteNo = p.SiteNo,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.UnitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    Status = p.Status
                }).ToList();
            }
        }


        /// <summary>
        /// 订单打折(指定折扣金额)
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="discount">折扣值</param>
        /// <param name="discountAmt">折扣金额</param>
        /// <param name="dscStrExt"></param>
        /// <returns></returns>
        public bool SetPriceByOrderDiscount1(string flowNo, decimal discount, decimal discountAmt, string dscStrExt)
        {
            // Spreads a target discount amount discountAmt over every row of the flow at the given
            // percentage. The row with the highest SaleAmt absorbs whatever remains, so the row
            // discounts add up to exactly discountAmt. No DiscFlag or SellWay filter applies here.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // Sorting by SaleAmt ascending puts the largest row last. An empty flow leaves
                // last null, but the loop then never runs.
                var tranlists = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo).OrderBy(p => p.SaleAmt).ToList();
                var last = tranlists.LastOrDefault();
                // Discount still to be given out after each row is processed.
                decimal incomeDiscount = discountAmt;
                foreach (var item in tranlists)
                {
                    decimal spAmt = item.SpPriceAmt.GetValueOrDefault();
                    decimal orgPrice = item.OrgPrice.GetValueOrDefault();
                    item.DiscStr = discount.ToString();
                    // The percentage is applied to OrgPrice plus the stored SpPriceAmt.
                    item.DiscAmt = (orgPrice + spAmt) * ((100 - discount) / 100);
                    item.SalePrice = (orgPrice + spAmt) * (discount / 100);
                    // SaleAmt follows SalePrice, and on the last row both take the remainder
                    // set below.
                    item.SaleAmt = item.SalePrice;
                    item.DiscStrExt = dscStrExt;
                    // Example: discount 90 and discountAmt 25 over rows of 100 and 150 with no
                    // SpPriceAmt. The 100 row takes 10, leaving 15. The 150 row comes last and
                    // takes DiscAmt 15 with SalePrice 135, so the total discount is 25.
                    if (item.Id == last.Id)
                    {
                        item.DiscAmt = incomeDiscount;
                        item.SalePrice = orgPrice + spAmt - incomeDiscount;
                        item.SaleAmt = item.SalePrice;
                    }
                    // After the last row this reaches 0, since that row's DiscAmt was set to the
                    // remaining amount.
                    incomeDiscount = incomeDiscount - item.DiscAmt.GetValueOrDefault();
                }
                return sqlite.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// 根据单号和菜品编号修改数量 金额
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="foodId"></param>
        /// <param name="saleQty"></param>
        /// <returns></returns>
        public bool UpdatePosTranFlowHD1(string flowNo, string foodId, decimal saleQty)
        {
            // Sets the quantity on the first row of a flow with the given PluNo and recomputes its
            // amounts, ignoring any DiscStr.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {

                // An unknown flow or dish leaves model null, and the next line throws.
                var model = sqlite.PosTranFlowHDTable.Where(p => p.FlowNo == flowNo && p.PluNo == foodId).FirstOrDefault();
                model.SaleQty = saleQty;//数量
                decimal price = Math.Round(saleQty * model.UnitPrice, 2);
                model.SalePrice = price;//售价
                model.OrgPrice = price;//原价
                // Unlike UpdatePosTranFlowHD, SaleAmt is the undiscounted total even when DiscStr
                // is set. A quantity of 2 at 18.25 gives 36.50 for all three fields.
                model.SaleAmt = price;//让价
                return sqlite.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 合单
        /// </summary>
        /// <param name="targetFlowNo"></param>
        /// <param name="flowNos"></param>
        /// <returns></returns>
        public bool CombinedTranFlowHD(string targetFlowNo, string[] flowNos)
        {
            // Merges orders by moving every row of the listed flows into targetFlowNo.
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // Rows keep their ItemSeq, so the merged flow can hold repeated sequence numbers.
                // Later AddPosTranFlowHD calls continue numbering from the highest one.
                var trans = sqlite.PosTranFlowHDTable.Where(p => flowNos.Contains(p.FlowNo)).ToList();
                foreach (var item in trans)
                {
                    item.FlowNo = targetFlowNo;
                }
                // Returns false when none of the listed flows had rows.
                return sqlite.SaveChanges() > 0;
            }
        }
    }
}
