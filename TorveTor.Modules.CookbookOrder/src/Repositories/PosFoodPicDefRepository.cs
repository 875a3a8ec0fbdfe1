/*
 * Copies dish-picture settings between the PosFoodPicDef model and the IEntities.PosFoodPicDef
 * entity stored through SQLiteDataContext. Every method opens its own context and disposes it
 * before returning, so no entities or state carry over between calls. Callers can clear the table
 * with RemoveAllData, fill it with AddPosFoodPicDef, read the highest TId with
 * GetPosFoodPicDefPackageId, and read rows back in full or filtered by Foodno. The class itself
 * enforces no order among these calls.
 */
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using IEntities = TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories

{
    public class PosFoodPicDefRepository
    {
        /// <summary>
        /// 添加菜图配置
        /// </summary>
        /// <param name="posFoodPicDefs"></param>
        /// <returns></returns>
        public bool AddPosFoodPicDef(List<PosFoodPicDef> posFoodPicDefs)
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Each input item becomes one new entity with all thirteen fields copied as they
                // are, Id included. The projection only runs when AddRange enumerates it.
                db.PosFoodPicDefTable.AddRange(from p in posFoodPicDefs
                                               select new IEntities.PosFoodPicDef()
                {
                    Account = p.Account,
                    FoodBigPic = p.FoodBigPic,
                    Foodno = p.Foodno,
                    FoodSmPic = p.FoodSmPic,
                    FoodText = p.FoodText,
                    Id = p.Id,
                    JdPic = p.JdPic,
                    PicCrc = p.PicCrc,
                    PicPath = p.PicPath,
                    ResType = p.ResType,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    YSWarehouseNo = p.YSWarehouseNo
                });

                // True only when at least one row was written, so an empty list yields false.
                return db.SaveChanges() > 0;
            }
        }

        public bool RemoveAllData()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Only rows whose Id is not 0 are selected, so a row stored with Id 0 stays. The
                // method returns false when no row was removed, for example on an already empty
                // table.
                var infos = db.PosFoodPicDefTable.Where(a => a.Id != 0);
                db.PosFoodPicDefTable.RemoveRange(infos);

                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// 获取最大的版本包Id
        /// </summary>
        /// <returns></returns>
        public int GetPosFoodPicDefPackageId()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Sorting by TId descending and taking the first row gives the largest TId. Rows
                // with TId 3, 7 and 5 give 7, and an empty table gives 0.
                var posInfo = db.PosFoodPicDefTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return posInfo == null ? 0 : posInfo.TId;
            }
        }

        public List<PosFoodPicDef> GetPosFoodPicDefByNos(string[] foodNos)
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Only rows whose Foodno appears in foodNos are returned, each copied field for
                // field into a new model object.
                var list = from p in db.PosFoodPicDefTable
                           where foodNos.Contains(p.Foodno)
                           select new PosFoodPicDef()
                           {
                               Account = p.Account,
                               FoodBigPic = p.FoodBigPic,
                               Foodno = p.Foodno,
                               FoodSmPic = p.FoodSmPic,
                               FoodText = p.FoodText,
                               Id = p.Id,
                               JdPic = p.JdPic,
                               PicCrc = p.PicCrc,
                               PicPath = p.PicPath,
                               ResType = p.ResType,
                               TId = p.TId,
                               TId_local = p.TId_local,
                               YSWarehouseNo = p.YSWarehouseNo
                           };
                // ToList runs the query while the context is still open; a deferred query returned
                // from here would be bound to a disposed context.
                return list.ToList();
            }
        }

        public List<PosFoodPicDef> GetPosFoodPicDef()
        {
            using (var db = new DataAccess.CookbookOrder.SQLiteDataContext())
            {
                // Reads the whole table with no filter or ordering, using the same field copy as
                // GetPosFoodPicDefByNos.
                var list = from p in db.PosFoodPicDefTable
                           select new PosFoodPicDef()
                           {
                               Account = p.Account,
                               FoodBigPic = p.FoodBigPic,
                               Foodno = p.Foodno,
                               FoodSmPic = p.FoodSmPic,
                               FoodText = p.FoodText,
                               Id = p.Id,
                               JdPic = p.JdPic,
                               PicCrc = p.PicCrc,
                               PicPath = p.PicPath,
                               ResType = p.ResType,
                               TId = p.TId,
                               TId_local = p.TId_local,
                               YSWarehouseNo = p.YSWarehouseNo
                           };
                return list.ToList();
            }
        }

    }
}
