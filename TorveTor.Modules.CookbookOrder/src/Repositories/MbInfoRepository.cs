/*
 * Stores, updates and reads member records in a local SQLite table through an Entity Framework
 * context, converting between the PosMbInfo model and the MbInfo entity field by field. Each
 * method opens its own SQLiteDataContext in a using block, so calls share no context or tracked
 * entities, and each write is committed by a single SaveChanges whose row count becomes the bool
 * result. Writes either upsert one record by TId, insert a batch, or change a few fields on a row
 * found by Id. Reads project rows to PosMbInfo inside the query. Upload state lives in UploadFlag:
 * GetMbInfo pages the Ids not marked "Y", SetUpPloadById marks a row "Y", and UpdateFlagByOpenCard
 * sets it back to "N" so the row is listed again.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields; every method builds and disposes its own context, so an instance can be
    /// reused or shared without carrying state between calls.
    /// </summary>
    public class MbInfoRepository
    {
        /// <summary>
        /// Upserts one member keyed on TId: an existing row with that TId is overwritten, otherwise
        /// a new row is added. The result is true only when SaveChanges reports at least one
        /// written row, so a call that ends up writing nothing returns false.
        /// </summary>
        public bool AddMbInfo(PosMbInfo posMbInfo)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext())
            {
                // FirstOrDefault picks only the first row with this TId; if several rows share it,
                // the others are left untouched.
                var entity = dbContext.MbInfoTable.Where(p => p.TId == posMbInfo.TId).FirstOrDefault();
                // The existing row keeps its Id, which is never read from the model; every other
                // listed column is replaced by the model's value, including nulls, so this is a
                // full overwrite, not a merge.
                if (entity != null)
                {
                    // Account falls back to TAccount when the model's Account is 0: Account 0 with
                    // TAccount 150 stores 150, while Account 80 stores 80 whatever TAccount holds.
                    // The insert branch below applies the same rule.
                    entity.Account = posMbInfo.Account == 0 ? posMbInfo.TAccount : posMbInfo.Account;
                    entity.CanHoldAmt = posMbInfo.CanHoldAmt;
                    entity.CardState = posMbInfo.CardState;
                    entity.CreateDate = posMbInfo.CreateDate;
                    entity.CreateMan = posMbInfo.CreateMan;
                    entity.DeliveryCardFlag = posMbInfo.DeliveryCardFlag;
                    entity.DeliveryDate = posMbInfo.DeliveryDate;
                    entity.HaveHoldAmt = posMbInfo.HaveHoldAmt;
                    entity.IdCardno = posMbInfo.IdCardno;
                    entity.MbAdd = posMbInfo.MbAdd;
                    entity.MbBirthday = posMbInfo.MbBirthday;
                    entity.MbCardNo = posMbInfo.MbCardNo;
                    entity.MbDateLimit = posMbInfo.MbDateLimit;
                    entity.MbExt = posMbInfo.MbExt;
                    entity.MbMail = posMbInfo.MbMail;
                    entity.MbMobile = posMbInfo.MbMobile;
                    entity.MbName = posMbInfo.MbName;
                    entity.MbNo = posMbInfo.MbNo;
                    entity.UploadFlag = posMbInfo.UploadFlag;
                    entity.MbNumLimit = posMbInfo.MbNumLimit;
                    entity.MbPassword = posMbInfo.MbPassword;
                    entity.MbPromotText = posMbInfo.MbPromotText;
                    entity.MbRankId = posMbInfo.MbRankId;
                    entity.MbSex = posMbInfo.MbSex;
                    entity.MbSpellName = posMbInfo.MbSpellName;
                    entity.MbTel = posMbInfo.MbTel;
                    entity.Mbtype = posMbInfo.Mbtype;
                    entity.MbZip = posMbInfo.MbZip;
                    entity.ModifyDate = posMbInfo.ModifyDate;
                    entity.ModifyMan = posMbInfo.ModifyMan;
                    entity.Remark = posMbInfo.Remark;
                    entity.RespectName = posMbInfo.RespectName;
                    // TId is written back with the value it was matched on, so the key of the row
                    // does not change.
                    entity.TId = posMbInfo.TId;
                    entity.TId_local = posMbInfo.TId_local;
                    entity.WarehouseID = posMbInfo.WarehouseID;
                    entity.WxCardSetId = posMbInfo.WxCardSetId;
                    entity.WxCardSetMode = posMbInfo.WxCardSetMode;
                    entity.WxOpenId = posMbInfo.WxOpenId;
                    entity.WxOpenIdSelf = posMbInfo.WxOpenIdSelf;
                }
                else
                {
                    // Id is not set on the new entity, and Account uses the same TAccount fallback
                    // as the update branch.
                    dbContext.MbInfoTable.Add(new DataAccess.CookbookOrder.Entities.MbInfo()
                    {
                        Account= posMbInfo.Account == 0 ? posMbInfo.TAccount : posMbInfo.Account,
                        CanHoldAmt = posMbInfo.CanHoldAmt,
                        CardState = posMbInfo.CardState,
                        CreateDate = posMbInfo.CreateDate,
                        CreateMan = posMbInfo.CreateMan,
                        DeliveryCardFlag = posMbInfo.DeliveryCardFlag,
                        DeliveryDate = posMbInfo.DeliveryDate,
                        HaveHoldAmt = posMbInfo.HaveHoldAmt,
                        IdCardno = posMbInfo.IdCardno,
                        MbAdd = posMbInfo.MbAdd,
                        MbBirthday = posMbInfo.MbBirthday,
                        MbCardNo = posMbInfo.MbCardNo,
                        MbDateLimit = posMbInfo.MbDateLimit,
                        MbExt = posMbInfo.MbExt,
                        MbMail = posMbInfo.MbMail,
                        MbMobile = posMbInfo.MbMobile,
                        MbName = posMbInfo.MbName,
                        MbNo = posMbInfo.MbNo,
                        UploadFlag = posMbInfo.UploadFlag,
                        MbNumLimit = posMbInfo.MbNumLimit,
                        MbPassword = posMbInfo.MbPassword,
                        MbPromotText = posMbInfo.MbPromotText,
                        MbRankId = posMbInfo.MbRankId,
                        MbSex = posMbInfo.MbSex,
                        MbSpellName = posMbInfo.MbSpellName,
                        MbTel = posMbInfo.MbTel,
                        Mbtype = posMbInfo.Mbtype,
                        MbZip = posMbInfo.MbZip,
                        ModifyDate = posMbInfo.ModifyDate,
                        ModifyMan = posMbInfo.ModifyMan,
                        Remark = posMbInfo.Remark,
                        RespectName = posMbInfo.RespectName,
                        TId = posMbInfo.TId,
                        TId_local = posMbInfo.TId_local,
                        WarehouseID = posMbInfo.WarehouseID,
                        WxCardSetId = posMbInfo.WxCardSetId,
                        WxCardSetMode = posMbInfo.WxCardSetMode,
                        WxOpenId = posMbInfo.WxOpenId,
                        WxOpenIdSelf = posMbInfo.WxOpenIdSelf,
                    });
                }
                // Both branches share this single SaveChanges, so the update or insert is
                // committed in one call.
                return dbContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Bulk insert: every item becomes a new row without looking for an existing TId, unlike
        /// the single-record overload, and Account is copied as given with no TAccount fallback, so
        /// a 0 stays 0. An empty list adds nothing, SaveChanges returns 0 and the result is false;
        /// a null list makes Select throw ArgumentNullException before anything is saved.
        /// </summary>
        public bool AddMbInfo(List<PosMbInfo> posMbInfos)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                // Select is lazy; AddRange enumerates it here, so all entities are built and added
                // to the context before the single SaveChanges below.
                dataContext.MbInfoTable.AddRange(posMbInfos.Select(p=> 
                {
                    return new DataAccess.CookbookOrder.Entities.MbInfo
                    {
                        Account = p.Account,
                        CanHoldAmt = p.CanHoldAmt,
                        CardState = p.CardState,
                        CreateDate = p.CreateDate,
                        CreateMan = p.CreateMan,
                        DeliveryCardFlag = p.DeliveryCardFlag,
                        DeliveryDate = p.DeliveryDate,
                        HaveHoldAmt = p.HaveHoldAmt,
                        IdCardno = p.IdCardno,
                        MbAdd = p.MbAdd,
                        MbBirthday = p.MbBirthday,
                        MbCardNo = p.MbCardNo,
                        MbDateLimit = p.MbDateLimit,
                        MbExt = p.MbExt,
                        MbMail = p.MbMail,
                        MbMobile = p.MbMobile,
                        MbName = p.MbName,
                        MbNo = p.MbNo,
                        UploadFlag = p.UploadFlag,
                        MbNumLimit = p.MbNumLimit,
                        MbPassword = p.MbPassword,
                        MbPromotText = p.MbPromotText,
                        MbRankId = p.MbRankId,
                        MbSex = p.MbSex,
                        MbSpellName = p.MbSpellName,
                        MbTel = p.MbTel,
                        Mbtype = p.Mbtype,
                        MbZip = p.MbZip,
                        ModifyDate = p.ModifyDate,
                        ModifyMan = p.ModifyMan,
                        Remark = p.Remark,
                        RespectName = p.RespectName,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        WarehouseID = p.WarehouseID,
                        WxCardSetId = p.WxCardSetId,
                        WxCardSetMode = p.WxCardSetMode,
                        WxOpenId = p.WxOpenId,
                        WxOpenIdSelf = p.WxOpenIdSelf,
                    };
                }));
                // All rows of the batch are committed by this one SaveChanges.
                return dataContext.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// Returns one page of members, filtered by an optional search string, with Total and
        /// PageCount for the whole filtered set. Index is 1-based and Size must not be 0, because
        /// PageCount divides by it.
        /// </summary>
        public Page<PosMbInfo> GetMbInfoPaging(QueryParams queryParams)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                Page<PosMbInfo> page = new Page<PosMbInfo>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size,
                };
                // The identity Select turns the DbSet into a plain IQueryable, so the Where result
                // below can be assigned back to the same variable.
                var queryGoods = dataContext.MbInfoTable.Select(q => q);
                if (!string.IsNullOrEmpty(queryParams.QueryString))
                {
                    // Card number and mobile match on any substring, while the name must equal the
                    // search string exactly; "138" finds every card or mobile containing 138 but
                    // no member named "Li" when searching "L".
                    queryGoods = queryGoods.Where(p => p.MbCardNo.Contains(queryParams.QueryString)|| p.MbMobile.Contains(queryParams.QueryString)||p.MbName==queryParams.QueryString);
                }
                // Count runs as its own query on the filtered set before any paging, so Total is
                // the count of all matches, not of this page.
                page.Total = queryGoods.Count();
                // PageCount is Total divided by PageSize rounded up: Total 23 and Size 10 gives
                // 23/10 = 2, the remainder 3 is not 0, so PageCount becomes 3. Total 20 gives
                // exactly 2, and Total 0 gives 0.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount++;
                }
                // LINQ to Entities accepts Skip only on ordered input, so the OrderByDescending by
                // Id is needed here. Rows come highest Id first; Index 3 with Size 10 skips 20
                // rows and takes the next 10. The projection runs in the query, so only this page
                // is loaded.
                page.Items = queryGoods.OrderByDescending(p=>p.Id).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).Select(p => new PosMbInfo
                {
                    Id = p.Id,
                    Account = p.Account,
                    CanHoldAmt = p.CanHoldAmt,
                    CardState = p.CardState,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DeliveryCardFlag = p.DeliveryCardFlag,
                    DeliveryDate = p.DeliveryDate,
                    HaveHoldAmt = p.HaveHoldAmt,
                    IdCardno = p.IdCardno,
                    MbAdd = p.MbAdd,
                    UploadFlag = p.UploadFlag,
                    MbBirthday = p.MbBirthday,
                    MbCardNo = p.MbCardNo,
                    MbDateLimit = p.MbDateLimit,
                    MbExt = p.MbExt,
                    MbMail = p.MbMail,
                    MbMobile = p.MbMobile,
                    MbName = p.MbName,
                    MbNo = p.MbNo,
                    MbNumLimit = p.MbNumLimit,
                    MbPassword = p.MbPassword,
                    MbPromotText = p.MbPromotText,
                    MbRankId = p.MbRankId,
                    MbSex = p.MbSex,
                    MbSpellName = p.MbSpellName,
                    MbTel = p.MbTel,
                    Mbtype = p.Mbtype,
                    MbZip = p.MbZip,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RespectName = p.RespectName,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WxCardSetId = p.WxCardSetId,
                    WxCardSetMode = p.WxCardSetMode,
                    WxOpenId = p.WxOpenId,
                    WxOpenIdSelf = p.WxOpenIdSelf,
                }).ToList();
                return page;
            }
        }
        /// <summary>
        /// 获取批量上传的id
        /// </summary>
        /// <returns></returns>
        public int GetMbInfoPackageId()
        {
            // Returns the largest TId in the table, or 0 when the table is empty, by ordering
            // descending and taking the first row.
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
               var maxEntity = dataContext.MbInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // FirstOrDefault yields null on an empty table, hence the 0 fallback; a caller
                // adding 1 to the result gets 1 as its first value.
                return maxEntity==null? 0: maxEntity.TId;
            }
        }

        /// <summary>
        /// 根据ID获取会员信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public PosMbInfo GetMbInfoById(int id)
        {
            // Looks up by primary key Id; the result is null when no row has that Id.
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                return dataContext.MbInfoTable.Where(p =>p.Id==id).Select(p => new PosMbInfo
                {
                    Id = p.Id,
                    Account = p.Account,
                    CanHoldAmt = p.CanHoldAmt,
                    CardState = p.CardState,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DeliveryCardFlag = p.DeliveryCardFlag,
                    DeliveryDate = p.DeliveryDate,
                    HaveHoldAmt = p.HaveHoldAmt,
                    IdCardno = p.IdCardno,
                    MbAdd = p.MbAdd,
                    UploadFlag = p.UploadFlag,
                    MbBirthday = p.MbBirthday,
                    MbCardNo = p.MbCardNo,
                    MbDateLimit = p.MbDateLimit,
                    MbExt = p.MbExt,
                    MbMail = p.MbMail,
                    MbMobile = p.MbMobile,
                    MbName = p.MbName,
                    MbNo = p.MbNo,
                    MbNumLimit = p.MbNumLimit,
                    MbPassword = p.MbPassword,
                    MbPromotText = p.MbPromotText,
                    MbRankId = p.MbRankId,
                    MbSex = p.MbSex,
                    MbSpellName = p.MbSpellName,
                    MbTel = p.MbTel,
                    Mbtype = p.Mbtype,
                    MbZip = p.MbZip,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RespectName = p.RespectName,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WxCardSetId = p.WxCardSetId,
                    WxCardSetMode = p.WxCardSetMode,
                    WxOpenId = p.WxOpenId,
                    WxOpenIdSelf = p.WxOpenIdSelf,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Pages the Ids of rows whose UploadFlag is not "Y", that is rows not yet marked as
        /// uploaded, with the same 1-based Index and rounded-up PageCount as GetMbInfoPaging. Only
        /// Ids are returned; callers load full records separately, for example with GetMbInfoById.
        /// </summary>
        public Page<int> GetMbInfo(QueryParams queryParams)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                Page<int> page = new Page<int>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size,
                };
                // The filter compares with "Y" exactly, so "N", an empty string or any other value
                // keeps a row in this list.
                var queryGoods = dataContext.MbInfoTable.Where(q => q.UploadFlag != "Y").Select(q=>q.Id);
                page.Total = queryGoods.Count();
                // Same ceiling arithmetic as the member paging: 101 pending rows with Size 50 give
                // 101/50 = 2 plus 1 for the remainder, so 3 pages.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount++;
                }
                // Ids are sorted ascending before Skip, which LINQ to Entities needs; Index 2 with
                // Size 50 skips the first 50 Ids and returns the next 50.
                page.Items = queryGoods.OrderBy(p=>p).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size).ToList();
                return page;
            }
        }

        /// <summary>
        /// 修改传输标志
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetUpPloadById(int id)
        {
            // Marks the row with this Id as uploaded by setting UploadFlag to "Y", which removes
            // it from the Id list of GetMbInfo. When no row has the Id, the loop does nothing,
            // SaveChanges returns 0 and the result is false.
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                // Where on the primary key matches at most one row; ToList loads it so it is
                // tracked and the change below is saved.
                foreach (var item in dataContext.MbInfoTable.Where(p => p.Id == id).ToList())
                {
                    item.UploadFlag = "Y";
                }
                return dataContext.SaveChanges() > 0;
            }
        }


        /// <summary>
        /// Changes only mobile, address, sex and name of the row found by Id; all other columns,
        /// including UploadFlag, stay as they are.
        /// </summary>
        public bool UpdateMbInfoForOpenCard(PosMbInfo posMbInfo)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                var entity = dataContext.MbInfoTable.Where(p => p.Id == posMbInfo.Id).FirstOrDefault();
                    // An empty mobile is stored as null, so "" and null both end up as null.
                    entity.MbMobile = string.IsNullOrEmpty(posMbInfo.MbMobile)?null:posMbInfo.MbMobile;
                    entity.MbAdd = posMbInfo.MbAdd;
                    entity.MbSex = posMbInfo.MbSex;
                    entity.MbName = posMbInfo.MbName;
                // The result is true only if SaveChanges writes the row.
                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Finds a member by exact card number and returns the first matching row mapped to
        /// PosMbInfo, or null when none matches.
        /// </summary>
        public PosMbInfo GetMbInfoByCardNo(string cardNo)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                return dataContext.MbInfoTable.Where(p => p.MbCardNo == cardNo).Select(p => new PosMbInfo
                {
                    Id = p.Id,
                    Account = p.Account,
                    CanHoldAmt = p.CanHoldAmt,
                    CardState = p.CardState,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DeliveryCardFlag = p.DeliveryCardFlag,
                    DeliveryDate = p.DeliveryDate,
                    HaveHoldAmt = p.HaveHoldAmt,
                    IdCardno = p.IdCardno,
                    MbAdd = p.MbAdd,
                    UploadFlag = p.UploadFlag,
                    MbBirthday = p.MbBirthday,
                    MbCardNo = p.MbCardNo,
                    MbDateLimit = p.MbDateLimit,
                    MbExt = p.MbExt,
                    MbMail = p.MbMail,
                    MbMobile = p.MbMobile,
                    MbName = p.MbName,
                    MbNo = p.MbNo,
                    MbNumLimit = p.MbNumLimit,
                    MbPassword = p.MbPassword,
                    MbPromotText = p.MbPromotText,
                    MbRankId = p.MbRankId,
                    MbSex = p.MbSex,
                    MbSpellName = p.MbSpellName,
                    MbTel = p.MbTel,
                    Mbtype = p.Mbtype,
                    MbZip = p.MbZip,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RespectName = p.RespectName,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WxCardSetId = p.WxCardSetId,
                    WxCardSetMode = p.WxCardSetMode,
                    WxOpenId = p.WxOpenId,
                    WxOpenIdSelf = p.WxOpenIdSelf,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Records card issue on the row with this Id: DeliveryCardFlag becomes "Y", the card
        /// number is replaced, and UploadFlag is set to "N" so the row again appears in the Id list
        /// of GetMbInfo.
        /// </summary>
        public bool UpdateFlagByOpenCard(int id,string cardNo)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                var entity = dataContext.MbInfoTable.Where(p => p.Id == id).FirstOrDefault();
                entity.DeliveryCardFlag = "Y";
                // "N" differs from "Y", which is what puts the row back among those not yet
                // uploaded.
                entity.UploadFlag = "N";
                entity.MbCardNo = cardNo;
                return dataContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Finds a member by exact MbNo and returns the first matching row, or null when none
        /// matches.
        /// </summary>
        public PosMbInfo GetMbInfoByMbNo(string mbNo)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                return dataContext.MbInfoTable.Where(p => p.MbNo == mbNo).Select(p => new PosMbInfo
                {
                    Id = p.Id,
                    Account = p.Account,
                    CanHoldAmt = p.CanHoldAmt,
                    CardState = p.CardState,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DeliveryCardFlag = p.DeliveryCardFlag,
                    DeliveryDate = p.DeliveryDate,
                    HaveHoldAmt = p.HaveHoldAmt,
                    IdCardno = p.IdCardno,
                    MbAdd = p.MbAdd,
                    UploadFlag = p.UploadFlag,
                    MbBirthday = p.MbBirthday,
                    MbCardNo = p.MbCardNo,
                    MbDateLimit = p.MbDateLimit,
                    MbExt = p.MbExt,
                    MbMail = p.MbMail,
                    MbMobile = p.MbMobile,
                    MbName = p.MbName,
                    MbNo = p.MbNo,
                    MbNumLimit = p.MbNumLimit,
                    MbPassword = p.MbPassword,
                    MbPromotText = p.MbPromotText,
                    MbRankId = p.MbRankId,
                    MbSex = p.MbSex,
                    MbSpellName = p.MbSpellName,
                    MbTel = p.MbTel,
                    Mbtype = p.Mbtype,
                    MbZip = p.MbZip,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RespectName = p.RespectName,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WxCardSetId = p.WxCardSetId,
                    WxCardSetMode = p.WxCardSetMode,
                    WxOpenId = p.WxOpenId,
                    WxOpenIdSelf = p.WxOpenIdSelf,
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns true when any row's MbNo or MbMobile equals the code exactly. It checks MbNo,
        /// whereas MemberVerifi checks MbCardNo, so the same code can pass here and find no member
        /// there.
        /// </summary>
        public bool MemberVerify(string verifiCode)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                // Any runs as an existence query, so no member data is loaded.
                return dataContext.MbInfoTable.Any(p => p.MbNo == verifiCode || p.MbMobile == verifiCode);
            }
        }

        /// <summary>
        /// Deletes every row whose Id is not 0. RemoveRange enumerates the query, so the rows are
        /// loaded and then deleted by SaveChanges; an empty table gives 0 deletions and a false
        /// result.
        /// </summary>
        public bool RemoveAllData()
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                var list = dataContext.MbInfoTable.Where(a => a.Id != 0);
                dataContext.MbInfoTable.RemoveRange(list);
                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Looks up a member whose card number or mobile equals the code exactly and returns the
        /// first match, or null; a mobile such as 13800000000 finds the member even when the card
        /// number differs.
        /// </summary>
        public PosMbInfo MemberVerifi(string verifiCode)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                return dataContext.MbInfoTable.Where(p => p.MbCardNo == verifiCode || p.MbMobile == verifiCode).Select(p => new PosMbInfo
                {
                    Id = p.Id,
                    Account = p.Account,
                    CanHoldAmt = p.CanHoldAmt,
                    CardState = p.CardState,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DeliveryCardFlag = p.DeliveryCardFlag,
                    DeliveryDate = p.DeliveryDate,
                    HaveHoldAmt = p.HaveHoldAmt,
                    IdCardno = p.IdCardno,
                    MbAdd = p.MbAdd,
                    UploadFlag = p.UploadFlag,
                    MbBirthday = p.MbBirthday,
                    MbCardNo = p.MbCardNo,
                    MbDateLimit = p.MbDateLimit,
                    MbExt = p.MbExt,
                    MbMail = p.MbMail,
                    MbMobile = p.MbMobile,
                    MbName = p.MbName,
                    MbNo = p.MbNo,
                    MbNumLimit = p.MbNumLimit,
                    MbPassword = p.MbPassword,
                    MbPromotText = p.MbPromotText,
                    MbRankId = p.MbRankId,
                    MbSex = p.MbSex,
                    MbSpellName = p.MbSpellName,
                    MbTel = p.MbTel,
                    Mbtype = p.Mbtype,
                    MbZip = p.MbZip,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RespectName = p.RespectName,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WxCardSetId = p.WxCardSetId,
                    WxCardSetMode = p.WxCardSetMode,
                    WxOpenId = p.WxOpenId,
                    WxOpenIdSelf = p.WxOpenIdSelf,
                }).FirstOrDefault();
            }
        }
    }
}
