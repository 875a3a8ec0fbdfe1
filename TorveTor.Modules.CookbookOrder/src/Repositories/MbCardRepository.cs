/*
 * Keeps a local SQLite copy of member cards and converts them between the module's MbCard model
 * and the data-access MbCard entity, copying the same field set in both directions. Each method
 * opens its own SQLiteDataContext and disposes it before returning, so no tracked entities or
 * other state carry over between calls. Cards are added in bulk, and GetMbCardPackageId reports
 * the highest TId stored. Balance edits set CardUpFlag to "N". GetMbCard pages the Ids of rows
 * whose flag is anything but "Y", and SetUpPloadById sets "Y", which drops a row from later pages.
 */
using TorveTor.DataAccess.CookbookOrder;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 会员卡信息
    /// </summary>
    public class MbCardRepository
    {
        /// <summary>
        /// 添加会员卡信息
        /// </summary>
        /// <param name="posMbInfos"></param>
        /// <returns></returns>
        public bool AddMbCard(List<IModuleServices.CookbookOrder.Models.MbCard> posMbInfos) {
            // The context lives only for this call, so the added entities are written by the
            // single SaveChanges below.
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Select is lazy; AddRange enumerates it once, building one new entity per model
                // in list order. CardUpFlag is copied as given, so each row's upload state comes
                // from the caller's data rather than being set here.
                db.MbCardTable.AddRange(posMbInfos.Select(p => new DataAccess.CookbookOrder.Entities.MbCard
                {
                    Account = p.Account,
                    AmtFlag = p.AmtFlag,
                    CardAddAmt = p.CardAddAmt,
                    CardAmt_b = p.CardAmt_b,
                    CardAmt_blst = p.CardAmt_blst,
                    CardAmt_g = p.CardAmt_g,
                    CardAmt_glst = p.CardAmt_glst,
                    CardAmt_up = p.CardAmt_up,
                    CardCurrAmt = p.CardCurrAmt,
                    CardCurrScore = p.CardCurrScore,
                    CardDeliveryDate = p.CardDeliveryDate,
                    CardEndDate = p.CardEndDate,
                    CardGrowUp = p.CardGrowUp,
                    CardID = p.CardID,
                    CardIDFlow = p.CardIDFlow,
                    CardPwd = p.CardPwd,
                    CardRePwd = p.CardRePwd,
                    CardStartDate = p.CardStartDate,
                    CardStatus = p.CardStatus,
                    CardSubAmt = p.CardSubAmt,
                    CardSubScore = p.CardSubScore,
                    CardTAmt = p.CardTAmt,
                    CardTScore = p.CardTScore,
                    CardTypeID = p.CardTypeID,
                    CardUpFlag = p.CardUpFlag,
                    CardUseedTime = p.CardUseedTime,
                    CardUseTime = p.CardUseTime,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    Discount = p.Discount,
                    lstAddDate = p.lstAddDate,
                    lstSaleDate = p.lstSaleDate,
                    MarkNo = p.MarkNo,
                    MbExt = p.MbExt,
                    mbno = p.mbno,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    OrgCardId = p.OrgCardId,
                    PhysiNo = p.PhysiNo,
                    Remark = p.Remark,
                    ScoreFlag = p.ScoreFlag,
                    SellWay = p.SellWay,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WriteCardFlag = p.WriteCardFlag,
                }));
                // True only when SaveChanges reports at least one written entry. An empty list
                // adds nothing and so returns false.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 获取会员卡下载编号
        /// </summary>
        /// <returns></returns>
        public int GetMbCardPackageId() {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Sorts by TId descending and takes the first row, which gives the largest TId in
                // the table.
                var item = db.MbCardTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // An empty table gives 0. Otherwise, with stored TIds 5, 12 and 9 the result is
                // 12.
                return item == null ? 0 : item.TId;
            }
        }
        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        /// <param name="cardIds"></param>
        /// <returns></returns>
        public List<IModuleServices.CookbookOrder.Models.MbCard> GetMbCardByCardIds(params string[] cardIds) {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // cardIds.Contains inside Where filters to rows whose CardID is in the array, and
                // Select builds the model objects directly from each matching row. An empty array
                // matches nothing and yields an empty list. Repeating an id in the array does not
                // repeat a row. No OrderBy is applied, so the order of the results is not fixed.
                var items = db.MbCardTable
                    .Where(p => cardIds.Contains(p.CardID))
                    .Select(p => new IModuleServices.CookbookOrder.Models.MbCard {
                        Account = p.Account,
                        AmtFlag = p.AmtFlag,
                        CardAddAmt = p.CardAddAmt,
                        CardAmt_b = p.CardAmt_b,
                        CardAmt_blst = p.CardAmt_blst,
                        CardAmt_g = p.CardAmt_g,
                        CardAmt_glst = p.CardAmt_glst,
                        CardAmt_up = p.CardAmt_up,
                        CardCurrAmt = p.CardCurrAmt,
                        CardCurrScore = p.CardCurrScore,
                        CardDeliveryDate = p.CardDeliveryDate,
                        CardEndDate = p.CardEndDate,
                        CardGrowUp = p.CardGrowUp,
                        CardID = p.CardID,
                        CardIDFlow = p.CardIDFlow,
                        CardPwd = p.CardPwd,
                        CardRePwd = p.CardRePwd,
                        CardStartDate = p.CardStartDate,
                        CardStatus = p.CardStatus,
                        CardSubAmt = p.CardSubAmt,
                        CardSubScore = p.CardSubScore,
                        CardTAmt = p.CardTAmt,
                        CardTScore = p.CardTScore,
                        CardTypeID = p.CardTypeID,
                        CardUpFlag = p.CardUpFlag,
                        CardUseedTime = p.CardUseedTime,
                        CardUseTime = p.CardUseTime,
                        CreateDate = p.CreateDate,
                        CreateMan = p.CreateMan,
                        Discount = p.Discount,
                        lstAddDate = p.lstAddDate,
                        lstSaleDate = p.lstSaleDate,
                        MarkNo = p.MarkNo,
                        MbExt = p.MbExt,
                        mbno = p.mbno,
                        ModifyDate = p.ModifyDate,
                        ModifyMan = p.ModifyMan,
                        OrgCardId = p.OrgCardId,
                        PhysiNo = p.PhysiNo,
                        Remark = p.Remark,
                        ScoreFlag = p.ScoreFlag,
                        SellWay = p.SellWay,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        WarehouseID = p.WarehouseID,
                        WriteCardFlag = p.WriteCardFlag,
                    })
                    .ToList();
                // ToList has already run the query, so the list is fully loaded before the context
                // is disposed.
                return items;
            }
        }
        /// <summary>
        /// 更新会员卡信息
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="cardCurrAmt"></param>
        /// <param name="cardAddAmt"></param>
        /// <param name="cardAmt_b"></param>
        /// <returns></returns>
        public bool UpdateMbCard(string cardId, decimal cardCurrAmt, decimal cardAddAmt, decimal cardAmt_b)
        {
            // UpdateMbCard overwrites the three amounts with the given values, whereas
            // RechargeMbCard adds to them.
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // If several rows share this CardID, only the first one returned is changed.
                var item = db.MbCardTable.Where(p => p.CardID == cardId).FirstOrDefault();
                // An unknown CardID changes nothing, and the method then returns false from
                // SaveChanges.
                if (item != null)
                {
                    item.CardCurrAmt = cardCurrAmt;
                    item.CardAddAmt = cardAddAmt;
                    item.CardAmt_b = cardAmt_b;
                    // "N" puts the row back among those GetMbCard lists as not uploaded.
                    item.CardUpFlag = "N";
                }

                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="amt"></param>
        /// <returns></returns>
        public bool RechargeMbCard(string cardId, decimal amt)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Only the first row with this CardID is changed, the same as in UpdateMbCard.
                var item = db.MbCardTable.Where(p => p.CardID == cardId).FirstOrDefault();
                if (item != null)
                {
                    //充值
                    if (amt >= 0)
                    {
                        // A zero or positive amt raises the current balance, CardAddAmt and
                        // CardAmt_b by the same amount. For example, balance 50 and amt 20 give
                        // 70. A zero amt leaves the amounts unchanged but still sets the flag to
                        // "N".
                        item.CardCurrAmt = item.CardCurrAmt + amt;
                        item.CardAddAmt = item.CardAddAmt + amt;
                        item.CardAmt_b = item.CardAmt_b + amt;
                        item.CardUpFlag = "N";
                    }
                    //退款
                    else
                    {
                        // A negative amt is applied only when the current balance covers it. With
                        // balance 50, amt -30 leaves 20. With amt -60 the card is left as it is,
                        // and the method returns false unless something else was changed.
                        if (item.CardCurrAmt >= -amt && amt < 0)
                        {
                            // A refund lowers the same three fields that a top-up raises, so
                            // CardAddAmt and CardAmt_b go down by the refunded amount too.
                            item.CardCurrAmt = item.CardCurrAmt + amt;
                            item.CardAddAmt = item.CardAddAmt + amt;
                            item.CardAmt_b = item.CardAmt_b + amt;
                            item.CardUpFlag = "N";
                        }
                    }
                }

                // True only when a card was found and a change was saved. An unknown card or a
                // refund larger than the balance gives false.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.MbCard GetMbCardById(int id) {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Filters on the local Id key rather than CardID, and builds the model inside the
                // query. FirstOrDefault returns null when no row has this Id.
                var item = db.MbCardTable.Where(p => p.Id == id)
                    .Select(p => new IModuleServices.CookbookOrder.Models.MbCard
                    {
                        Account = p.Account,
                        AmtFlag = p.AmtFlag,
                        CardAddAmt = p.CardAddAmt,
                        CardAmt_b = p.CardAmt_b,
                        CardAmt_blst = p.CardAmt_blst,
                        CardAmt_g = p.CardAmt_g,
                        CardAmt_glst = p.CardAmt_glst,
                        CardAmt_up = p.CardAmt_up,
                        CardCurrAmt = p.CardCurrAmt,
                        CardCurrScore = p.CardCurrScore,
                        CardDeliveryDate = p.CardDeliveryDate,
                        CardEndDate = p.CardEndDate,
                        CardGrowUp = p.CardGrowUp,
                        CardID = p.CardID,
                        CardIDFlow = p.CardIDFlow,
                        CardPwd = p.CardPwd,
                        CardRePwd = p.CardRePwd,
                        CardStartDate = p.CardStartDate,
                        CardStatus = p.CardStatus,
                        CardSubAmt = p.CardSubAmt,
                        CardSubScore = p.CardSubScore,
                        CardTAmt = p.CardTAmt,
                        CardTScore = p.CardTScore,
                        CardTypeID = p.CardTypeID,
                        CardUpFlag = p.CardUpFlag,
                        CardUseedTime = p.CardUseedTime,
                        CardUseTime = p.CardUseTime,
                        CreateDate = p.CreateDate,
                        CreateMan = p.CreateMan,
                        Discount = p.Discount,
                        lstAddDate = p.lstAddDate,
                        lstSaleDate = p.lstSaleDate,
                        MarkNo = p.MarkNo,
                        MbExt = p.MbExt,
                        mbno = p.mbno,
                        ModifyDate = p.ModifyDate,
                        ModifyMan = p.ModifyMan,
                        OrgCardId = p.OrgCardId,
                        PhysiNo = p.PhysiNo,
                        Remark = p.Remark,
                        ScoreFlag = p.ScoreFlag,
                        SellWay = p.SellWay,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        WarehouseID = p.WarehouseID,
                        WriteCardFlag = p.WriteCardFlag,
                    })
                    .FirstOrDefault();
                return item;
            }
        }
        /// <summary>
        /// 获取未上传的会员卡记录
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Core.Common.FormatModel.Page<int> GetMbCard(Core.Common.FormatModel.QueryParams queryParams)
        {
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                // PageIndex is echoed from queryParams as given, and the Skip below treats it as
                // 1-based.
                Core.Common.FormatModel.Page<int> page = new Core.Common.FormatModel.Page<int>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };
                // The query is only defined here. Count and the page fetch below each run it
                // separately against the table.
                var infos = from q in sqlite.MbCardTable
                            where q.CardUpFlag != "Y"
                            select q.Id;
                // Counts every row whose CardUpFlag is anything other than "Y".
                page.Total = infos.Count();
                // Integer division is rounded up by the remainder check below. Total 25 and
                // PageSize 10 give 2, and the remainder of 5 makes it 3. PageSize must be nonzero,
                // because it is used as a divisor here.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount += 1;
                }
                // Ordering by Id keeps page boundaries stable between calls. With Index 3 and Size
                // 10, it skips 20 ids and takes at most 10, so 25 pending rows leave 5 on that
                // page.
                page.Items = infos.OrderBy(p => p)
                    .Skip((queryParams.Index - 1) * queryParams.Size)
                    .Take(queryParams.Size)
                    .ToList();
                return page;
            }
        }
        /// <summary>
        /// 清空本地数据
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Selects every row whose Id is not 0, which covers all rows that have a nonzero
                // key.
                var items = db.MbCardTable.Where(p => p.Id != 0);
                db.MbCardTable.RemoveRange(items);

                // Returns false when there was nothing to delete.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 设置已上传
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetUpPloadById(int id)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                var item = db.MbCardTable.Where(p => p.Id == id).FirstOrDefault();
                // Marking "Y" excludes the row from GetMbCard, while UpdateMbCard and
                // RechargeMbCard set it back to "N".
                item.CardUpFlag = "Y";

                // Gives true when the flag was saved as a change.
                return db.SaveChanges() > 0;
            }
        }
    }
}
