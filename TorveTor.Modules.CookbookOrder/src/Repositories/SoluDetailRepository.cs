/*
 * Stores and reads solution detail rows in the local SQLite store, copying each field between the
 * module's model objects and the data-access entities. Each method opens and disposes its own
 * SQLiteDataContext, so calls share no state and nothing stays tracked between them. Writes report
 * success only when at least one row was saved, so an empty input or an empty table yields false.
 * The highest TId in the table is reported as the package id, and RemoveAllData clears the table
 * in a single save.
 */
using TorveTor.DataAccess.CookbookOrder;
using System.Collections.Generic;
using System.Linq;
using POCOEntity = TorveTor.DataAccess.CookbookOrder.Entities;
using POCOModel = TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class SoluDetailRepository
    {
        /// <summary>
        /// Copies every model into a new entity and inserts them all with one SaveChanges; an empty
        /// list writes nothing and returns false, and a null list makes Select throw.
        /// </summary>
        public bool AddSoluDetail(List<POCOModel.SoluDetail> soluDetails)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                dbContext.SoluDetailTable.AddRange(soluDetails.Select(p => new POCOEntity.SoluDetail()
                {
                    Account = p.Account,
                    BTime = p.BTime,
                    EndAmt = p.EndAmt,
                    ETime = p.ETime,
                    GiftType = p.GiftType,
                    KeyNo = p.KeyNo,
                    KitPrt1 = p.KitPrt1,
                    KitPrt2 = p.KitPrt2,
                    KitPrt3 = p.KitPrt3,
                    KitPrtKc = p.KitPrtKc,
                    Remark = p.Remark,
                    SoluAmt = p.SoluAmt,
                    SoluItem = p.SoluItem,
                    SoluNo = p.SoluNo,
                    SoluType = p.SoluType,
                    StartAmt = p.StartAmt,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseId = p.WarehouseId

                }));
                return dbContext.SaveChanges() > 0;
            }
        }

        public List<POCOModel.SoluDetail> GetSoluDetailBySoluNo(string soluNo,string soluType)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Both SoluNo and SoluType must match exactly, and ToList runs the query before
                // the context is disposed, so the caller receives plain model objects that are not
                // tracked.
                return dbContext.SoluDetailTable.Where(p => p.SoluNo == soluNo && p.SoluType == soluType)
                    .Select(p => new POCOModel.SoluDetail()
                    {
                        Account = p.Account,
                        BTime = p.BTime,
                        EndAmt = p.EndAmt,
                        ETime = p.ETime,
                        GiftType = p.GiftType,
                        KeyNo = p.KeyNo,
                        KitPrt1 = p.KitPrt1,
                        KitPrt2 = p.KitPrt2,
                        KitPrt3 = p.KitPrt3,
                        KitPrtKc = p.KitPrtKc,
                        Remark = p.Remark,
                        SoluAmt = p.SoluAmt,
                        SoluItem = p.SoluItem,
                        SoluNo = p.SoluNo,
                        SoluType = p.SoluType,
                        StartAmt = p.StartAmt,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        WarehouseId = p.WarehouseId
                    }).ToList();
            }
        }

        public int GetSoluDetailPackageId()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Returns the largest TId in the table, or 0 when the table is empty; for rows
                // with TId 3, 7 and 5 the result is 7.
                var soluDetail = dbContext.SoluDetailTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return soluDetail == null ? 0 : soluDetail.TId;
            }
        }

        public bool RemoveAllData()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Selects every row whose Id is not 0 and deletes them in one save; the result is
                // false when there was nothing to remove.
                var soluDetails = dbContext.SoluDetailTable.Where(p => p.Id != 0);

                dbContext.SoluDetailTable.RemoveRange(soluDetails);
                return dbContext.SaveChanges() > 0;
            }
        }
    }
}
