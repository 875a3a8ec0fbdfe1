/*
 * Reads and writes rows of the code table through a local data context, copying fields one by one
 * between the service-layer CodeInfo model and the data-access entity. Each method opens and
 * disposes its own context, so calls share nothing except the stored rows, and the returned models
 * are detached copies. Reads are split by CodeType: rows with "A" and rows with "T" are listed
 * separately, and the "T" rows also serve a name lookup by Codeno. GetCodeInfoPackageId reports
 * the largest TId stored. RemoveAllData and AddCodeInfo together can empty the table and then
 * refill it.
 */
using TorveTor.DataAccess.CookbookOrder;
using Entities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;


namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class CodeInfoRepository
    {
        /// <summary>
        /// Maps each model to a new entity, copying every listed field including TId and TId_local
        /// but not Id, then saves all of them with one SaveChanges call; true means at least one
        /// row was written, so an empty list gives false.
        /// </summary>
        public bool AddCodeInfo(List<CodeInfo> codeInfos)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                sqlLiteContext.CodeInfoTable.AddRange(codeInfos.Select(p => new Entities.CodeInfo
                {

                    CodeName = p.CodeName,
                    Codeno = p.Codeno,
                    CodeType = p.CodeType,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FIndex = p.FIndex,
                    ModifyDate = p.ModifyDate,
                    OrgName = p.OrgName,
                    Other1 = p.Other1,
                    Other2 = p.Other2,
                    Remark = p.Remark,
                    RsBcatName = p.RsBcatName,
                    Account = p.Account,
                    TId = p.TId,
                    TId_local = p.TId_local
                }));
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Sorting by TId descending and taking the first row gives the largest TId stored, or 0
        /// when the table is empty; rows with TIds 3, 7 and 5 give 7.
        /// </summary>
        public int GetCodeInfoPackageId()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                var codeInfo = sqlLiteContext.CodeInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return codeInfo == null ? 0 : codeInfo.TId;
            }
        }

        /// <summary>
        /// 获取退菜原因
        /// </summary>
        /// <returns></returns>
        public List<CodeInfo> GetCanelReason()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // The CodeType filter runs in the query, so only matching rows are read before
                // each is copied into a model; no order is applied, so the list comes back in
                // whatever order the store returns.
                return sqlLiteContext.CodeInfoTable.Where(p => p.CodeType == "A").Select(p => new CodeInfo
                {

                    CodeName = p.CodeName,
                    Codeno = p.Codeno,
                    CodeType = p.CodeType,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FIndex = p.FIndex,
                    ModifyDate = p.ModifyDate,
                    OrgName = p.OrgName,
                    Other1 = p.Other1,
                    Other2 = p.Other2,
                    Remark = p.Remark,
                    RsBcatName = p.RsBcatName,
                    Account = p.Account,
                    TId = p.TId,
                    TId_local = p.TId_local
                }).ToList();
            }
        }
             
        /// <summary>
        /// 通过时段编码查询时段名称
        /// </summary>
        /// <param name="timeBand"></param>
        /// <returns></returns>
        public string GetReasonNameByTimeBand(string timeBand)
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Both conditions must hold: CodeType "T" and an exact Codeno match; the first
                // match's CodeName is returned, or null when nothing matches.
                return sqlLiteContext.CodeInfoTable.Where(p =>p.CodeType=="T"&&p.Codeno==timeBand).Select(p =>p.CodeName).FirstOrDefault();
            }
        }

        /// <summary>
        /// 删除整张表数据
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Every row whose Id isn't 0 is selected for removal; a row with Id 0 stays in the
                // table.
                var foodBCats = sqlLiteContext.CodeInfoTable.Where(a=>a.Id!=0);

                sqlLiteContext.CodeInfoTable.RemoveRange(foodBCats);
                // False when nothing was deleted, for example when the table was already empty.
                return sqlLiteContext.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取时段列表
        /// </summary>
        /// <returns></returns>
        public List<CodeInfo> GetTimeBand()
        {
            using (var sqlLiteContext = new SQLiteDataContext())
            {
                // Same field-by-field copy as the "A" list but for CodeType "T", again with no
                // ordering.
                return sqlLiteContext.CodeInfoTable.Where(p => p.CodeType == "T").Select(p => new CodeInfo
                {

                    CodeName = p.CodeName,
                    Codeno = p.Codeno,
                    CodeType = p.CodeType,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    FIndex = p.FIndex,
                    ModifyDate = p.ModifyDate,
                    OrgName = p.OrgName,
                    Other1 = p.Other1,
                    Other2 = p.Other2,
                    Remark = p.Remark,
                    RsBcatName = p.RsBcatName,
                    Account = p.Account,
                    TId = p.TId,
                    TId_local = p.TId_local
                }).ToList();
            }
        }
    }
}
