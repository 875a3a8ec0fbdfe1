/*
 * Writes, clears and queries the KitPrtInfo rows of the local SQLite store, copying each model
 * object field by field into a new entity on insert. Every method opens and disposes its own
 * SQLiteDataContext, so no state is held between calls.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class KitPrtInfoRepository
    {
        /// <summary>
        /// 新增数据集合
        /// </summary>
        /// <param name="kitPrtInfos"></param>
        /// <returns></returns>
        public bool AddKitPrtInfo(List<KitPrtInfo> kitPrtInfos)
        {
            using (var db = new SQLiteDataContext())
            {
                // Each incoming model becomes a fresh entity with all listed fields copied; Id is
                // not set here.
                db.KitPrtInfoTable.AddRange(kitPrtInfos.Select(p => new DataAccess.CookbookOrder.Entities.KitPrtInfo
                {
                    Account = p.Account,
                    AutoCut = p.AutoCut,
                    BeepFlag = p.BeepFlag,
                    BillCount = p.BillCount,
                    BkKitName = p.BkKitName,
                    CnStatus = p.CnStatus,
                    DrvName = p.DrvName,
                    HavePrintCnt = p.HavePrintCnt,
                    KitBillName = p.KitBillName,
                    KitInter = p.KitInter,
                    KitKcBillName = p.KitKcBillName,
                    KitName = p.KitName,
                    KitOption = p.KitOption,
                    KitStatus = p.KitStatus,
                    OperDate = p.OperDate,
                    OrdField = p.OrdField,
                    PaperHeight = p.PaperHeight,
                    PaperHeightStyle = p.PaperHeightStyle,
                    PaperSize = p.PaperSize,
                    PaperStyle = p.PaperStyle,
                    PluLineCnt = p.PluLineCnt,
                    PortRate = p.PortRate,
                    PrtIpAddr = p.PrtIpAddr,
                    PrtPort = p.PrtPort,
                    PrtType = p.PrtType,
                    TId_local = p.TId_local,
                    TId = p.TId,
                    WarehouseID = p.WarehouseID
                }));
                // True only when SaveChanges reports at least one written row, so an empty list
                // gives false.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 删除所有数据
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var db = new SQLiteDataContext())
            {
                // Selects every row except any whose Id is 0; such a row would survive the clear.
                var datas = db.KitPrtInfoTable.Where(p => p.Id != 0);
                db.KitPrtInfoTable.RemoveRange(datas);
                // An already empty table gives false, not an error.
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取KitPrtInfo 功能表的最大ID值
        /// </summary>
        /// <returns></returns>
        public int GetKitPrtInfoPackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                // Highest TId wins: with TIds 3, 7 and 5 the result is 7; an empty table gives 0.
                var kitPrtInfo = db.KitPrtInfoTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return kitPrtInfo == null ? 0 : kitPrtInfo.TId;
            }
        }
    }
}
