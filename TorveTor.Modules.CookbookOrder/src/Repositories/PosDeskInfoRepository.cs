/*
 * Reads and updates the stored table of POS desks, converting between the data-access PosDeskInfo
 * entity and the module-facing PosDeskInfo model by copying fields one at a time. A desk's
 * TranFlowno shows whether it is in use: a non-empty value marks it as placed. UseOccupyDesk and
 * ChangeDesk set that value, and ClearStatistics, CombinedOrder and ChangeDesk empty it, which
 * moves desks between the placed and not-placed queries. Desk grouping is held in LinkFlowNo,
 * which SetLinkDesk writes and GetDeskInfoByLinkFlowNo reads back. Every method opens and disposes
 * its own SQLiteDataContext, so calls share no state and each write is committed by a single
 * SaveChanges whose affected-row count decides the returned bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.DataAccess.CookbookOrder;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Has no fields, so one instance behaves the same as a new instance per call; all persistence
    /// goes through the context created inside each method.
    /// </summary>
    public class PosDeskInfoRepository
    {
        /// <summary>
        /// Inserts one new entity per model, copying every mapped field including Remark. It does
        /// not look for an existing row with the same DeskNo, so to update desks that are already
        /// stored use SetPosDeskInfo instead. An empty list adds nothing and returns false.
        /// </summary>
        public bool AddPosDeskInfo(List<IModuleServices.CookbookOrder.Models.PosDeskInfo> posDeskInfos)
        {
            using (var db = new SQLiteDataContext())
            {
                db.PosDeskInfoTable.AddRange(posDeskInfos.Select(p => new PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    Remark = p.Remark,
                    WarehouseId=p.WarehouseId
                }));
                // All rows from the list are committed together; the result is true when at least
                // one row was written.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns desks that hold a transaction flow number, meaning desks in use, optionally
        /// limited to one room. A null or empty roomNo skips the room filter and returns placed
        /// desks from every room. This projection does not copy Remark into the model;
        /// GetPosDeskInfoByFlowNo is the read that does.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosDeskInfo> GetPlacedDeskInfoByRoomNo(string roomNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // A null TranFlowno is excluded as well, so a row with null here counts as
                // free, in line with GetNotPlacedDeskInfoByRoomNo.
                IQueryable<PosDeskInfo> query = db.PosDeskInfoTable.Where(q => !string.IsNullOrEmpty(q.TranFlowno));
                // The room condition is optional, so an empty roomNo means all rooms rather than
                // rooms with an empty number.
                if (!string.IsNullOrEmpty(roomNo))
                {
                    // Chained onto the same query, so both conditions are applied by the database
                    // before any row is loaded.
                    query = query.Where(p => p.RoomNo == roomNo);
                }
                // ToList materialises the projection while the context is still open; returning
                // the bare query would leave it to be enumerated after the using block has
                // disposed the context.
                return query.Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).ToList();
            }
        }



        /// <summary>
        /// Regroups desks around deskNo. It first dissolves the group that deskNo currently belongs
        /// to, then writes deskNo itself (not a flow number) into the LinkFlowNo of every target.
        /// For example, after SetLinkDesk("A", "A", "B", "C") desks A, B and C hold "A". A later
        /// SetLinkDesk("A", "A", "D") reads "A" from desk A, clears A, B and C, and then sets A and
        /// D back to "A". The main desk joins its own group only if the caller lists it among the
        /// targets.
        /// </summary>
        public bool SetLinkDesk(string deskNo, params string[] targetDeskNos)
        {
            using (var db = new SQLiteDataContext())
            {
                // Reads the group key of the first row with this desk number; the result is null
                // when no row matches, and null or empty when the desk is not grouped.
                var linkFlowNo = db.PosDeskInfoTable.Where(p => p.DeskNo == deskNo).Select(p => p.LinkFlowNo).FirstOrDefault();

                // An empty or null key means there is no group to dissolve, so the clearing step
                // is skipped.
                if (!string.IsNullOrEmpty(linkFlowNo))
                {
                    // Every desk that shares the key is loaded, including desks that are not
                    // passed as targets, so those desks leave the group.
                    var linkFlownoDesks = db.PosDeskInfoTable.Where(p => p.LinkFlowNo == linkFlowNo).ToList();
                    foreach (var linkFlownoDesk in linkFlownoDesks)
                    {
                        // Clearing comes before the targets are assigned. Loading a row a second
                        // time in the same context returns the same tracked object, so a target
                        // that was in the old group has this empty value overwritten below, and
                        // the single SaveChanges writes only the final state.
                        linkFlownoDesk.LinkFlowNo = "";
                    }
                }

                foreach (var targetDeskNo in targetDeskNos)
                {
                    // Null or empty entries in the targets are skipped, so they neither fail nor
                    // join the group.
                    if (!string.IsNullOrEmpty(targetDeskNo))
                    {
                        var targetDesk = db.PosDeskInfoTable.Where(p => p.DeskNo == targetDeskNo).FirstOrDefault();
                        // Because the key is the desk number, GetDeskInfoByLinkFlowNo(deskNo)
                        // returns exactly the desks linked by this call.
                        targetDesk.LinkFlowNo = deskNo;
                    }
                }

                // With no usable targets and no earlier group, nothing is modified and the method
                // returns false.
                return db.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// The complement of GetPlacedDeskInfoByRoomNo. For the same roomNo, the two results
        /// together cover every row, because one keeps null or empty TranFlowno and the other keeps
        /// the rest. Remark is not copied here either.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosDeskInfo> GetNotPlacedDeskInfoByRoomNo(string roomNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // IsNullOrEmpty matches both null and "", so desks that ClearStatistics,
                // CombinedOrder or ChangeDesk reset to "" appear here as free.
                IQueryable<PosDeskInfo> query = db.PosDeskInfoTable.Where(q => string.IsNullOrEmpty(q.TranFlowno));
                if (!string.IsNullOrEmpty(roomNo))
                {
                    query = query.Where(p => p.RoomNo == roomNo);
                }
                return query.Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).ToList();
            }
        }







        /// <summary>
        /// Returns every desk whatever its state, optionally limited to one room; a null or empty
        /// roomNo returns the whole table.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosDeskInfo> GetPosDeskInfoByRoomNo(string roomNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // The always-true predicate only provides an IQueryable variable so the optional
                // room filter can be chained; it filters nothing.
                IQueryable<PosDeskInfo> query = db.PosDeskInfoTable.Where(q => true);
                if (!string.IsNullOrEmpty(roomNo))
                {
                    query = query.Where(p => p.RoomNo == roomNo);
                }
                return query.Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).ToList();
            }
        }
        /// <summary>
        /// Finds a desk by its number and returns null when there is none. If several rows share
        /// the DeskNo, one of them is returned with no defined order. Remark is not copied.
        /// </summary>
        public IModuleServices.CookbookOrder.Models.PosDeskInfo GetPosDeskInfoByNo(string no)
        {
            using (var db = new SQLiteDataContext())
            {
                return db.PosDeskInfoTable.Where(p => p.DeskNo == no).Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).FirstOrDefault();
            }
        }
        /// <summary>
        /// Deletes the first row found with this desk number; any other rows sharing the number
        /// stay.
        /// </summary>
        public bool RemovePosDeskInfoByDeskNo(string deskNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var entity = db.PosDeskInfoTable.Where(p => p.DeskNo == deskNo).FirstOrDefault();
                db.PosDeskInfoTable.Remove(entity);
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Writes the totals of the desk that currently holds flowNo. The values replace the stored
        /// ones rather than adding to them, so passing totalAmt 120 stores 120 whatever was there
        /// before.
        /// </summary>
        public bool SetStatistics(string flowNo, decimal totalAmt, decimal foodCount, decimal okFoodCount)
        {
            using (var db = new SQLiteDataContext())
            {
                // The match is on TranFlowno, so only the desk that holds this transaction now is
                // affected. After ChangeDesk the flow number belongs to the target desk, and after
                // ClearStatistics no desk matches.
                var entity = db.PosDeskInfoTable.Where(p => p.TranFlowno == flowNo).FirstOrDefault();
                entity.TotalAmt = totalAmt;
                entity.FoodCount = foodCount;
                entity.OKFoodCount = okFoodCount;
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Ends the transaction on a desk. Emptying TranFlowno moves the desk into the not-placed
        /// query, and the remark, the guest counts, the total and the link are reset. FoodCount,
        /// OKFoodCount, CustWoManNumber and OpenDeskTime are not written here.
        /// </summary>
        public bool ClearStatistics(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var entity = db.PosDeskInfoTable.Where(p => p.TranFlowno == flowNo).FirstOrDefault();
                // An unknown flowNo changes nothing and returns false without calling SaveChanges.
                if (entity != null)
                {
                    entity.TranFlowno = "";
                    entity.DeskRemark = "";
                    entity.CustNumber = 0;
                    entity.CustManNumber = 0;
                    entity.CustChildNumber = 0;
                    entity.TotalAmt = 0;
                    // Only this desk leaves its group; other desks that hold the same LinkFlowNo
                    // keep it.
                    entity.LinkFlowNo = "";
                    return db.SaveChanges() > 0;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the desks whose DeskNo is one of nos; Contains over the local array becomes a
        /// set-membership test inside the query. An empty array yields an empty list, and the
        /// result order does not follow the order of nos. Remark is not copied.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosDeskInfo> GetPosDeskInfoByNos(params string[] nos)
        {
            using (var db = new SQLiteDataContext())
            {
                return db.PosDeskInfoTable.Where(p => nos.Contains(p.DeskNo)).Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).ToList();
            }
        }


        /// <summary>
        /// Resets the session fields of each listed desk, found by DeskNo. It matches
        /// ClearStatistics except that TotalAmt is kept. For example, CombinedOrder(["A", "B"])
        /// empties TranFlowno, remark, guest counts and link on both desks; numbers with no row are
        /// ignored, and the method returns false when none match.
        /// </summary>
        public bool CombinedOrder(string[] deskNos)
        {
            using (var db = new SQLiteDataContext())
            {
                foreach (var desk in db.PosDeskInfoTable.Where(p => deskNos.Contains(p.DeskNo)).ToList())
                {
                    desk.TranFlowno = "";
                    desk.DeskRemark = "";
                    desk.CustNumber = 0;
                    desk.CustManNumber = 0;
                    desk.CustChildNumber = 0;
                    desk.LinkFlowNo = "";
                }
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Returns the highest TId in the table, or 0 when the table is empty. For example, rows
        /// with TId 3, 7 and 5 give 7.
        /// </summary>
        public int GetPosDeskInfoPackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                var entity = db.PosDeskInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return entity == null ? 0 : entity.TId;
            }
        }
        /// <summary>
        /// Sets the remark of the desk found by transaction flow number; SetRemark does the same by
        /// desk number.
        /// </summary>
        public bool SetWholeRemark(string flowNo, string remark)
        {
            using (var db = new SQLiteDataContext())
            {
                var entity = db.PosDeskInfoTable.Where(p => p.TranFlowno == flowNo).FirstOrDefault();
                entity.DeskRemark = remark;

                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Updates one desk by number; if several rows share the DeskNo, only the first one found
        /// changes.
        /// </summary>
        public bool SetRemark(string deskNo, string remark)
        {
            using (var db = new SQLiteDataContext())
            {
                var entity = db.PosDeskInfoTable.Where(p => p.DeskNo == deskNo).FirstOrDefault();
                entity.DeskRemark = remark;

                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// When no desk holds flowNo, nothing is modified and SaveChanges writes nothing, so false
        /// covers both "no such desk" and "nothing to save".
        /// </summary>
        public bool RemoveWholeRemark(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var entity = db.PosDeskInfoTable.Where(p => p.TranFlowno == flowNo).FirstOrDefault();
                if (entity != null)
                {
                    entity.DeskRemark = "";
                }
                return db.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// Deletes every row whose Id is not 0; a row with Id 0 would survive. RemoveRange
        /// enumerates the query, so the matching rows are loaded into the context before they are
        /// deleted. An empty table returns false.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var db = new SQLiteDataContext())
            {
                var entities = db.PosDeskInfoTable.Where(p => p.Id != 0);
                db.PosDeskInfoTable.RemoveRange(entities);
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns the desk that holds this transaction flow number, or null if none does. Unlike
        /// the other reads in this repository, it also copies Remark.
        /// </summary>
        public IModuleServices.CookbookOrder.Models.PosDeskInfo GetPosDeskInfoByFlowNo(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                return db.PosDeskInfoTable.Where(p => p.TranFlowno == flowNo).Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    Remark = p.Remark,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).FirstOrDefault();
            }
        }



        /// <summary>
        /// Synchronises the table with deskInfos, matched by DeskNo. For example, with stored desks
        /// A and B and incoming desks B and C, A is deleted, B is updated and C is inserted. An
        /// empty list deletes every stored desk.
        /// </summary>
        public bool SetPosDeskInfo(List<IModuleServices.CookbookOrder.Models.PosDeskInfo> deskInfos)
        {
            using (var db = new SQLiteDataContext())
            {
                // The whole table is loaded once and matched in memory.
                var entities = db.PosDeskInfoTable.ToList();
                foreach (var entity in entities)
                {
                    // A linear search is run for each stored row; if deskInfos holds the same
                    // DeskNo twice, the first entry is used for the update.
                    var result = deskInfos.Where(p => p.DeskNo == entity.DeskNo).FirstOrDefault();
                    if (result != null)
                    {
                        // Only layout fields are copied onto an existing desk. TranFlowno, counts,
                        // amounts, remarks and link are left alone, so a desk in use keeps its
                        // session through the sync.
                        entity.TId = result.TId;
                        entity.BookNo = result.BookNo;
                        entity.CreateDate = result.CreateDate;
                        entity.DeskCatNo = result.DeskCatNo;
                        entity.DeskName = result.DeskName;
                        entity.DeskPro = result.DeskPro;
                        entity.DeskProperty = result.DeskProperty;
                        entity.DisableFlag = result.DisableFlag;
                        entity.OrderNo = result.OrderNo;
                        entity.RoomNo = result.RoomNo;
                    }
                    else
                    {
                        // A stored desk that is missing from the incoming list is deleted, even if
                        // it is in use.
                        db.PosDeskInfoTable.Remove(entity);
                    }
                }

                // Built from the loaded list, so it includes rows just marked for removal; those
                // numbers are absent from deskInfos anyway, so they do not affect the filter
                // below.
                var entityIds = entities.Select(p => p.DeskNo);
                // Only incoming desks with numbers not already stored are inserted, with all their
                // fields including session fields and Remark.
                var desks = deskInfos.Where(p => !entityIds.Contains(p.DeskNo));

                db.PosDeskInfoTable.AddRange(desks.Select(p => new PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    Remark = p.Remark,
                    WarehouseId = p.WarehouseId
                }));
                // Updates, deletions and inserts are committed together in one SaveChanges.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns all desks whose LinkFlowNo equals no; passing the main desk number given to
        /// SetLinkDesk returns its group. Passing "" matches desks whose link was cleared to "".
        /// Remark is not copied.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosDeskInfo> GetDeskInfoByLinkFlowNo(string no)
        {
            using (var db = new SQLiteDataContext())
            {
                return db.PosDeskInfoTable.Where(p => p.LinkFlowNo == no).Select(p => new IModuleServices.CookbookOrder.Models.PosDeskInfo()
                {
                    TId = p.TId,
                    Account = p.Account,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId
                }).ToList();
            }
        }

        /// <summary>
        /// Sets both CustNumber and CustManNumber to num; for example, num 4 stores 4 in both.
        /// CustWoManNumber and CustChildNumber are left unchanged.
        /// </summary>
        public bool ModifyNum(string deskNo, int num)
        {
            using (var db = new SQLiteDataContext())
            {
                var desk = db.PosDeskInfoTable.Where(p => p.DeskNo == deskNo).FirstOrDefault();
                desk.CustNumber = num;
                desk.CustManNumber = num;
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Moves the running session from one desk to another: the target takes the source's flow
        /// number, link, counts, remark, total, open time and guest numbers, and then the source is
        /// emptied.
        /// </summary>
        public bool ChangeDesk(string sourceDeskNo, string targetDeskNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var sourceDesk = db.PosDeskInfoTable.Where(p => p.DeskNo == sourceDeskNo).FirstOrDefault();

                var targetDesk = db.PosDeskInfoTable.Where(p => p.DeskNo == targetDeskNo).FirstOrDefault();

                // The copy must come before the clearing below; in the reverse order the target
                // would receive the already emptied values.
                targetDesk.TranFlowno = sourceDesk.TranFlowno;
                targetDesk.LinkFlowNo = sourceDesk.LinkFlowNo;
                targetDesk.OKFoodCount = sourceDesk.OKFoodCount;
                targetDesk.FoodCount = sourceDesk.FoodCount;
                targetDesk.DeskRemark = sourceDesk.DeskRemark;
                targetDesk.TotalAmt = sourceDesk.TotalAmt;
                targetDesk.OpenDeskTime = sourceDesk.OpenDeskTime;
                targetDesk.CustNumber = sourceDesk.CustNumber;
                targetDesk.CustManNumber = sourceDesk.CustManNumber;
                targetDesk.CustChildNumber = sourceDesk.CustChildNumber;


                // Emptying the source's TranFlowno moves it into the not-placed query. From now
                // on, flow-number lookups such as SetStatistics and GetPosDeskInfoByFlowNo find
                // the target desk.
                sourceDesk.TranFlowno = "";
                sourceDesk.LinkFlowNo = "";
                sourceDesk.OKFoodCount = 0;
                sourceDesk.FoodCount = 0;
                sourceDesk.DeskRemark = "";
                sourceDesk.CustNumber = 0;
                sourceDesk.CustManNumber = 0;
                sourceDesk.CustChildNumber = 0;

                return db.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// Opens a session on a desk. Setting TranFlowno moves the desk into the placed query, and
        /// the guest counts are set the same way ModifyNum sets them. Other fields, including the
        /// link, remark and totals, are not touched.
        /// </summary>
        public bool UseOccupyDesk(string deskNo, string tranflowNo, int num)
        {
            using (var db = new SQLiteDataContext())
            {
                var desk = db.PosDeskInfoTable.Where(p => p.DeskNo == deskNo).FirstOrDefault();
                desk.TranFlowno = tranflowNo;
                desk.CustNumber = num;
                desk.CustManNumber = num;
                // Records the local machine time, not UTC.
                desk.OpenDeskTime = DateTime.Now;
                return db.SaveChanges() > 0;
            }
        }
    }
}
