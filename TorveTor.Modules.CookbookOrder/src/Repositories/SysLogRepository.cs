/*
 * Writes system log entries and reads them back one page at a time, filtered by log type and
 * newest first. Level and type are enums in the model and are stored as integers in the entity,
 * cast in each direction. Each method uses its own context, so the count and the page slice are
 * read within one context per call.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using System.Linq;
using POCOEntity = TorveTor.DataAccess.CookbookOrder.Entities;
using POCOModel = TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// 系统日志数据访问层
    /// </summary>
    public class SysLogRepository
    {
        /// <summary>
        /// 添加系统日志
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool AddSysLog(POCOModel.SysLog log)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                // Enum values are stored as their integer codes, and Id is not set here.
                dataContext.SysLogTable.Add(new POCOEntity.SysLog()
                {
                    CreateTime = log.CreateTime,
                    Levevel = (int)log.Levevel,
                    Message = log.Message,
                    TraceInfo = log.TraceInfo,
                    Type = (int)log.Type
                });
                return dataContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取系统日志分页对象
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public Page<POCOModel.SysLog> GetRestSysLog(POCOModel.QueySysLogParams queryParams)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                Page<POCOModel.SysLog> page = new Page<POCOModel.SysLog>()
                {
                    PageIndex = queryParams.Index,
                    PageSize = queryParams.Size
                };
                // Total and the page slice both come from this same type-filtered query, so
                // PageCount and Items describe the same set of rows.
                var querySource = dataContext.SysLogTable.Where(q => q.Type == queryParams.Type);
                page.Total = querySource.Count();
                // PageCount is Total divided by PageSize, rounded up: 25 rows at size 10 give 2 by
                // integer division, and the remainder 5 adds one page for 3. PageSize must be
                // nonzero for this division.
                page.PageCount = page.Total / page.PageSize;
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount += 1;
                }
                // Index is 1-based: index 3 at size 10 skips 20 rows and takes up to 10, counting
                // down from the highest Id. Id is not copied into the returned models.
                page.Items = querySource.OrderByDescending(p => p.Id)
                    .Skip((queryParams.Index - 1) * queryParams.Size)
                    .Take(queryParams.Size)
                    .Select(p => new POCOModel.SysLog()
                    {
                        CreateTime = p.CreateTime,
                        Levevel = (POCOModel.LogLevevel)p.Levevel,
                        Message = p.Message,
                        TraceInfo = p.TraceInfo,
                        Type = (POCOModel.LogType)p.Type
                    }).ToList();
                return page;
            }
        }
    }
}
