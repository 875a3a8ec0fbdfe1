/*
 * Stores and queries dish records in a local SQLite data context, copying each value by hand
 * between the module's FoodInfo model and the data-access FoodInfo entity. Every method opens its
 * own SQLiteDataContext, runs one query or one save, and produces its result inside the using
 * block before the context is disposed, so callers receive new model objects and no context
 * outlives a call. Writes are a bulk insert and a bulk delete, and both report success as at least
 * one changed row. Reads filter by category, spelling, dish number, name, id or the first
 * character of FlagGroup, and several of them keep only rows whose DisableFlag is "N". The entity
 * and model members are not mapped automatically, so a field added to either type must also be
 * added to the insert mapping and to each read projection that repeats the same field list.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common.FormatModel;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Keeps no fields, so its public methods share no in-memory state and can be called in any
    /// order; anything one call changes is seen by a later call only through the database.
    /// </summary>
    public  class FoodInfoRepository
    {
        /// <summary>
        /// 批量新增
        /// </summary>
        /// <param name="foodInfos"></param>
        /// <returns></returns>
        public bool AddFoodInfo(List<FoodInfo> foodInfos)
        {
            // A new context per call means the inserted entities are tracked only until this block
            // ends; nothing reaches the database until SaveChanges runs below.
            using (var db = new SQLiteDataContext()) {
                // Builds one entity per input model by copying each listed property; no Id is
                // assigned, so each new entity keeps its default Id. A null list makes Select
                // throw ArgumentNullException before anything is added, and a property missing
                // from this list is simply not stored.
                db.FoodInfoTable.AddRange(foodInfos.Select(p => new DataAccess.CookbookOrder.Entities.FoodInfo() {
                     Account = p.Account
             ,ArriveCycle = p.ArriveCycle
             ,BalPluNo = p.BalPluNo
             ,BatAmt = p.BatAmt
             ,BatchPrice = p.BatchPrice
             ,BatStyle = p.BatStyle
             ,BrandNo = p.BrandNo
             ,BuyCycle = p.BuyCycle
             ,CanOrderFlag = p.CanOrderFlag
             ,CanScoreFlag = p.CanScoreFlag
             ,CanSellDay = p.CanSellDay
             ,CanStockFlag = p.CanStockFlag
             ,CatNo = p.CatNo
             ,ChangepxFlag = p.ChangepxFlag
             ,CostPrice = p.CostPrice
             ,CreateDate = p.CreateDate
             ,CreateTime = p.CreateTime
             ,CurrpriceFlag = p.CurrpriceFlag
             ,DCAmt = p.DCAmt
             ,DCFlag = p.DCFlag
             ,DeliveryTax = p.DeliveryTax
             ,DisableFlag = p.DisableFlag
             ,DiscFlag = p.DiscFlag
             ,FColor = p.FColor
             ,FIndex = p.FIndex
             ,FlagGroup = p.FlagGroup
             ,FoodName = p.FoodName
             ,FoodNo = p.FoodNo
             ,FoodSubName = p.FoodSubName
             ,FoodType = p.FoodType
             ,Grade = p.Grade
             ,Id_local = p.Id_local
             ,ItemNo = p.ItemNo
             ,ItemSize = p.ItemSize
             ,KitSolution = p.KitSolution
             ,LyRate = p.LyRate
             ,MemberPrice = p.MemberPrice
             ,ModifyDate = p.ModifyDate
             ,NewfoodFlag = p.NewfoodFlag
             ,OrderUnit = p.OrderUnit
             ,OrdFull = p.OrdFull
             ,OrdPack = p.OrdPack
             ,OrdPoint = p.OrdPoint
             ,PrinterName = p.PrinterName
             ,PrinterNameExt1 = p.PrinterNameExt1
             ,PrinterNameExt2 = p.PrinterNameExt2
             ,PrintFlag = p.PrintFlag
             ,PrintKitAndKC = p.PrintKitAndKC
             ,ProductArea = p.ProductArea
             ,ProductProp = p.ProductProp
             ,PurchaseTax = p.PurchaseTax
             ,Remark = p.Remark
             ,SalePrice1 = p.SalePrice1
             ,SalePrice2 = p.SalePrice2
             ,SalePrice3 = p.SalePrice3
             ,ScoreRate = p.ScoreRate
             ,SpellName = p.SpellName
             ,StockSolution = p.StockSolution
             ,Supno = p.Supno
             ,TcFlag = p.TcFlag
             ,TcRate = p.TcRate
             ,TId = p.TId
             ,TXAmt = p.TXAmt
             ,TXFlag = p.TXFlag
             ,UnitNo = p.UnitNo
             ,WarehouseID = p.WarehouseID
             ,YSWarehouseNo = p.YSWarehouseNo
                }));
                // SaveChanges returns the number of rows written, so three models give 3 and true.
                // An empty input list writes nothing and returns false even though no error
                // occurred, which callers cannot tell apart from a save that changed no rows.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 获取最新一份菜谱Id
        /// </summary>
        /// <returns></returns>
        public int GetFoodInfoPackageId() {

            // Opens a context used only for this single lookup.
            using (var db = new SQLiteDataContext()) {
                // Sorting by TId descending and taking the first row yields the largest TId; for
                // rows with TId 5, 7 and 7 the result is 7. Disabled rows are not excluded here,
                // so a disabled row can supply the value.
                var foodInfo = db.FoodInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // An empty table gives a null row, which is turned into 0, so callers get 0
                // instead of a NullReferenceException when no dishes are stored.
                return  foodInfo ==null?0:foodInfo.TId;
            }
        }
        /// <summary>
        /// 根据菜系Id分页
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Page<FoodInfo> GetFoodInfoPagingByCatNo(QueryParams queryParams)
        {
            // Count and ToList both execute against this context before it is disposed, which
            // keeps the deferred queries below valid.
            using (var db = new SQLiteDataContext()) {
                // PageIndex and PageSize are echoed from the request unchanged; Total, PageCount
                // and Items are filled in by the steps that follow.
                var retunModel = new Page<FoodInfo>() {
                    PageIndex=queryParams.Index,
                    PageSize=queryParams.Size,

                };
                //在记录里
                var entities = db.FoodInfoTable.Where(q=>(q.DisableFlag=="N")).Where(q => q.FoodNo !="999999998" && q.FoodNo != "999999999");
                // The base query just above already keeps only rows with DisableFlag "N" and drops
                // two fixed FoodNo values. When QueryString is null or empty no category condition
                // is added, so every remaining row is counted and paged.
                if (!string.IsNullOrEmpty(queryParams.QueryString))
                {
                    // isBcat chooses between a prefix match and a substring match on CatNo.
                    if (queryParams.isBcat)
                    {
                        // IndexOf equal to 0 means CatNo starts with QueryString: with "01", CatNo
                        // "0102" matches, while "1001" does not because the text first appears at
                        // position 2.
                        entities = entities.Where(p => p.CatNo.IndexOf(queryParams.QueryString) == 0);
                    }
                    else
                    {
                        // Matches QueryString anywhere in CatNo, so "01" accepts both "0102" and
                        // "1001"; this is wider than the prefix branch above.
                        entities = entities.Where(p => p.CatNo.Contains(queryParams.QueryString));
                    }
                }
                // Total is taken from the filtered query before Skip and Take, so it counts all
                // matching dishes rather than only the current page.
                retunModel.Total = entities.Count();
                // Integer division rounds down. Size must be non-zero, because a zero PageSize
                // makes this division throw DivideByZeroException.
                retunModel.PageCount = retunModel.Total / retunModel.PageSize;
                // Any remainder means one more, partly filled page: Total 25 with Size 10 gives 25
                // / 10 = 2, remainder 5, so PageCount becomes 3. Total 20 stays at 2, and Total 0
                // gives 0 pages.
                if (retunModel.Total % retunModel.PageSize != 0) {
                    retunModel.PageCount++;
                }
                // Index is one-based: Index 3 with Size 10 skips (3 - 1) * 10 = 20 rows and takes
                // the next 10, the 21st to 30th in ascending TId order. Ordering before Skip keeps
                // page boundaries stable between calls. An Index past the last page yields an
                // empty Items list, and ToList runs the query while the context is still open.
                retunModel.Items = entities.OrderBy(p => p.TId ).Skip((queryParams.Index-1)*queryParams.Size).Take(queryParams.Size).Select(p => new FoodInfo() {
                    Account = p.Account
            ,ArriveCycle = p.ArriveCycle
            ,BalPluNo = p.BalPluNo
            ,BatAmt = p.BatAmt
            ,BatchPrice = p.BatchPrice
            ,BatStyle = p.BatStyle
            ,BrandNo = p.BrandNo
            ,BuyCycle = p.BuyCycle
            ,CanOrderFlag = p.CanOrderFlag
            ,CanScoreFlag = p.CanScoreFlag
            ,CanSellDay = p.CanSellDay
            ,CanStockFlag = p.CanStockFlag
            ,CatNo = p.CatNo
            ,ChangepxFlag = p.ChangepxFlag
            ,CostPrice = p.CostPrice
            ,CreateDate = p.CreateDate
            ,CreateTime = p.CreateTime
            ,CurrpriceFlag = p.CurrpriceFlag
            ,DCAmt = p.DCAmt
            ,DCFlag = p.DCFlag
            ,DeliveryTax = p.DeliveryTax
            ,DisableFlag = p.DisableFlag
            ,DiscFlag = p.DiscFlag
            ,FColor = p.FColor
            ,FIndex = p.FIndex
            ,FlagGroup = p.FlagGroup
            ,FoodName = p.FoodName
            ,FoodNo = p.FoodNo
            ,FoodSubName = p.FoodSubName
            ,FoodType = p.FoodType
            ,Grade = p.Grade
            ,Id_local = p.Id_local
            ,ItemNo = p.ItemNo
            ,ItemSize = p.ItemSize
            ,KitSolution = p.KitSolution
            ,LyRate = p.LyRate
            ,MemberPrice = p.MemberPrice
            ,ModifyDate = p.ModifyDate
            ,NewfoodFlag = p.NewfoodFlag
            ,OrderUnit = p.OrderUnit
            ,OrdFull = p.OrdFull
            ,OrdPack = p.OrdPack
            ,OrdPoint = p.OrdPoint
            ,PrinterName = p.PrinterName
            ,PrinterNameExt1 = p.PrinterNameExt1
            ,PrinterNameExt2 = p.PrinterNameExt2
            ,PrintFlag = p.PrintFlag
            ,PrintKitAndKC = p.PrintKitAndKC
            ,ProductArea = p.ProductArea
            ,ProductProp = p.ProductProp
            ,PurchaseTax = p.PurchaseTax
            ,Remark = p.Remark
            ,SalePrice1 = p.SalePrice1
            ,SalePrice2 = p.SalePrice2
            ,SalePrice3 = p.SalePrice3
            ,ScoreRate = p.ScoreRate
            ,SpellName = p.SpellName
            ,StockSolution = p.StockSolution
            ,Supno = p.Supno
            ,TcFlag = p.TcFlag
            ,TcRate = p.TcRate
            ,TId = p.TId
            ,TXAmt = p.TXAmt
            ,TXFlag = p.TXFlag
            ,UnitNo = p.UnitNo
            ,WarehouseID = p.WarehouseID
            ,YSWarehouseNo = p.YSWarehouseNo
        }).ToList();
                // Items is already a materialized list of new model objects, so the page stays
                // usable after the context is disposed.
                return retunModel;
            }
        }
        /// <summary>
        /// 根据菜品Id查询菜品数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public FoodInfo GetFoodInfoById(int id)
        {
            // Opens a context used only for this single lookup.
            using (var db = new SQLiteDataContext()) {
               
                // Filters on the entity's Id column, not on Id_local or TId, and the projection
                // does not copy Id into the model. FirstOrDefault returns null when no row has
                // that id. No DisableFlag condition is applied, so a disabled dish is still
                // returned.
                return db.FoodInfoTable.Where(p =>p.Id == id).Select(p => new FoodInfo() {

                      Account = p.Account
             ,ArriveCycle = p.ArriveCycle
             ,BalPluNo = p.BalPluNo
             ,BatAmt = p.BatAmt
             ,BatchPrice = p.BatchPrice
             ,BatStyle = p.BatStyle
             ,BrandNo = p.BrandNo
             ,BuyCycle = p.BuyCycle
             ,CanOrderFlag = p.CanOrderFlag
             ,CanScoreFlag = p.CanScoreFlag
             ,CanSellDay = p.CanSellDay
             ,CanStockFlag = p.CanStockFlag
             ,CatNo = p.CatNo
             ,ChangepxFlag = p.ChangepxFlag
             ,CostPrice = p.CostPrice
             ,CreateDate = p.CreateDate
             ,CreateTime = p.CreateTime
             ,CurrpriceFlag = p.CurrpriceFlag
             ,DCAmt = p.DCAmt
             ,DCFlag = p.DCFlag
             ,DeliveryTax = p.DeliveryTax
             ,DisableFlag = p.DisableFlag
             ,DiscFlag = p.DiscFlag
             ,FColor = p.FColor
             ,FIndex = p.FIndex
             ,FlagGroup = p.FlagGroup
             ,FoodName = p.FoodName
             ,FoodNo = p.FoodNo
             ,FoodSubName = p.FoodSubName
             ,FoodType = p.FoodType
             ,Grade = p.Grade
             ,Id_local = p.Id_local
             ,ItemNo = p.ItemNo
             ,ItemSize = p.ItemSize
             ,KitSolution = p.KitSolution
             ,LyRate = p.LyRate
             ,MemberPrice = p.MemberPrice
             ,ModifyDate = p.ModifyDate
             ,NewfoodFlag = p.NewfoodFlag
             ,OrderUnit = p.OrderUnit
             ,OrdFull = p.OrdFull
             ,OrdPack = p.OrdPack
             ,OrdPoint = p.OrdPoint
             ,PrinterName = p.PrinterName
             ,PrinterNameExt1 = p.PrinterNameExt1
             ,PrinterNameExt2 = p.PrinterNameExt2
             ,PrintFlag = p.PrintFlag
             ,PrintKitAndKC = p.PrintKitAndKC
             ,ProductArea = p.ProductArea
             ,ProductProp = p.ProductProp
             ,PurchaseTax = p.PurchaseTax
             ,Remark = p.Remark
             ,SalePrice1 = p.SalePrice1
             ,SalePrice2 = p.SalePrice2
             ,SalePrice3 = p.SalePrice3
             ,ScoreRate = p.ScoreRate
             ,SpellName = p.SpellName
             ,StockSolution = p.StockSolution
             ,Supno = p.Supno
             ,TcFlag = p.TcFlag
             ,TcRate = p.TcRate
             ,TId = p.TId
             ,TXAmt = p.TXAmt
             ,TXFlag = p.TXFlag
             ,UnitNo = p.UnitNo
             ,WarehouseID = p.WarehouseID
             ,YSWarehouseNo = p.YSWarehouseNo
             }).FirstOrDefault();
            }
        }   
        /// <summary>
        /// 根据名称搜索命令
        /// </summary>
        /// <param name="spellName"></param>
        /// <returns></returns>
        public List<FoodInfo> GetFoodInfoBySpellName(string spellName) {
            // Opens a context that lives only for this search; ToList below runs the query before
            // it is disposed.
            using (var db = new SQLiteDataContext()) {

                // Because && binds tighter than ||, the filter reads as (SpellName contains the
                // search text after both sides are upper-cased, and DisableFlag is "N") or (FoodNo
                // equals the text exactly, and DisableFlag is "N"). So "gb" finds a SpellName
                // "XGBJ" in any letter case, while FoodNo matches only in full. A row meeting both
                // conditions is returned once, and the result has no set order.
                return db.FoodInfoTable.Where(p => p.SpellName.ToUpper().Contains(spellName.ToUpper()) && p.DisableFlag =="N" || p.FoodNo ==spellName  && p.DisableFlag == "N").Select(p => new FoodInfo() {
                    Account = p.Account
            ,
                    ArriveCycle = p.ArriveCycle
            ,
                    BalPluNo = p.BalPluNo
            ,
                    BatAmt = p.BatAmt
            ,
                    BatchPrice = p.BatchPrice
            ,
                    BatStyle = p.BatStyle
            ,
                    BrandNo = p.BrandNo
            ,
                    BuyCycle = p.BuyCycle
            ,
                    CanOrderFlag = p.CanOrderFlag
            ,
                    CanScoreFlag = p.CanScoreFlag
            ,
                    CanSellDay = p.CanSellDay
            ,
                    CanStockFlag = p.CanStockFlag
            ,
                    CatNo = p.CatNo
            ,
                    ChangepxFlag = p.ChangepxFlag
            ,
                    CostPrice = p.CostPrice
            ,
                    CreateDate = p.CreateDate
            ,
                    CreateTime = p.CreateTime
            ,
                    CurrpriceFlag = p.CurrpriceFlag
            ,
                    DCAmt = p.DCAmt
            ,
                    DCFlag = p.DCFlag
            ,
                    DeliveryTax = p.DeliveryTax
            ,
                    DisableFlag = p.DisableFlag
            ,
                    DiscFlag = p.DiscFlag
            ,
                    FColor = p.FColor
            ,
                    FIndex = p.FIndex
            ,
                    FlagGroup = p.FlagGroup
            ,
                    FoodName = p.FoodName
            ,
                    FoodNo = p.FoodNo
            ,
                    FoodSubName = p.FoodSubName
            ,
                    FoodType = p.FoodType
            ,
                    Grade = p.Grade
            ,
                    Id_local = p.Id_local
            ,
                    ItemNo = p.ItemNo
            ,
                    ItemSize = p.ItemSize
            ,
                    KitSolution = p.KitSolution
            ,
                    LyRate = p.LyRate
            ,
                    MemberPrice = p.MemberPrice
            ,
                    ModifyDate = p.ModifyDate
            ,
                    NewfoodFlag = p.NewfoodFlag
            ,
                    OrderUnit = p.OrderUnit
            ,
                    OrdFull = p.OrdFull
            ,
                    OrdPack = p.OrdPack
            ,
                    OrdPoint = p.OrdPoint
            ,
                    PrinterName = p.PrinterName
            ,
                    PrinterNameExt1 = p.PrinterNameExt1
            ,
                    PrinterNameExt2 = p.PrinterNameExt2
            ,
                    PrintFlag = p.PrintFlag
            ,
                    PrintKitAndKC = p.PrintKitAndKC
            ,
                    ProductArea = p.ProductArea
            ,
                    ProductProp = p.ProductProp
            ,
                    PurchaseTax = p.PurchaseTax
            ,
                    Remark = p.Remark
            ,
                    SalePrice1 = p.SalePrice1
            ,
                    SalePrice2 = p.SalePrice2
            ,
                    SalePrice3 = p.SalePrice3
            ,
                    ScoreRate = p.ScoreRate
            ,
                    SpellName = p.SpellName
            ,
                    StockSolution = p.StockSolution
            ,
                    Supno = p.Supno
            ,
                    TcFlag = p.TcFlag
            ,
                    TcRate = p.TcRate
            ,
                    TId = p.TId
            ,
                    TXAmt = p.TXAmt
            ,
                    TXFlag = p.TXFlag
            ,
                    UnitNo = p.UnitNo
            ,
                    WarehouseID = p.WarehouseID
            ,
                    YSWarehouseNo = p.YSWarehouseNo
                }
                ).ToList();
            }
        }
        /// <summary>
        /// 删除所有菜品
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData() {
            // Opens a context for the bulk delete; the removals are tracked only within this
            // block.
            using (var db = new SQLiteDataContext()) {
                // Selects each row whose Id is non-zero; a row with Id 0 is left in the table.
                var entities = db.FoodInfoTable.Where(a => a.Id != 0);
                // Marks each matched row for deletion; the database is not changed until
                // SaveChanges runs.
                db.FoodInfoTable.RemoveRange(entities);
                // Returns true only when at least one row was deleted, so calling it on an empty
                // table, or one holding only Id 0 rows, returns false.
                return db.SaveChanges() > 0;
            }

        }
        /// <summary>
        /// 根据菜名批量查询通宵宴菜品
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        public List<FoodInfo> GetFoodInfoByNames(List<string> names) {
            // Opens a context that lives only for this lookup.
            using (var db = new SQLiteDataContext()) {

                // Keeps enabled rows whose FoodName equals one of the given names exactly. Several
                // dishes sharing a name are all returned, duplicate entries in the list do not
                // duplicate rows, and an empty list yields an empty result.
                return db.FoodInfoTable.Where(p => (names.Contains(p.FoodName)&&(p.DisableFlag == "N"))).Select(p => new FoodInfo() {
                    Account = p.Account
            ,
                    ArriveCycle = p.ArriveCycle
            ,
                    BalPluNo = p.BalPluNo
            ,
                    BatAmt = p.BatAmt
            ,
                    BatchPrice = p.BatchPrice
            ,
                    BatStyle = p.BatStyle
            ,
                    BrandNo = p.BrandNo
            ,
                    BuyCycle = p.BuyCycle
            ,
                    CanOrderFlag = p.CanOrderFlag
            ,
                    CanScoreFlag = p.CanScoreFlag
            ,
                    CanSellDay = p.CanSellDay
            ,
                    CanStockFlag = p.CanStockFlag
            ,
                    CatNo = p.CatNo
            ,
                    ChangepxFlag = p.ChangepxFlag
            ,
                    CostPrice = p.CostPrice
            ,
                    CreateDate = p.CreateDate
            ,
                    CreateTime = p.CreateTime
            ,
                    CurrpriceFlag = p.CurrpriceFlag
            ,
                    DCAmt = p.DCAmt
            ,
                    DCFlag = p.DCFlag
            ,
                    DeliveryTax = p.DeliveryTax
            ,
                    DisableFlag = p.DisableFlag
            ,
                    DiscFlag = p.DiscFlag
            ,
                    FColor = p.FColor
            ,
                    FIndex = p.FIndex
            ,
                    FlagGroup = p.FlagGroup
            ,
                    FoodName = p.FoodName
            ,
                    FoodNo = p.FoodNo
            ,
                    FoodSubName = p.FoodSubName
            ,
                    FoodType = p.FoodType
            ,
                    Grade = p.Grade
            ,
                    Id_local = p.Id_local
            ,
                    ItemNo = p.ItemNo
            ,
                    ItemSize = p.ItemSize
            ,
                    KitSolution = p.KitSolution
            ,
                    LyRate = p.LyRate
            ,
                    MemberPrice = p.MemberPrice
            ,
                    ModifyDate = p.ModifyDate
            ,
                    NewfoodFlag = p.NewfoodFlag
            ,
                    OrderUnit = p.OrderUnit
            ,
                    OrdFull = p.OrdFull
            ,
                    OrdPack = p.OrdPack
            ,
                    OrdPoint = p.OrdPoint
            ,
                    PrinterName = p.PrinterName
            ,
                    PrinterNameExt1 = p.PrinterNameExt1
            ,
                    PrinterNameExt2 = p.PrinterNameExt2
            ,
                    PrintFlag = p.PrintFlag
            ,
                    PrintKitAndKC = p.PrintKitAndKC
            ,
                    ProductArea = p.ProductArea
            ,
                    ProductProp = p.ProductProp
            ,
                    PurchaseTax = p.PurchaseTax
            ,
                    Remark = p.Remark
            ,
                    SalePrice1 = p.SalePrice1
            ,
                    SalePrice2 = p.SalePrice2
            ,
                    SalePrice3 = p.SalePrice3
            ,
                    ScoreRate = p.ScoreRate
            ,
                    SpellName = p.SpellName
            ,
                    StockSolution = p.StockSolution
            ,
                    Supno = p.Supno
            ,
                    TcFlag = p.TcFlag
            ,
                    TcRate = p.TcRate
            ,
                    TId = p.TId
            ,
                    TXAmt = p.TXAmt
            ,
                    TXFlag = p.TXFlag
            ,
                    UnitNo = p.UnitNo
            ,
                    WarehouseID = p.WarehouseID
            ,
                    YSWarehouseNo = p.YSWarehouseNo
                }
                ).ToList();
            }
        }
        /// <summary>
        /// 获取账单打印标记临时菜品
        /// </summary>
        /// <returns></returns>
        public List<FoodInfo> GetTempFoodInfos() {
            // Opens a context that lives only for this query.
            using (var db = new SQLiteDataContext()) {
                // Tests only the first character of FlagGroup: a value starting "YN" qualifies,
                // while one starting "NY" does not. Rows with a DisableFlag other than "N" are
                // excluded.
                return db.FoodInfoTable.Where(p =>p.FlagGroup.Substring(0,1) =="Y"&& p.DisableFlag == "N").Select(p => new FoodInfo() {
                     Account = p.Account
            ,
                    ArriveCycle = p.ArriveCycle
            ,
                    BalPluNo = p.BalPluNo
            ,
                    BatAmt = p.BatAmt
            ,
                    BatchPrice = p.BatchPrice
            ,
                    BatStyle = p.BatStyle
            ,
                    BrandNo = p.BrandNo
            ,
                    BuyCycle = p.BuyCycle
            ,
                    CanOrderFlag = p.CanOrderFlag
            ,
                    CanScoreFlag = p.CanScoreFlag
            ,
                    CanSellDay = p.CanSellDay
            ,
                    CanStockFlag = p.CanStockFlag
            ,
                    CatNo = p.CatNo
            ,
                    ChangepxFlag = p.ChangepxFlag
            ,
                    CostPrice = p.CostPrice
            ,
                    CreateDate = p.CreateDate
            ,
                    CreateTime = p.CreateTime
            ,
                    CurrpriceFlag = p.CurrpriceFlag
            ,
                    DCAmt = p.DCAmt
            ,
                    DCFlag = p.DCFlag
            ,
                    DeliveryTax = p.DeliveryTax
            ,
                    DisableFlag = p.DisableFlag
            ,
                    DiscFlag = p.DiscFlag
            ,
                    FColor = p.FColor
            ,
                    FIndex = p.FIndex
            ,
                    FlagGroup = p.FlagGroup
            ,
                    FoodName = p.FoodName
            ,
                    FoodNo = p.FoodNo
            ,
                    FoodSubName = p.FoodSubName
            ,
                    FoodType = p.FoodType
            ,
                    Grade = p.Grade
            ,
                    Id_local = p.Id_local
            ,
                    ItemNo = p.ItemNo
            ,
                    ItemSize = p.ItemSize
            ,
                    KitSolution = p.KitSolution
            ,
                    LyRate = p.LyRate
            ,
                    MemberPrice = p.MemberPrice
            ,
                    ModifyDate = p.ModifyDate
            ,
                    NewfoodFlag = p.NewfoodFlag
            ,
                    OrderUnit = p.OrderUnit
            ,
                    OrdFull = p.OrdFull
            ,
                    OrdPack = p.OrdPack
            ,
                    OrdPoint = p.OrdPoint
            ,
                    PrinterName = p.PrinterName
            ,
                    PrinterNameExt1 = p.PrinterNameExt1
            ,
                    PrinterNameExt2 = p.PrinterNameExt2
            ,
                    PrintFlag = p.PrintFlag
            ,
                    PrintKitAndKC = p.PrintKitAndKC
            ,
                    ProductArea = p.ProductArea
            ,
                    ProductProp = p.ProductProp
            ,
                    PurchaseTax = p.PurchaseTax
            ,
                    Remark = p.Remark
            ,
                    SalePrice1 = p.SalePrice1
            ,
                    SalePrice2 = p.SalePrice2
            ,
                    SalePrice3 = p.SalePrice3
            ,
                    ScoreRate = p.ScoreRate
            ,
                    SpellName = p.SpellName
            ,
                    StockSolution = p.StockSolution
            ,
                    Supno = p.Supno
            ,
                    TcFlag = p.TcFlag
            ,
                    TcRate = p.TcRate
            ,
                    TId = p.TId
            ,
                    TXAmt = p.TXAmt
            ,
                    TXFlag = p.TXFlag
            ,
                    UnitNo = p.UnitNo
            ,
                    WarehouseID = p.WarehouseID
            ,
                    YSWarehouseNo = p.YSWarehouseNo
                }
                ).ToList();
            }
        }
        /// <summary>
        /// 根据菜品编号批量查询菜品资料
        /// </summary>
        /// <param name="nos"></param>
        /// <returns></returns>
        public List<FoodInfo> GetFoodInfoByNos(List<string> nos) {
            // Opens a context that lives only for this lookup.
            using (var db = new SQLiteDataContext()) {
                // A membership test on FoodNo with no DisableFlag condition, unlike the name and
                // spelling searches, so disabled dishes are returned as well. An empty list gives
                // an empty result, and output order is not set.
                return db.FoodInfoTable.Where(p => nos.Contains(p.FoodNo)).Select(p => new FoodInfo() {
                    Account = p.Account
            ,
                    ArriveCycle = p.ArriveCycle
            ,
                    BalPluNo = p.BalPluNo
            ,
                    BatAmt = p.BatAmt
            ,
                    BatchPrice = p.BatchPrice
            ,
                    BatStyle = p.BatStyle
            ,
                    BrandNo = p.BrandNo
            ,
                    BuyCycle = p.BuyCycle
            ,
                    CanOrderFlag = p.CanOrderFlag
            ,
                    CanScoreFlag = p.CanScoreFlag
            ,
                    CanSellDay = p.CanSellDay
            ,
                    CanStockFlag = p.CanStockFlag
            ,
                    CatNo = p.CatNo
            ,
                    ChangepxFlag = p.ChangepxFlag
            ,
                    CostPrice = p.CostPrice
            ,
                    CreateDate = p.CreateDate
            ,
                    CreateTime = p.CreateTime
            ,
                    CurrpriceFlag = p.CurrpriceFlag
            ,
                    DCAmt = p.DCAmt
            ,
                    DCFlag = p.DCFlag
            ,
                    DeliveryTax = p.DeliveryTax
            ,
                    DisableFlag = p.DisableFlag
            ,
                    DiscFlag = p.DiscFlag
            ,
                    FColor = p.FColor
            ,
                    FIndex = p.FIndex
            ,
                    FlagGroup = p.FlagGroup
            ,
                    FoodName = p.FoodName
            ,
                    FoodNo = p.FoodNo
            ,
                    FoodSubName = p.FoodSubName
            ,
                    FoodType = p.FoodType
            ,
                    Grade = p.Grade
            ,
                    Id_local = p.Id_local
            ,
                    ItemNo = p.ItemNo
            ,
                    ItemSize = p.ItemSize
            ,
                    KitSolution = p.KitSolution
            ,
                    LyRate = p.LyRate
            ,
                    MemberPrice = p.MemberPrice
            ,
                    ModifyDate = p.ModifyDate
            ,
                    NewfoodFlag = p.NewfoodFlag
            ,
                    OrderUnit = p.OrderUnit
            ,
                    OrdFull = p.OrdFull
            ,
                    OrdPack = p.OrdPack
            ,
                    OrdPoint = p.OrdPoint
            ,
                    PrinterName = p.PrinterName
            ,
                    PrinterNameExt1 = p.PrinterNameExt1
            ,
                    PrinterNameExt2 = p.PrinterNameExt2
            ,
                    PrintFlag = p.PrintFlag
            ,
                    PrintKitAndKC = p.PrintKitAndKC
            ,
                    ProductArea = p.ProductArea
            ,
                    ProductProp = p.ProductProp
            ,
                    PurchaseTax = p.PurchaseTax
            ,
                    Remark = p.Remark
            ,
                    SalePrice1 = p.SalePrice1
            ,
                    SalePrice2 = p.SalePrice2
            ,
                    SalePrice3 = p.SalePrice3
            ,
                    ScoreRate = p.ScoreRate
            ,
                    SpellName = p.SpellName
            ,
                    StockSolution = p.StockSolution
            ,
                    Supno = p.Supno
            ,
                    TcFlag = p.TcFlag
            ,
                    TcRate = p.TcRate
            ,
                    TId = p.TId
            ,
                    TXAmt = p.TXAmt
            ,
                    TXFlag = p.TXFlag
            ,
                    UnitNo = p.UnitNo
            ,
                    WarehouseID = p.WarehouseID
            ,
                    YSWarehouseNo = p.YSWarehouseNo
                }
                ).ToList();
            }
        }
        /// <summary>
        /// 根据菜品编号查询菜品资料
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public FoodInfo GetFoodInfoByNo(string no) {
            // Opens a context that lives only for this lookup.
            using (var db = new SQLiteDataContext()) {
                // Exact FoodNo match that also includes disabled rows. Returns null when nothing
                // matches; when several rows share a FoodNo, which one comes back is not fixed,
                // because no ordering is applied before FirstOrDefault.
                return db.FoodInfoTable.Where(p => p.FoodNo ==no).Select(p => new FoodInfo() {
                    Account = p.Account
            ,
                    ArriveCycle = p.ArriveCycle
            ,
                    BalPluNo = p.BalPluNo
            ,
                    BatAmt = p.BatAmt
            ,
                    BatchPrice = p.BatchPrice
            ,
                    BatStyle = p.BatStyle
            ,
                    BrandNo = p.BrandNo
            ,
                    BuyCycle = p.BuyCycle
            ,
                    CanOrderFlag = p.CanOrderFlag
            ,
                    CanScoreFlag = p.CanScoreFlag
            ,
                    CanSellDay = p.CanSellDay
            ,
                    CanStockFlag = p.CanStockFlag
            ,
                    CatNo = p.CatNo
            ,
                    ChangepxFlag = p.ChangepxFlag
            ,
                    CostPrice = p.CostPrice
            ,
                    CreateDate = p.CreateDate
            ,
                    CreateTime = p.CreateTime
            ,
                    CurrpriceFlag = p.CurrpriceFlag
            ,
                    DCAmt = p.DCAmt
            ,
                    DCFlag = p.DCFlag
            ,
                    DeliveryTax = p.DeliveryTax
            ,
                    DisableFlag = p.DisableFlag
            ,
                    DiscFlag = p.DiscFlag
            ,
                    FColor = p.FColor
            ,
                    FIndex = p.FIndex
            ,
                    FlagGroup = p.FlagGroup
            ,
                    FoodName = p.FoodName
            ,
                    FoodNo = p.FoodNo
            ,
                    FoodSubName = p.FoodSubName
            ,
                    FoodType = p.FoodType
            ,
                    Grade = p.Grade
            ,
                    Id_local = p.Id_local
            ,
                    ItemNo = p.ItemNo
            ,
                    ItemSize = p.ItemSize
            ,
                    KitSolution = p.KitSolution
            ,
                    LyRate = p.LyRate
            ,
                    MemberPrice = p.MemberPrice
            ,
                    ModifyDate = p.ModifyDate
            ,
                    NewfoodFlag = p.NewfoodFlag
            ,
                    OrderUnit = p.OrderUnit
            ,
                    OrdFull = p.OrdFull
            ,
                    OrdPack = p.OrdPack
            ,
                    OrdPoint = p.OrdPoint
            ,
                    PrinterName = p.PrinterName
            ,
                    PrinterNameExt1 = p.PrinterNameExt1
            ,
                    PrinterNameExt2 = p.PrinterNameExt2
            ,
                    PrintFlag = p.PrintFlag
            ,
                    PrintKitAndKC = p.PrintKitAndKC
            ,
                    ProductArea = p.ProductArea
            ,
                    ProductProp = p.ProductProp
            ,
                    PurchaseTax = p.PurchaseTax
            ,
                    Remark = p.Remark
            ,
                    SalePrice1 = p.SalePrice1
            ,
                    SalePrice2 = p.SalePrice2
            ,
                    SalePrice3 = p.SalePrice3
            ,
                    ScoreRate = p.ScoreRate
            ,
                    SpellName = p.SpellName
            ,
                    StockSolution = p.StockSolution
            ,
                    Supno = p.Supno
            ,
                    TcFlag = p.TcFlag
            ,
                    TcRate = p.TcRate
            ,
                    TId = p.TId
            ,
                    TXAmt = p.TXAmt
            ,
                    TXFlag = p.TXFlag
            ,
                    UnitNo = p.UnitNo
            ,
                    WarehouseID = p.WarehouseID
            ,
                    YSWarehouseNo = p.YSWarehouseNo
                }
                ).FirstOrDefault();
            }
        }
        /// <summary>
        /// 根据菜系查询菜品
        /// </summary>
        /// <param name="catNo"></param>
        /// <returns></returns>
        public List<FoodInfo> GetFoodInfoByCatNo(string catNo) {
            // Opens a context that lives only for this query.
            using (var db = new SQLiteDataContext()) {
                // Starts from an always-true filter so the variable holds a query to which the
                // optional category condition below can be appended.
                var entities = db.FoodInfoTable.Where(q => true);
                // A null or empty catNo skips the filter and returns every row, including disabled
                // rows and the two FoodNo values that the paging method drops.
                if (!string.IsNullOrEmpty(catNo)) {
                    // Uses exact CatNo equality, stricter than the prefix or substring match in
                    // the paging method: "01" matches "01" but not "0102".
                    entities = entities.Where(p => p.CatNo == catNo);
                }
                // No ordering is applied, so rows come back in whatever order the query returns
                // them; ToList runs the query and copies each row into a new model before the
                // context is disposed.
                return entities.Select(p => new FoodInfo() {
                       Account = p.Account
             ,ArriveCycle = p.ArriveCycle
             ,BalPluNo = p.BalPluNo
             ,BatAmt = p.BatAmt
             ,BatchPrice = p.BatchPrice
             ,BatStyle = p.BatStyle
             ,BrandNo = p.BrandNo
             ,BuyCycle = p.BuyCycle
             ,CanOrderFlag = p.CanOrderFlag
             ,CanScoreFlag = p.CanScoreFlag
             ,CanSellDay = p.CanSellDay
             ,CanStockFlag = p.CanStockFlag
             ,CatNo = p.CatNo
             ,ChangepxFlag = p.ChangepxFlag
             ,CostPrice = p.CostPrice
             ,CreateDate = p.CreateDate
             ,CreateTime = p.CreateTime
             ,CurrpriceFlag = p.CurrpriceFlag
             ,DCAmt = p.DCAmt
             ,DCFlag = p.DCFlag
             ,DeliveryTax = p.DeliveryTax
             ,DisableFlag = p.DisableFlag
             ,DiscFlag = p.DiscFlag
             ,FColor = p.FColor
             ,FIndex = p.FIndex
             ,FlagGroup = p.FlagGroup
             ,FoodName = p.FoodName
             ,FoodNo = p.FoodNo
             ,FoodSubName = p.FoodSubName
             ,FoodType = p.FoodType
             ,Grade = p.Grade
             ,Id_local = p.Id_local
             ,ItemNo = p.ItemNo
             ,ItemSize = p.ItemSize
             ,KitSolution = p.KitSolution
             ,LyRate = p.LyRate
             ,MemberPrice = p.MemberPrice
             ,ModifyDate = p.ModifyDate
             ,NewfoodFlag = p.NewfoodFlag
             ,OrderUnit = p.OrderUnit
             ,OrdFull = p.OrdFull
             ,OrdPack = p.OrdPack
             ,OrdPoint = p.OrdPoint
             ,PrinterName = p.PrinterName
             ,PrinterNameExt1 = p.PrinterNameExt1
             ,PrinterNameExt2 = p.PrinterNameExt2
             ,PrintFlag = p.PrintFlag
             ,PrintKitAndKC = p.PrintKitAndKC
             ,ProductArea = p.ProductArea
             ,ProductProp = p.ProductProp
             ,PurchaseTax = p.PurchaseTax
             ,Remark = p.Remark
             ,SalePrice1 = p.SalePrice1
             ,SalePrice2 = p.SalePrice2
             ,SalePrice3 = p.SalePrice3
             ,ScoreRate = p.ScoreRate
             ,SpellName = p.SpellName
             ,StockSolution = p.StockSolution
             ,Supno = p.Supno
             ,TcFlag = p.TcFlag
             ,TcRate = p.TcRate
             ,TId = p.TId
             ,TXAmt = p.TXAmt
             ,TXFlag = p.TXFlag
             ,UnitNo = p.UnitNo
             ,WarehouseID = p.WarehouseID
             ,YSWarehouseNo = p.YSWarehouseNo
            }
                    ).ToList();
            }
        }
    }


    
}
