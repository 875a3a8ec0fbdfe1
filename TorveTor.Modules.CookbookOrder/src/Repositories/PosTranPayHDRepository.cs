/*
 * Stores and reads payment rows for order flows in a SQLite-backed table, copying fields one by
 * one between the PosTranPayHD model and the entity type in both directions. Each method opens its
 * own data context, runs one query or change, saves and disposes it, so no tracked entity or other
 * state carries over between calls. Rows are grouped by Flowno, and some lookups also match
 * VoucherNo. The delete and reset methods act on every row of a flow that meets a discount
 * condition, while the single-row add either inserts a new row or overwrites a matching one. Every
 * write returns whether SaveChanges reported at least one affected row.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using PosTranPayHDEntity = TorveTor.DataAccess.CookbookOrder.Entities.PosTranPayHD;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class PosTranPayHDRepository
    {
        /// <summary>
        /// Inserts every model in the list as a new entity and saves them all in one SaveChanges
        /// call. Id is not copied, so the database assigns it, and the assigned Ids are not written
        /// back to the caller's models. An empty list saves nothing and returns false.
        /// </summary>
        public bool AddPosTranPayHD(List<PosTranPayHD> posTranFlowHDs)
        {
            using (var db = new SQLiteDataContext())
            {
                db.PosTranPayHDTable.AddRange(posTranFlowHDs.Select(p => new PosTranPayHDEntity()
                {
                    Account = p.Account,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    CanModify = p.CanModify,
                    CardNo = p.CardNo,
                    CoinName = p.CoinName,
                    CoinNo = p.CoinNo,
                    CoinRate = p.CoinRate,
                    DiscSolution = p.DiscSolution,
                    DiscStr=p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FromDev = p.FromDev,
                    HaveServiceAmt = p.HaveServiceAmt,
                    IsDirectDisc = p.IsDirectDisc,
                    ItemSeq = p.ItemSeq,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PayAmt = p.PayAmt,
                    PayWay = p.PayWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark=p.Remark,
                    RemarkCn=p.RemarkCn,
                    SellWay=p.SellWay,
                    ServiceAmt=p.ServiceAmt,
                    ServiceDiscStr=p.ServiceDiscStr,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    VipNo = p.VipNo,
                    VoucherNo = p.VoucherNo,
                    WarehouseID = p.WarehouseID,
                    IsScanCode=p.IsScanCode
                }));

                // SaveChanges returns the number of rows written, so true means at least one
                // insert reached the table.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Changes only PayAmt and OperDate on the row with this Id. It returns false when no row
        /// has that Id, and nothing is saved in that case.
        /// </summary>
        public bool ModifyPosTranPayHDById(int id, decimal payAmt)
        {
            using (var db = new SQLiteDataContext())
            {
                var model = db.PosTranPayHDTable.Where(p => p.Id == id).FirstOrDefault();
                if (model == null)
                {
                    return false;
                }
                model.PayAmt = payAmt;
                // OperDate takes the local clock time. GetPosTranPayHDs sorts on this column, so
                // an edited row moves to the top of that list.
                model.OperDate = DateTime.Now;

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Removes the flow's member rows paid with PayWay "A" that have a non-empty VipNo, and
        /// also any of the flow's rows that carry a DiscStr. For example, if flow F has rows (VipNo
        /// "V1", PayWay "A"), (no VipNo, DiscStr "x") and (VipNo "V1", PayWay "B", no DiscStr), the
        /// first two are deleted and the third is kept. It returns false when nothing matched.
        /// </summary>
        public bool DelPosTranPayHDByDisCount(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // Both halves of the OR repeat the Flowno test, so rows from other flows are never
                // touched, whatever their VipNo or DiscStr.
                var list = db.PosTranPayHDTable.Where(p => (p.Flowno == flowNo && (!string.IsNullOrEmpty(p.VipNo) && p.PayWay == "A")) || (p.Flowno == flowNo && !string.IsNullOrEmpty(p.DiscStr))).ToList();
                db.PosTranPayHDTable.RemoveRange(list);

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 扫描会员折扣
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool DelPosTranPayHDByDisCountAmt(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // Sets SpDiscAmt to zero instead of deleting the rows, so their PayAmt and other
                // fields stay as they were. Rows whose SpDiscAmt is null or not positive are left
                // alone. If no row qualifies, nothing changes and the method returns false.
                db.PosTranPayHDTable.Where(p => p.Flowno == flowNo && p.SpDiscAmt != null && p.SpDiscAmt > 0).ToList().ForEach(p =>
                {
                    p.SpDiscAmt = 0;
                });

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 删除会员零时折扣
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        public bool DelPosTranPayHDByMemberDisCount(string flowNo)
        {
            // Uses the same filter as DelPosTranPayHDByDisCount: member rows with PayWay "A" and a
            // non-empty VipNo, plus rows with a DiscStr, all limited to the given flow.
            using (var db = new SQLiteDataContext())
            {
                var list = db.PosTranPayHDTable.Where(p => (p.Flowno == flowNo && (!string.IsNullOrEmpty(p.VipNo) && p.PayWay == "A")) || (p.Flowno == flowNo && !string.IsNullOrEmpty(p.DiscStr))).ToList();
                db.PosTranPayHDTable.RemoveRange(list);

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns null when no row has this Id. The projection does not set Id, so the returned
        /// model's Id is not filled from the row.
        /// </summary>
        public PosTranPayHD GetPosTranPayHDById(int id)
        {
            using (var db = new SQLiteDataContext())
            {
                var model = db.PosTranPayHDTable.Where(p => p.Id == id).Select(p => new PosTranPayHD()
                {
                    Account = p.Account,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    CanModify = p.CanModify,
                    CardNo = p.CardNo,
                    CoinName = p.CoinName,
                    CoinNo = p.CoinNo,
                    CoinRate = p.CoinRate,
                    DiscSolution = p.DiscSolution,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FromDev = p.FromDev,
                    HaveServiceAmt = p.HaveServiceAmt,
                    IsDirectDisc = p.IsDirectDisc,
                    ItemSeq = p.ItemSeq,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PayAmt = p.PayAmt,
                    PayWay = p.PayWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark=p.Remark,
                    RemarkCn=p.RemarkCn,
                    SellWay=p.SellWay,
                    ServiceAmt=p.ServiceAmt,
                    ServiceDiscStr=p.ServiceDiscStr,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    VipNo = p.VipNo,
                    VoucherNo = p.VoucherNo,
                    WarehouseID = p.WarehouseID,
                    IsScanCode=p.IsScanCode
                }).FirstOrDefault();
                return model;
            }
        }

        /// <summary>
        /// Matches the argument against VoucherNo, not Flowno, so only rows whose voucher number
        /// equals the given value are deleted. It returns false when none exist.
        /// </summary>
        public bool DelPosTranPayHDByFlowNo(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var list = db.PosTranPayHDTable.Where(p => p.VoucherNo == flowNo).ToList();
                db.PosTranPayHDTable.RemoveRange(list);

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// The Id is expected to exist, because the lookup result goes straight to Remove without a
        /// not-found check.
        /// </summary>
        public bool DelPosTranPayHDById(int id)
        {
            using (var db = new SQLiteDataContext())
            {
                db.PosTranPayHDTable.Remove(db.PosTranPayHDTable.Where(p => p.Id == id).FirstOrDefault());

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns rows whose VoucherNo or Flowno equals the argument, and an empty list when none
        /// match. Id is included, so results can be passed back to ModifyPosTranPayHDById or
        /// DelPosTranPayHDById.
        /// </summary>
        public List<PosTranPayHD> GetPosTranPayHDByFlowNo(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var list = db.PosTranPayHDTable.Where(p => p.VoucherNo == flowNo || p.Flowno == flowNo).Select(p => new PosTranPayHD()
                {
                    Account = p.Account,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    CanModify = p.CanModify,
                    CardNo = p.CardNo,
                    CoinName = p.CoinName,
                    CoinNo = p.CoinNo,
                    CoinRate = p.CoinRate,
                    DiscSolution = p.DiscSolution,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FromDev = p.FromDev,
                    HaveServiceAmt = p.HaveServiceAmt,
                    IsDirectDisc = p.IsDirectDisc,
                    ItemSeq = p.ItemSeq,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PayAmt = p.PayAmt,
                    PayWay = p.PayWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark=p.Remark,
                    RemarkCn=p.RemarkCn,
                    SellWay=p.SellWay,
                    ServiceAmt=p.ServiceAmt,
                    ServiceDiscStr=p.ServiceDiscStr,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    VipNo = p.VipNo,
                    VoucherNo = p.VoucherNo,
                    WarehouseID = p.WarehouseID,
                    IsScanCode=p.IsScanCode,
                    Id=p.Id
                }).ToList();

                return list;
            }
        }

        /// <summary>
        /// 添加订单付款表
        /// </summary>
        /// <param name="posTranFlowHD"></param>
        /// <returns></returns>
        public bool AddPosTranPayHD(PosTranPayHD posTranFlowHD)
        {
            // Acts as an insert-or-update for one payment row. It first looks for an existing row
            // to overwrite, then rejects the call when the flow already has a plain row with the
            // same PayWay and VipNo, and otherwise inserts or updates. After saving, it writes the
            // affected row's Id back into the caller's model.
            using (var db = new SQLiteDataContext())
            {
                var entity = new PosTranPayHDEntity()
                {
                    Account=posTranFlowHD.Account,
                    ADiscAuthId=posTranFlowHD.ADiscAuthId,
                    AfterDiscAmt=posTranFlowHD.AfterDiscAmt,
                    CanModify=posTranFlowHD.CanModify,
                    CardNo=posTranFlowHD.CardNo,
                    CoinName=posTranFlowHD.CoinName,
                    CoinNo=posTranFlowHD.CoinNo,
                    CoinRate=posTranFlowHD.CoinRate,
                    DiscSolution=posTranFlowHD.DiscSolution,
                    DiscStr=posTranFlowHD.DiscStr,
                    DiscStrCn=posTranFlowHD.DiscStrCn,
                    Flowno=posTranFlowHD.Flowno,
                    FromDev=posTranFlowHD.FromDev,
                    HaveServiceAmt=posTranFlowHD.HaveServiceAmt,
                    IsDirectDisc=posTranFlowHD.IsDirectDisc,
                    ItemSeq=posTranFlowHD.ItemSeq,
                    OperDate=posTranFlowHD.OperDate,
                    OperId=posTranFlowHD.OperId,
                    OutTradeNo=posTranFlowHD.OutTradeNo,
                    OverAmt=posTranFlowHD.OverAmt,
                    PayAmt=posTranFlowHD.PayAmt,
                    PayWay=posTranFlowHD.PayWay,
                    PrePayFlag=posTranFlowHD.PrePayFlag,
                    Remark=posTranFlowHD.Remark,
                    RemarkCn=posTranFlowHD.RemarkCn,
                    SellWay=posTranFlowHD.SellWay,
                    ServiceAmt=posTranFlowHD.ServiceAmt,
                    ServiceDiscStr=posTranFlowHD.ServiceDiscStr,
                    SpDiscAmt=posTranFlowHD.SpDiscAmt,
                    TId=posTranFlowHD.TId,
                    VipNo=posTranFlowHD.VipNo,
                    VoucherNo=posTranFlowHD.VoucherNo,
                    WarehouseID=posTranFlowHD.WarehouseID,
                    IsScanCode=posTranFlowHD.IsScanCode
                };
                PosTranPayHDEntity tempTranPayHDEntity = null;
                // A null SpDiscAmt fails this test and takes the else branch, as zero or a
                // negative value does.
                if (entity.SpDiscAmt > 0)
                {
                    // A row with a special discount is matched on Account, WarehouseID, Flowno,
                    // ItemSeq and the same DiscStrCn. A second discount with different DiscStrCn
                    // text on the same item therefore creates its own row.
                    tempTranPayHDEntity = db.PosTranPayHDTable.FirstOrDefault(p => p.Account == entity.Account && p.WarehouseID == entity.WarehouseID && p.Flowno == entity.Flowno && p.ItemSeq == entity.ItemSeq && p.DiscStrCn == entity.DiscStrCn);
                }
                else
                {
                    // Without a positive special discount, only a member row is matched: same
                    // keys, no DiscStrCn and the same non-empty VipNo. So a non-member entry never
                    // finds a row to update and is always inserted, unless the check below rejects
                    // it.
                    tempTranPayHDEntity = db.PosTranPayHDTable.FirstOrDefault(p => p.Account == entity.Account && p.WarehouseID == entity.WarehouseID && p.Flowno == entity.Flowno && p.ItemSeq == entity.ItemSeq && p.DiscStrCn == null && p.VipNo==entity.VipNo && !string.IsNullOrEmpty(p.VipNo));
                }
                //过滤
                if (db.PosTranPayHDTable.Where(p => p.Account == entity.Account && p.WarehouseID == entity.WarehouseID && p.Flowno == entity.Flowno).ToList().Where(p => p.PayWay == posTranFlowHD.PayWay && p.DiscStrCn == null && p.VipNo == entity.VipNo).Count() > 0)
                {
                    return false;
                }

                // When no match was found, the new entity is added. Otherwise the new entity is
                // discarded and the tracked row's fields are overwritten.
                if (tempTranPayHDEntity == null)
                {
                    db.PosTranPayHDTable.Add(entity);
                }
                else
                {
                    // Every column is overwritten with the incoming values, including the key
                    // fields used in the match. The only exceptions are DiscStr and AfterDiscAmt,
                    // which keep their stored values when the incoming ones are empty or null.
                    tempTranPayHDEntity.Account = posTranFlowHD.Account;
                    tempTranPayHDEntity.ADiscAuthId = posTranFlowHD.ADiscAuthId;
                    tempTranPayHDEntity.AfterDiscAmt = posTranFlowHD.AfterDiscAmt;
                    tempTranPayHDEntity.CanModify = posTranFlowHD.CanModify;
                    tempTranPayHDEntity.CardNo = posTranFlowHD.CardNo;
                    tempTranPayHDEntity.CoinName = posTranFlowHD.CoinName;
                    tempTranPayHDEntity.CoinNo = posTranFlowHD.CoinNo;
                    tempTranPayHDEntity.CoinRate = posTranFlowHD.CoinRate;
                    tempTranPayHDEntity.DiscSolution = posTranFlowHD.DiscSolution;
                    // An empty incoming DiscStr keeps the stored one, so a later plain update does
                    // not wipe a discount string written earlier.
                    tempTranPayHDEntity.DiscStr = string.IsNullOrEmpty(posTranFlowHD.DiscStr) ? tempTranPayHDEntity.DiscStr : posTranFlowHD.DiscStr;
                    tempTranPayHDEntity.DiscStrCn = posTranFlowHD.DiscStrCn;
                    tempTranPayHDEntity.Flowno = posTranFlowHD.Flowno;
                    tempTranPayHDEntity.FromDev = posTranFlowHD.FromDev;
                    tempTranPayHDEntity.HaveServiceAmt = posTranFlowHD.HaveServiceAmt;
                    tempTranPayHDEntity.IsDirectDisc = posTranFlowHD.IsDirectDisc;
                    tempTranPayHDEntity.ItemSeq = posTranFlowHD.ItemSeq;
                    tempTranPayHDEntity.OperDate = posTranFlowHD.OperDate;
                    tempTranPayHDEntity.OperId = posTranFlowHD.OperId;
                    tempTranPayHDEntity.OutTradeNo = posTranFlowHD.OutTradeNo;
                    tempTranPayHDEntity.OverAmt = posTranFlowHD.OverAmt;
                    tempTranPayHDEntity.PayAmt = posTranFlowHD.PayAmt;
                    tempTranPayHDEntity.PayWay = posTranFlowHD.PayWay;
                    tempTranPayHDEntity.PrePayFlag = posTranFlowHD.PrePayFlag;
                    tempTranPayHDEntity.Remark = posTranFlowHD.Remark;
                    tempTranPayHDEntity.RemarkCn = posTranFlowHD.RemarkCn;
                    tempTranPayHDEntity.SellWay = posTranFlowHD.SellWay;
                    tempTranPayHDEntity.ServiceAmt = posTranFlowHD.ServiceAmt;
                    tempTranPayHDEntity.ServiceDiscStr = posTranFlowHD.ServiceDiscStr;
                    tempTranPayHDEntity.SpDiscAmt = posTranFlowHD.SpDiscAmt;
                    tempTranPayHDEntity.VipNo = posTranFlowHD.VipNo;
                    tempTranPayHDEntity.TId = posTranFlowHD.TId;
                    tempTranPayHDEntity.VoucherNo = posTranFlowHD.VoucherNo;
                    tempTranPayHDEntity.WarehouseID = posTranFlowHD.WarehouseID;
                    tempTranPayHDEntity.IsScanCode = posTranFlowHD.IsScanCode;
                    // This repeats the earlier AfterDiscAmt assignment and replaces it: a null
                    // incoming value now keeps the stored amount instead of clearing it.
                    tempTranPayHDEntity.AfterDiscAmt = posTranFlowHD.AfterDiscAmt == null ? tempTranPayHDEntity.AfterDiscAmt : posTranFlowHD.AfterDiscAmt;
                }

                var isSuccess = db.SaveChanges() > 0;
                // After SaveChanges, an inserted entity holds its generated Id. In the update
                // case, though, the entity was never added, so its Id does not identify any row.
                posTranFlowHD.Id = entity.Id;
                if (tempTranPayHDEntity != null)
                {
                    // When an existing row was updated, the caller must get that row's Id, so it
                    // replaces the value set just above.
                    posTranFlowHD.Id = tempTranPayHDEntity.Id;
                }
                return isSuccess;
            }
        }

        public bool CanelDiscToAmt(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                // Zeroes every positive SpDiscAmt in the flow. It returns false when there was
                // nothing to reset.
                db.PosTranPayHDTable.Where(p => p.Flowno == flowNo && p.SpDiscAmt > 0).ToList().ForEach(p =>
                {
                    p.SpDiscAmt = 0;
                });

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取订单付款表
        /// </summary>
        /// <returns></returns>
        public List<PosTranPayHD> GetPosTranPayHDs()
        {
            // Returns every row in the table, across all flows, with the most recently stamped
            // OperDate first and Id included.
            using (var db = new SQLiteDataContext())
            {
                var models = db.PosTranPayHDTable.OrderByDescending(p => p.OperDate).Select(p => new PosTranPayHD()
                {
                    Account = p.Account,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    CanModify = p.CanModify,
                    CardNo = p.CardNo,
                    CoinName = p.CoinName,
                    CoinNo = p.CoinNo,
                    CoinRate = p.CoinRate,
                    DiscSolution = p.DiscSolution,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.Flowno,
                    FromDev = p.FromDev,
                    HaveServiceAmt = p.HaveServiceAmt,
                    IsDirectDisc = p.IsDirectDisc,
                    ItemSeq = p.ItemSeq,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PayAmt = p.PayAmt,
                    PayWay = p.PayWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark=p.Remark,
                    RemarkCn=p.RemarkCn,
                    SellWay=p.SellWay,
                    ServiceAmt=p.ServiceAmt,
                    ServiceDiscStr=p.ServiceDiscStr,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    VipNo = p.VipNo,
                    VoucherNo = p.VoucherNo,
                    WarehouseID = p.WarehouseID,
                    IsScanCode=p.IsScanCode,
                    Id=p.Id
                }).ToList();
                return models;
            }
        }

        public int GetPosTranPayHDPackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                // Sorting TId in descending order and taking the first row gives the largest TId.
                // For example, rows with TId 3, 7 and 5 yield 7. An empty table yields 0.
                var entity = db.PosTranPayHDTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return entity == null ? 0 : entity.TId;
            }
        }
    }
}
