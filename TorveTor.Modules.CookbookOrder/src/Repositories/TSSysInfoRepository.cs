/*
 * Copies TSSysInfo records between the module's model type and the SQLite entity type, field by
 * field. Each method opens and disposes its own SQLiteDataContext, so no state is shared between
 * calls. Callers can bulk insert rows, look one up by PName, clear the table, or read the highest
 * TId stored.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class TSSysInfoRepository
    {
        public bool AddTSSysInfo(List<TSSysInfo> tsSysInfos)
        {
            using (var context = new SQLiteDataContext())
            {
                // Id is not copied, so the new entities carry no Id from the input models.
                context.TSSysInfoTable.AddRange(tsSysInfos.Select(p => new DataAccess.CookbookOrder.Entities.TSSysInfo()
                {
                    Account = p.Account,
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TId = p.TId
                }));
                // Gives true when at least one row was written; an empty input list writes nothing
                // and gives false.
                return context.SaveChanges() > 0 ? true : false;
            }
        }
        public TSSysInfo GetTSSysInfoByName(string name)
        {
            using (var context = new SQLiteDataContext())
            {
                // Takes the first row whose PName matches; null when no row matches.
                return context.TSSysInfoTable.Where(p => p.PName == name).Select(p => new TSSysInfo()
                {
                    Account = p.Account,
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TId = p.TId,
                    Id = p.Id
                }).FirstOrDefault();
            }
        }
        public bool RemoveAllData()
        {
            using (var context = new SQLiteDataContext())
            {
                // Every row with a nonzero Id is selected and removed in one SaveChanges; on an
                // empty table this gives false.
                var tablist = context.TSSysInfoTable.Where(p => p.Id != 0);
                context.TSSysInfoTable.RemoveRange(tablist);
                return context.SaveChanges() > 0 ? true : false;
            }
        }
        public int GetTSSysInfoPackageId()
        {
            using (var context = new SQLiteDataContext())
            {
                // The highest TId is read; an empty table gives 0, so a caller cannot tell "no
                // rows" from a stored TId of 0.
                var tsSysInfo = context.TSSysInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return tsSysInfo == null ? 0 : tsSysInfo.TId;
            }
        }
    }
}
