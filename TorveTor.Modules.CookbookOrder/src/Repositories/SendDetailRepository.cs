/*
 * Persists and reads the order-line rows of the SendDetail table in the local SQLite database.
 * Reads project each entity into the module's SendDetail model inside the query, and the insert
 * maps models back to new entities column by column. The three mappings list the same columns, so
 * a column added to the entity has to be added to all of them, or it will be dropped on the way in
 * or out. Each method opens and disposes its own SQLiteDataContext, so nothing is shared between
 * calls. Results are fully materialised with ToList before the context closes.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using Entities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Has no fields; all work happens inside the using block of each method.
    /// </summary>
    public class SendDetailRepository
    {
        /// <summary>
        /// Paging is one-based: Index 1 is the first page. Size must be greater than zero, because
        /// it is used as the divisor for PageCount, and an integer division by zero throws.
        /// </summary>
        public Page<SendDetail> GetSendDetailPaging(Core.Common.FormatModel.QueryParams queryParams)
        {
            // The Page object, the count and the page query all use this one context, which is
            // disposed only after the Items list has been built.
            using (var context = new SQLiteDataContext())
            {
                // PageIndex and PageSize echo the request unchanged, even when Index lies beyond
                // the last page.
                Page<SendDetail> result = new Page<SendDetail>() { PageIndex = queryParams.Index, PageSize = queryParams.Size };

                // The identity Select gives an unfiltered query over the whole table. It is
                // executed twice, once by Count for the total and once below for the rows of the
                // page.
                var query = context.SendDetailTable.Select(q => q);
                // Total counts every row in the table, not just the rows returned on this page.
                result.Total = query.Count();
                // Integer division rounds down here; the remainder check below rounds up. Total 45
                // with PageSize 20 gives 45 / 20 = 2.
                result.PageCount = result.Total / result.PageSize;
                // A partial last page adds one more page: 45 % 20 = 5, so PageCount becomes 3.
                // Total 40 leaves it at exactly 2, and an empty table gives 0.
                if (result.Total % result.PageSize != 0)
                {
                    result.PageCount++;
                }
                // Ordering by Id descending before Skip puts the highest Id first and gives every
                // page a fixed place in that order. Skip (Index - 1) * Size, then Take Size: Index
                // 3 with Size 20 skips 40 rows and returns rows 41 to 60. An Index past the last
                // page yields an empty Items list, not an error.
                result.Items = query.OrderByDescending(p => p.Id).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => new SendDetail()
                {
                    AuthID = p.AuthID,
                    BCatNo = p.BCatNo,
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
                    Flowno = p.Flowno,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    Id = p.Id,
                    InUse = p.InUse,
                    isDirectDisc = p.isDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    orgSuitDetail = p.orgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    Pluno = p.Pluno,
                    plusubname = p.plusubname,
                    PosNo = p.PosNo,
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
                    SCatNo = p.SCatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    Siteno = p.Siteno,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TAccount = p.TAccount,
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
                }).ToList();

                // Items was materialised by ToList while the context was open, so the page stays
                // usable after the context is disposed.
                return result;
            }
        }

        /// <summary>
        /// 保存出单服务器返回的菜式数据
        /// </summary>
        /// <param name="sendDetails"></param>
        /// <returns></returns>
        public bool AddSendDetail(List<SendDetail> sendDetails)
        {
            // Each model in the list becomes one new entity; nothing here checks for rows already
            // stored with the same Flowno or Id.
            using (var context = new SQLiteDataContext())
            {
                // AddRange only marks the entities as added; nothing is written to the database
                // until SaveChanges below.
                context.SendDetailTable.AddRange(
                    sendDetails.Select(p =>
                    {
                        // Unlike the ScInfo insert, Id is copied from the model along with every
                        // other column, so this mapping mirrors the two read projections one for
                        // one.
                        return new Entities.SendDetail()
                        {
                            AuthID = p.AuthID,
                            BCatNo = p.BCatNo,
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
                            Flowno = p.Flowno,
                            FmText = p.FmText,
                            FoodType = p.FoodType,
                            FromDev = p.FromDev,
                            FromWxOpenId = p.FromWxOpenId,
                            GetSpType = p.GetSpType,
                            Givedqty = p.Givedqty,
                            Id = p.Id,
                            InUse = p.InUse,
                            isDirectDisc = p.isDirectDisc,
                            Itemseq = p.Itemseq,
                            Itemsize = p.Itemsize,
                            MainGivePluNo = p.MainGivePluNo,
                            MemberPrice = p.MemberPrice,
                            OperDate = p.OperDate,
                            OperId = p.OperId,
                            OrgPrice = p.OrgPrice,
                            OrgSiteNo = p.OrgSiteNo,
                            orgSuitDetail = p.orgSuitDetail,
                            OrgUnitPrice = p.OrgUnitPrice,
                            PluName = p.PluName,
                            Pluno = p.Pluno,
                            plusubname = p.plusubname,
                            PosNo = p.PosNo,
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
                            SCatNo = p.SCatNo,
                            ScoreRate = p.ScoreRate,
                            SellWay = p.SellWay,
                            Siteno = p.Siteno,
                            SpGroupID = p.SpGroupID,
                            SpGroupProp = p.SpGroupProp,
                            SpMemberPrice = p.SpMemberPrice,
                            SpPriceAmt = p.SpPriceAmt,
                            StampStr = p.StampStr,
                            StockPrice = p.StockPrice,
                            StockRate = p.StockRate,
                            SuitIndex = p.SuitIndex,
                            SuitNo = p.SuitNo,
                            TAccount = p.TAccount,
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
                        };
                    }));

                // All entities are written in one SaveChanges call. Returns false for an empty
                // list, since no rows are written, and true once at least one row is saved.
                return context.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 根据Flowno查询菜式
        /// </summary>
        /// <param name="flowno"></param>
        /// <returns></returns>
        public List<SendDetail> GetSendDetailByFlowNo(string flowno)
        {
            // Returns every line whose Flowno equals the argument, with no ordering applied. A
            // Flowno that matches no row gives an empty list rather than null.
            using (var context = new SQLiteDataContext())
            {
                // The projection runs inside the query, and ToList executes it before the context
                // is disposed, so the returned models carry no tie to the database.
                return context.SendDetailTable.Where(p => p.Flowno == flowno).Select(p => new SendDetail()
                {
                    AuthID = p.AuthID,
                    BCatNo = p.BCatNo,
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
                    Flowno = p.Flowno,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.GetSpType,
                    Givedqty = p.Givedqty,
                    Id = p.Id,
                    InUse = p.InUse,
                    isDirectDisc = p.isDirectDisc,
                    Itemseq = p.Itemseq,
                    Itemsize = p.Itemsize,
                    MainGivePluNo = p.MainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OrgPrice = p.OrgPrice,
                    OrgSiteNo = p.OrgSiteNo,
                    orgSuitDetail = p.orgSuitDetail,
                    OrgUnitPrice = p.OrgUnitPrice,
                    PluName = p.PluName,
                    Pluno = p.Pluno,
                    plusubname = p.plusubname,
                    PosNo = p.PosNo,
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
                    SCatNo = p.SCatNo,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.SellWay,
                    Siteno = p.Siteno,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.SpMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.SuitIndex,
                    SuitNo = p.SuitNo,
                    TAccount = p.TAccount,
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
                }).ToList();
            }
        }
    }
}
