/*
 * Reads and writes member-type rows in the local SQLite store through Entity Framework. Each row
 * is copied between the entity class in the data-access layer and the model class of the same name
 * that callers see. Each public method creates its own SQLiteDataContext, runs one query or one
 * save, and disposes the context before returning. No context, cache or tracked entity is shared
 * between calls, so the methods can be called in any order. Writes report success as "at least one
 * row affected", single-row reads return null when nothing matches, and one lookup skips the
 * entity model and joins member, type and card tables with raw SQL.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls, and every call works against
    /// a fresh context.
    /// </summary>
    public class MbTypeRepository
    {
        /// <summary>
        /// Inserts every model in the list as a new row in a single SaveChanges, so the rows are
        /// written together or the save throws. Returns true when SaveChanges reports more than
        /// zero affected rows, so an empty list adds nothing and returns false. A null list makes
        /// Select throw ArgumentNullException.
        /// </summary>
        public bool AddMbType(List<TorveTor.IModuleServices.CookbookOrder.Models.MbType> posMbInfos)
        {
            using (var db = new SQLiteDataContext())
            {
                // The projection copies the model's own Id and WarehouseID onto the entity.
                // WarehouseID is written here, but none of the read projections in this class copy
                // it back, so models returned by this class leave it at its default.
                db.MbTypeTable.AddRange(posMbInfos.Select(p => new TorveTor.DataAccess.CookbookOrder.Entities.MbType()
                {
                    Account = p.Account,
                    AddGiveRate = p.AddGiveRate,
                    AddSolu = p.AddSolu,
                    AmtFlag = p.AmtFlag,
                    AutoUpCardFlag = p.AutoUpCardFlag,
                    CardCostAmt = p.CardCostAmt,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DateFlag = p.DateFlag,
                    DateNum = p.DateNum,
                    DbirthFlag = p.DbirthFlag,
                    DbirthNum = p.DbirthNum,
                    Discount = p.Discount,
                    DiscSolution = p.DiscSolution,
                    EndDate = p.EndDate,
                    EndTime = p.EndTime,
                    Id = p.Id,
                    LcMbFlag = p.LcMbFlag,
                    LcMbView = p.LcMbView,
                    LmtETime = p.LmtETime,
                    LmtDayTime = p.LmtDayTime,
                    LmtETime1 = p.LmtETime1,
                    LmtETime2 = p.LmtETime2,
                    LmtSpNum = p.LmtSpNum,
                    LmtSpNum1 = p.LmtSpNum1,
                    LmtSpNum2 = p.LmtSpNum2,
                    LmtSpTime = p.LmtSpTime,
                    LmtSTime = p.LmtSTime,
                    LmtSTime1 = p.LmtSTime1,
                    LmtSTime2 = p.LmtSTime2,
                    MbCardProp = p.MbCardProp,
                    MbExt = p.MbExt,
                    MbirthFlag = p.MbirthFlag,
                    MbirthNum = p.MbirthNum,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RoundScore = p.RoundScore,
                    RtnType = p.RtnType,
                    ScoreFlag = p.ScoreFlag,
                    ScoreSolu = p.ScoreSolu,
                    ScoreUnit = p.ScoreUnit,
                    SellWay = p.SellWay,
                    SpPluFlag = p.SpPluFlag,
                    SpPriceFlag = p.SpPriceFlag,
                    StartDate = p.StartDate,
                    StartTime = p.StartTime,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TimeFlag = p.TimeFlag,
                    TimeNum = p.TimeNum,
                    TypeID = p.TypeID,
                    TypeName = p.TypeName,
                    UpCardMoney = p.UpCardMoney,
                    WeekNum = p.WeekNum,
                    WeekStr = p.WeekStr,
                    WxCardSetId = p.WxCardSetId,
                    WarehouseID = p.WarehouseID,
                }));
                var isSuccsess = db.SaveChanges() > 0;

                return isSuccsess;
            }
        }

        /// <summary>
        /// Returns every member-type row as a model, ordered by TId ascending, and an empty table
        /// yields an empty list. The Select is part of the query, so only the listed columns are
        /// fetched and the models are built from them.
        /// </summary>
        public List<TorveTor.IModuleServices.CookbookOrder.Models.MbType> GetMbTypes()
        {
            using (var db = new SQLiteDataContext())
            {
                var data = db.MbTypeTable.OrderBy(p => p.TId).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.MbType()
                {
                    Account = p.Account,
                    AddGiveRate = p.AddGiveRate,
                    AddSolu = p.AddSolu,
                    AmtFlag = p.AmtFlag,
                    AutoUpCardFlag = p.AutoUpCardFlag,
                    CardCostAmt = p.CardCostAmt,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DateFlag = p.DateFlag,
                    DateNum = p.DateNum,
                    DbirthFlag = p.DbirthFlag,
                    DbirthNum = p.DbirthNum,
                    Discount = p.Discount,
                    DiscSolution = p.DiscSolution,
                    EndDate = p.EndDate,
                    EndTime = p.EndTime,
                    Id = p.Id,
                    LcMbFlag = p.LcMbFlag,
                    LcMbView = p.LcMbView,
                    LmtETime = p.LmtETime,
                    LmtDayTime = p.LmtDayTime,
                    LmtETime1 = p.LmtETime1,
                    LmtETime2 = p.LmtETime2,
                    LmtSpNum = p.LmtSpNum,
                    LmtSpNum1 = p.LmtSpNum1,
                    LmtSpNum2 = p.LmtSpNum2,
                    LmtSpTime = p.LmtSpTime,
                    LmtSTime = p.LmtSTime,
                    LmtSTime1 = p.LmtSTime1,
                    LmtSTime2 = p.LmtSTime2,
                    MbCardProp = p.MbCardProp,
                    MbExt = p.MbExt,
                    MbirthFlag = p.MbirthFlag,
                    MbirthNum = p.MbirthNum,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RoundScore = p.RoundScore,
                    RtnType = p.RtnType,
                    ScoreFlag = p.ScoreFlag,
                    ScoreSolu = p.ScoreSolu,
                    ScoreUnit = p.ScoreUnit,
                    SellWay = p.SellWay,
                    SpPluFlag = p.SpPluFlag,
                    SpPriceFlag = p.SpPriceFlag,
                    StartDate = p.StartDate,
                    StartTime = p.StartTime,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TimeFlag = p.TimeFlag,
                    TimeNum = p.TimeNum,
                    TypeID = p.TypeID,
                    TypeName = p.TypeName,
                    UpCardMoney = p.UpCardMoney,
                    WeekNum = p.WeekNum,
                    WeekStr = p.WeekStr,
                    WxCardSetId = p.WxCardSetId
                });
                // ToList must run before the using block ends: the query is deferred, and
                // enumerating it after the context is disposed would throw.
                return data?.ToList();
            }
        }

        /// <summary>
        /// Returns the types whose TypeID appears in ids, with Contains translated into an IN-style
        /// condition so the filtering happens in the database. A row comes back once however many
        /// times its TypeID repeats in ids, and ids with no matching row are simply absent. No
        /// OrderBy is applied, so the result order is whatever the database returns.
        /// </summary>
        public List<TorveTor.IModuleServices.CookbookOrder.Models.MbType> GetTypesByIds(List<string> ids)
        {
            using (var db = new SQLiteDataContext())
            {
                var data = db.MbTypeTable.Where(p => ids.Contains(p.TypeID)).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.MbType()
                {
                    Account = p.Account,
                    AddGiveRate = p.AddGiveRate,
                    AddSolu = p.AddSolu,
                    AmtFlag = p.AmtFlag,
                    AutoUpCardFlag = p.AutoUpCardFlag,
                    CardCostAmt = p.CardCostAmt,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DateFlag = p.DateFlag,
                    DateNum = p.DateNum,
                    DbirthFlag = p.DbirthFlag,
                    DbirthNum = p.DbirthNum,
                    Discount = p.Discount,
                    DiscSolution = p.DiscSolution,
                    EndDate = p.EndDate,
                    EndTime = p.EndTime,
                    Id = p.Id,
                    LcMbFlag = p.LcMbFlag,
                    LcMbView = p.LcMbView,
                    LmtETime = p.LmtETime,
                    LmtDayTime = p.LmtDayTime,
                    LmtETime1 = p.LmtETime1,
                    LmtETime2 = p.LmtETime2,
                    LmtSpNum = p.LmtSpNum,
                    LmtSpNum1 = p.LmtSpNum1,
                    LmtSpNum2 = p.LmtSpNum2,
                    LmtSpTime = p.LmtSpTime,
                    LmtSTime = p.LmtSTime,
                    LmtSTime1 = p.LmtSTime1,
                    LmtSTime2 = p.LmtSTime2,
                    MbCardProp = p.MbCardProp,
                    MbExt = p.MbExt,
                    MbirthFlag = p.MbirthFlag,
                    MbirthNum = p.MbirthNum,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RoundScore = p.RoundScore,
                    RtnType = p.RtnType,
                    ScoreFlag = p.ScoreFlag,
                    ScoreSolu = p.ScoreSolu,
                    ScoreUnit = p.ScoreUnit,
                    SellWay = p.SellWay,
                    SpPluFlag = p.SpPluFlag,
                    SpPriceFlag = p.SpPriceFlag,
                    StartDate = p.StartDate,
                    StartTime = p.StartTime,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TimeFlag = p.TimeFlag,
                    TimeNum = p.TimeNum,
                    TypeID = p.TypeID,
                    TypeName = p.TypeName,
                    UpCardMoney = p.UpCardMoney,
                    WeekNum = p.WeekNum,
                    WeekStr = p.WeekStr,
                    WxCardSetId = p.WxCardSetId
                });

                return data?.ToList();
            }
        }

        /// <summary>
        /// Deletes every row whose Id is not zero in one SaveChanges, so a row with Id 0, if one
        /// exists, is left in place. RemoveRange loads the matching rows into the context first,
        /// and the save then issues a delete for each. Returns false when nothing was deleted, so
        /// calling this on an already empty table gives false without any error.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var db = new SQLiteDataContext())
            {
                var mbTypes = db.MbTypeTable.Where(p => p.Id != 0);
                db.MbTypeTable.RemoveRange(mbTypes);
                var result = db.SaveChanges();
                var isSuccess = result > 0;
                return isSuccess;
            }
        }

        /// <summary>
        /// Returns the largest TId in the table, or 0 when the table is empty. For rows with TId 3,
        /// 7 and 5, the descending sort puts 7 first and 7 is returned. The whole top row is loaded
        /// only to read its TId.
        /// </summary>
        public int GetMbTypePackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                var data = db.MbTypeTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return data == null ? 0 : data.TId;
            }
        }

        /// <summary>
        /// Looks up one member by number with raw SQL instead of the entity model. The member row
        /// (a) is joined to its type (b) by Account and type ID, and to its card (c) by Account and
        /// card number. Only members with DeliveryCardFlag 'Y' qualify, and null is returned when
        /// no member matches.
        /// </summary>
        public TorveTor.IModuleServices.CookbookOrder.Models.MbTypeInfo GetMbTypeInfoByVipNo(string vipNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // The left joins keep the member row even when no type or card matches, and the b
                // and c columns then come back as NULL. Result columns are matched to MbTypeInfo
                // properties by name.
                var sql = @"select a.*,b.TypeName,b.MbCardProp,b.Discount,b.SellWay,b.AmtFlag,b.RtnType,b.CardCostAmt,c.CardCurrAmt,c.cardCurrScore from MbInfo a 
                                left join MbType b on a.Account=b.Account and a.mbtype=b.TypeID 
                                left join MbCard c on a.Account=c.Account and a.mbCardNo=c.CardID  where  a.DeliveryCardFlag='Y' and a.mbNo={0}";
                // SqlQuery turns {0} into a database parameter holding vipNo instead of splicing
                // it into the SQL text. The query has no ORDER BY, so if several rows match, the
                // database decides which one FirstOrDefault returns. The result is not tracked by
                // the context.
                var data = db.Database.SqlQuery<TorveTor.IModuleServices.CookbookOrder.Models.MbTypeInfo>(sql, vipNo).FirstOrDefault();
                return data;
            }
        }
        
        /// <summary>
        /// Returns the model for the first row whose TypeID equals typeId, or null when none does,
        /// projecting the same column list as GetMbTypes. With no ordering, duplicates of a TypeID
        /// would yield whichever row the database returns first.
        /// </summary>
        public TorveTor.IModuleServices.CookbookOrder.Models.MbType GetMbTypeByTypeId(string typeId)
        {
            using (var db = new SQLiteDataContext())
            {
                var data = db.MbTypeTable.Where(p => p.TypeID == typeId).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.MbType()
                {
                    Account = p.Account,
                    AddGiveRate = p.AddGiveRate,
                    AddSolu = p.AddSolu,
                    AmtFlag = p.AmtFlag,
                    AutoUpCardFlag = p.AutoUpCardFlag,
                    CardCostAmt = p.CardCostAmt,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DateFlag = p.DateFlag,
                    DateNum = p.DateNum,
                    DbirthFlag = p.DbirthFlag,
                    DbirthNum = p.DbirthNum,
                    Discount = p.Discount,
                    DiscSolution = p.DiscSolution,
                    EndDate = p.EndDate,
                    EndTime = p.EndTime,
                    Id = p.Id,
                    LcMbFlag = p.LcMbFlag,
                    LcMbView = p.LcMbView,
                    LmtETime = p.LmtETime,
                    LmtDayTime = p.LmtDayTime,
                    LmtETime1 = p.LmtETime1,
                    LmtETime2 = p.LmtETime2,
                    LmtSpNum = p.LmtSpNum,
                    LmtSpNum1 = p.LmtSpNum1,
                    LmtSpNum2 = p.LmtSpNum2,
                    LmtSpTime = p.LmtSpTime,
                    LmtSTime = p.LmtSTime,
                    LmtSTime1 = p.LmtSTime1,
                    LmtSTime2 = p.LmtSTime2,
                    MbCardProp = p.MbCardProp,
                    MbExt = p.MbExt,
                    MbirthFlag = p.MbirthFlag,
                    MbirthNum = p.MbirthNum,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RoundScore = p.RoundScore,
                    RtnType = p.RtnType,
                    ScoreFlag = p.ScoreFlag,
                    ScoreSolu = p.ScoreSolu,
                    ScoreUnit = p.ScoreUnit,
                    SellWay = p.SellWay,
                    SpPluFlag = p.SpPluFlag,
                    SpPriceFlag = p.SpPriceFlag,
                    StartDate = p.StartDate,
                    StartTime = p.StartTime,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TimeFlag = p.TimeFlag,
                    TimeNum = p.TimeNum,
                    TypeID = p.TypeID,
                    TypeName = p.TypeName,
                    UpCardMoney = p.UpCardMoney,
                    WeekNum = p.WeekNum,
                    WeekStr = p.WeekStr,
                    WxCardSetId = p.WxCardSetId
                });

                // FirstOrDefault runs the query here, inside the using block, and adds a row limit
                // so at most one row is read.
                return data.FirstOrDefault();
            }
        }
    }
}
