/*
 * Converts taste-reason category records between the module's model type and the SQLite entity
 * type, opening a fresh SQLiteDataContext in each method and disposing it before returning. Writes
 * map each model onto a new entity and commit with SaveChanges. Reads filter or sort the table,
 * project each row back into a new model and materialize the list while the context is still open.
 * No state is kept between calls. The style value "B" splits rows between GetRemarkCats and
 * GetPracticeCats, and GetTasteReasonCatPackageId reports the highest stored TId.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.DataAccess.CookbookOrder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class TasteReasonCatRepository
    {
        /// <summary>
        /// Copies each model's fields, Id included, into a new entity and inserts them all in one
        /// SaveChanges. Returns true only when at least one row was written, so an empty list gives
        /// false.
        /// </summary>
        public bool AddTasteReasonCat(List<IModuleServices.CookbookOrder.Models.TasteReasonCat> tasteReasonCat)
        {
            using (var ctx = new SQLiteDataContext())
            {
                // AddRange enumerates this lazy Select, so the models are read at this point, and
                // a null list throws here before anything is saved.
                ctx.TasteReasonCatTable.AddRange(tasteReasonCat.Select(p =>
                new DataAccess.CookbookOrder.Entities.TasteReasonCat
                {
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FDefColor = p.FDefColor,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    Account = p.Account,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }));
                return ctx.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns every category whose TasteCatStyle is not "B", the counterpart of GetRemarkCats,
        /// with no ordering applied.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReasonCat> GetPracticeCats()
        {
            using (var session = new SQLiteDataContext())
            {
                // ToList runs the query inside the using block. A query returned without it would
                // run later against a context that has already been disposed.
                return session.TasteReasonCatTable.Where(p => p.TasteCatStyle != "B")
                    .Select(p => new IModuleServices.CookbookOrder.Models.TasteReasonCat()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FDefColor = p.FDefColor,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }).ToList();
            }
        }

        /// <summary>
        /// Deletes every row whose Id is not 0 in a single commit, so a row stored with Id 0 is
        /// kept. Returns false when nothing was deleted, including on an empty table.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var ctx = new SQLiteDataContext())
            {
                // This only builds the filter. RemoveRange reads the matching rows and marks them
                // deleted, and nothing leaves the table until SaveChanges.
                System.Linq.IQueryable<DataAccess.CookbookOrder.Entities.TasteReasonCat> entity = ctx.TasteReasonCatTable.Where(p => (p.Id != 0));
                ctx.TasteReasonCatTable.RemoveRange(entity);
                return ctx.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns categories whose TasteCatNo is in nos. Each matching row appears once even if
        /// its number repeats in nos, numbers with no row add nothing, and an empty array gives an
        /// empty list.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReasonCat> GetTasteReasonCatByNos(string[] nos)
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonCatTable.Where(p => nos.Contains(p.TasteCatNo))
                    .Select(p => new IModuleServices.CookbookOrder.Models.TasteReasonCat()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FDefColor = p.FDefColor,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }).ToList();
            }
        }

        /// <summary>
        /// Returns only categories with TasteCatStyle "B"; GetPracticeCats returns the others.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReasonCat> GetRemarkCats()
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonCatTable.Where(p => p.TasteCatStyle == "B")
                    .Select(p => new IModuleServices.CookbookOrder.Models.TasteReasonCat()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FDefColor = p.FDefColor,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }).ToList();
            }
        }

        /// <summary>
        /// Reads the whole table with no filter or ordering.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReasonCat> GetTasteReasonCats()
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonCatTable
                    .Select(p => new IModuleServices.CookbookOrder.Models.TasteReasonCat()
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FDefColor = p.FDefColor,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }).ToList();
            }
        }

        /// <summary>
        /// Keeps only categories whose TstCatStatus is "Y" and sorts them by FIndex ascending
        /// before projecting. For example, FIndex values 3, 1, 2 come back in the order 1, 2, 3.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReasonCat> GetTasteCats()
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonCatTable.Where(t => t.TstCatStatus == "Y").OrderBy(t => t.FIndex).Select(p => new IModuleServices.CookbookOrder.Models.TasteReasonCat
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FDefColor = p.FDefColor,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }).ToList();
            }
        }

        /// <summary>
        /// Sorts by TId descending and takes the first row, so TIds 4, 9, 6 give 9. An empty table
        /// gives 0 because FirstOrDefault returns null.
        /// </summary>
        public int GetTasteReasonCatPackageId()
        {
            using (var session = new SQLiteDataContext())
            {
                var result = session.TasteReasonCatTable.OrderByDescending(p=> p.TId).FirstOrDefault();
                return result == null ? 0 : result.TId;
            }
        }
    }
}
