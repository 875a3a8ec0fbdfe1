/*
 * Converts taste-reason records between the module's model type and the SQLite entity type,
 * opening a fresh SQLiteDataContext for every call and disposing it before returning. Inserts map
 * each model to a new entity and commit with one SaveChanges. Lookups filter the table by category
 * number (TasteCatno) or by reason number (TasteNo), project rows into new models, and materialize
 * them with ToList while the context is open. GetRemarks and GetPractices run the same filter, so
 * what they return depends only on the category numbers passed in. GetTasteReasonPackageId gives
 * the highest TId, or 0 when the table is empty.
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
    public class TasteReasonRepository
    {
        /// <summary>
        /// Copies each model's fields, Id included, into a new entity and inserts them all in a
        /// single SaveChanges. The result is true only when at least one row was written, so an
        /// empty list gives false.
        /// </summary>
        public bool AddTasteReason(List<IModuleServices.CookbookOrder.Models.TasteReason> tasteReasons)
        {
            using (var ctx = new SQLiteDataContext())
            {
                // AddRange enumerates this lazy Select, so the models are read here, and a null
                // list throws before any save.
                ctx.TasteReasonTable.AddRange(tasteReasons.Select(p =>
                new DataAccess.CookbookOrder.Entities.TasteReason
                {
                    Account = p.Account,
                    AmtStyle = p.AmtStyle,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    QtyStyle = p.QtyStyle,
                    ReasonAmt = p.ReasonAmt,
                    Remark = p.Remark,
                    TasteCatno = p.TasteCatno,
                    TasteName = p.TasteName,
                    TasteNo = p.TasteNo,
                    TId = p.TId
                }));
                return ctx.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Returns every reason whose TasteCatno is one of tasteCatnos. Passing the TasteCatNo
        /// values of categories read through TasteReasonCatRepository yields the reasons under
        /// those categories, and an empty sequence gives an empty list.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReason> GetRemarks(IEnumerable<string> tasteCatnos)
        {
            using (var session = new SQLiteDataContext())
            {
                // ToList must run inside the using block; a deferred query would otherwise execute
                // against an already disposed context.
                return session.TasteReasonTable.Where(p => tasteCatnos.Contains(p.TasteCatno))
                                            .Select(p => new IModuleServices.CookbookOrder.Models.TasteReason
                                              {
                                                  Account = p.Account,
                                                  CreateDate = p.CreateDate,
                                                  CreateTime = p.CreateTime,
                                                  AmtStyle = p.AmtStyle,
                                                  Id = p.Id,
                                                  Id_local = p.Id_local,
                                                  ModifyDate = p.ModifyDate,
                                                  QtyStyle = p.QtyStyle,
                                                  ReasonAmt = p.ReasonAmt,
                                                  Remark = p.Remark,
                                                  TasteCatno = p.TasteCatno,
                                                  TasteName = p.TasteName,
                                                  TasteNo = p.TasteNo,
                                                  TId = p.TId
                                              }).ToList();
            }
        }


        /// <summary>
        /// Deletes every row whose Id is not 0 in one commit, leaving any row with Id 0 in place.
        /// Returns false when no row was deleted.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var ctx = new SQLiteDataContext())
            {
                // This only builds the filter; RemoveRange marks the matching rows, and
                // SaveChanges removes them.
                System.Linq.IQueryable<DataAccess.CookbookOrder.Entities.TasteReason> entity = ctx.TasteReasonTable.Where(p => (p.Id != 0));
                ctx.TasteReasonTable.RemoveRange(entity);
                return ctx.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Same query as GetRemarks; the result differs only through the category numbers the
        /// caller passes.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReason> GetPractices(IEnumerable<string> tasteCatnos)
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonTable.Where(p => tasteCatnos.Contains(p.TasteCatno))
                                            .Select(p => new IModuleServices.CookbookOrder.Models.TasteReason
                                            {
                                                Account = p.Account,
                                                CreateDate = p.CreateDate,
                                                CreateTime = p.CreateTime,
                                                AmtStyle = p.AmtStyle,
                                                Id = p.Id,
                                                Id_local = p.Id_local,
                                                ModifyDate = p.ModifyDate,
                                                QtyStyle = p.QtyStyle,
                                                ReasonAmt = p.ReasonAmt,
                                                Remark = p.Remark,
                                                TasteCatno = p.TasteCatno,
                                                TasteName = p.TasteName,
                                                TasteNo = p.TasteNo,
                                                TId = p.TId
                                            }).ToList();
            }
        }

        /// <summary>
        /// Matches on TasteNo rather than the category number. Each row is returned once however
        /// often its number repeats in tasteNos, and numbers with no row add nothing.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReason> GetTasteReasonByTasteNos(string[] tasteNos)
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonTable.Where(p => tasteNos.Contains(p.TasteNo)).Select(p => new IModuleServices.CookbookOrder.Models.TasteReason
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    AmtStyle = p.AmtStyle,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    QtyStyle = p.QtyStyle,
                    ReasonAmt = p.ReasonAmt,
                    Remark = p.Remark,
                    TasteCatno = p.TasteCatno,
                    TasteName = p.TasteName,
                    TasteNo = p.TasteNo,
                    TId = p.TId
                }).ToList();
            }
        }

        /// <summary>
        /// Reads the whole table with no filter or ordering.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.TasteReason> GetTasteReasons()
        {
            using (var session = new SQLiteDataContext())
            {
                return session.TasteReasonTable
                                            .Select(p => new IModuleServices.CookbookOrder.Models.TasteReason
                                            {
                                                Account = p.Account,
                                                CreateDate = p.CreateDate,
                                                CreateTime = p.CreateTime,
                                                AmtStyle = p.AmtStyle,
                                                Id = p.Id,
                                                Id_local = p.Id_local,
                                                ModifyDate = p.ModifyDate,
                                                QtyStyle = p.QtyStyle,
                                                ReasonAmt = p.ReasonAmt,
                                                Remark = p.Remark,
                                                TasteCatno = p.TasteCatno,
                                                TasteName = p.TasteName,
                                                TasteNo = p.TasteNo,
                                                TId = p.TId
                                            }).ToList();
            }
        }

        /// <summary>
        /// Sorts by TId descending and takes the first row, so TIds 2, 8, 5 give 8. An empty table
        /// gives 0 because FirstOrDefault returns null.
        /// </summary>
        public int GetTasteReasonPackageId()
        {
            using (var session = new SQLiteDataContext())
            {
                var result = session.TasteReasonTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return result == null ? 0 : result.TId;
            }
        }
    }
}
