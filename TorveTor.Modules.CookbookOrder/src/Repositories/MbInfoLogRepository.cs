/*
 * Keeps a local SQLite table of member information log entries and converts between the module's
 * MbInfoLog model and the data-access entity. Each method opens and disposes its own
 * SQLiteDataContext. Entries can be added singly or in bulk, and GetMbInfoLogPackageId returns the
 * highest stored TId. GetMbInfoLog pages the Ids of entries whose UploadStatus is not "Y", and
 * SetUpPloadById marks one as uploaded, so it leaves later pages.
 */
using TorveTor.DataAccess.CookbookOrder;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 会员信息日志
    /// </summary>
    public class MbInfoLogRepository
    {
        /// <summary>
        /// 添加会员信息日志
        /// </summary>
        /// <param name="mbInfoLogs"></param>
        /// <returns></returns>
        public bool AddMbInfoLog(List<IModuleServices.CookbookOrder.Models.MbInfoLog> mbInfoLogs) {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Copies ten fields per entry. UploadStatus is not among them, so new rows start
                // with the entity's own value for it.
                db.MbInfoLogTable.AddRange(mbInfoLogs.Select(p => new DataAccess.CookbookOrder.Entities.MbInfoLog
                {
                    Account = p.Account,
                    MbExt = p.MbExt,
                    MbNo = p.MbNo,
                    MbRemark = p.MbRemark,
                    MbState = p.MbState,
                    Operdate = p.Operdate,
                    OperID = p.OperID,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                }));
                // An empty list adds nothing and returns false.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 获取下载编号
        /// </summary>
        /// <returns></returns>
        public int GetMbInfoLogPackageId() {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Largest TId in the table, found the same way as for cards.
                var item = db.MbInfoLogTable.OrderByDescending(p => p.TId).FirstOrDefault();
                // Gives 0 for an empty table.
                return item == null ? 0 : item.TId;
            }
        }
        /// <summary>
        /// 添加会员信息日志
        /// </summary>
        /// <param name="mbInfoLog"></param>
        /// <returns></returns>
        public bool AddMbInfoLog(IModuleServices.CookbookOrder.Models.MbInfoLog mbInfoLog)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // Copies the same fields as the bulk overload, for a single entry.
                db.MbInfoLogTable.Add(new DataAccess.CookbookOrder.Entities.MbInfoLog
                {
                    Account = mbInfoLog.Account,
                    MbExt = mbInfoLog.MbExt,
                    MbNo = mbInfoLog.MbNo,
                    MbRemark = mbInfoLog.MbRemark,
                    MbState = mbInfoLog.MbState,
                    Operdate = mbInfoLog.Operdate,
                    OperID = mbInfoLog.OperID,
                    TId = mbInfoLog.TId,
                    TId_local = mbInfoLog.TId_local,
                    WarehouseID = mbInfoLog.WarehouseID
                });
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 根据记录ID获得会员信息日志
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.MbInfoLog GetMbInfoLogById(int id) {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // FirstOrDefault returns null when no entry has this Id. The model is built inside
                // the query, so UploadStatus is not part of the result.
                var item = db.MbInfoLogTable.Where(p => p.Id == id)
                    .Select(p => new IModuleServices.CookbookOrder.Models.MbInfoLog
                    {
                        Account = p.Account,
                        MbExt = p.MbExt,
                        MbNo = p.MbNo,
                        MbRemark = p.MbRemark,
                        MbState = p.MbState,
                        Operdate = p.Operdate,
                        OperID = p.OperID,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        WarehouseID = p.WarehouseID
                    })
                    .FirstOrDefault();
                return item;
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
                // This sets UploadStatus on the MbInfoLogTable row, the field GetMbInfoLog
                // lists pending rows by. An id that is not found makes item null,
                // and the next line then throws.
                var item = db.MbInfoLogTable.Where(p => p.Id == id).FirstOrDefault();
                item.UploadStatus = "Y";

                // Returns true once the changed flag is saved.
                return db.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// 获取未上传的会员信息日志
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Core.Common.FormatModel.Page<int> GetMbInfoLog(Core.Common.FormatModel.QueryParams queryParams) {
            using (SQLiteDataContext sqlite = new SQLiteDataContext())
            {
                Core.Common.FormatModel.Page<int> page = new Core.Common.FormatModel.Page<int>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };
                // Counts and pages by UploadStatus, while the card repository uses CardUpFlag for
                // the same purpose.
                var infos = from q in sqlite.MbInfoLogTable
                            where q.UploadStatus != "Y"
                            select q.Id;
                page.Total = infos.Count();
                // The page count rounds up, as for cards. For example, 7 pending entries with
                // PageSize 3 give 2 full pages plus a remainder, so 3 pages. PageSize must be
                // nonzero.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount += 1;
                }
                // Index is 1-based. Index 1 skips nothing and takes up to Size ids in ascending
                // order.
                page.Items = infos.OrderBy(p => p)
                    .Skip((queryParams.Index - 1) * queryParams.Size)
                    .Take(queryParams.Size)
                    .ToList();
                return page;
            }
        }
    }
}
