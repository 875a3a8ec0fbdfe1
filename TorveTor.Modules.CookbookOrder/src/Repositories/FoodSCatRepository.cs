/*
 * Stores and queries food subcategories in the local SQLite store, translating between the
 * module's FoodSCat model and the data-access FoodSCat entity field by field. Every method creates
 * and disposes its own SQLiteDataContext, so nothing is tracked across calls and each read becomes
 * a list or single object before the context closes. Reads filter by disable flag, discount flag,
 * subcategory number or parent category number. Several of them order by FIndex so callers get
 * subcategories in that order. Writes return true only when SaveChanges reports at least one
 * affected row, and the package id is the highest TId stored.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class FoodSCatRepository
    {
        /// <summary>
        /// 新增菜品小类
        /// </summary>
        /// <param name="foodSCats"></param>
        /// <returns></returns>
        public bool AddFoodSCat(List<FoodSCat> foodSCats)
        {
            using (var db = new SQLiteDataContext())
            {
                db.FoodSCatTable.AddRange(foodSCats.Select(p => new DataAccess.CookbookOrder.Entities.FoodSCat()
                {
                    Account = p.Account,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewCol = p.CpViewCol,
                    CpViewFlag = p.CpViewFlag,
                    CpViewRow = p.CpViewRow,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.DiscFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    SCatName = p.SCatName,
                    SCatNo = p.SCatNo,
                    TId = p.TId
                }));
                var result = db.SaveChanges();
                return result > 0;

            }
        }

        /// <summary>
        /// 获取可以显示的菜品小类（已经关闭的就排除）
        /// </summary>
        /// <returns></returns>
        public List<FoodSCat> GetFoodSCats()
        {
            using (var db = new SQLiteDataContext())
            {
                // Only rows whose DisableFlag is exactly "N" pass; any other value, including null
                // or a lowercase "n", is excluded. Results are sorted by FIndex ascending.
                var FoodSCats = db.FoodSCatTable.Where(p=>p.DisableFlag== "N").OrderBy(p=>p.FIndex).Select(p => new IModuleServices.CookbookOrder.Models.FoodSCat()
                {
                    Account = p.Account,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewCol = p.CpViewCol,
                    CpViewFlag = p.CpViewFlag,
                    CpViewRow = p.CpViewRow,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.DiscFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    SCatName = p.SCatName,
                    SCatNo = p.SCatNo,
                    TId = p.TId
                });
                // ToList runs the query while the context is open, since the projection is
                // deferred until it is enumerated.
                return FoodSCats.ToList();
            }
        }

        /// <summary>
        /// 根据编号更具Where条件查询满足条件的列表。
        /// </summary>
        /// <param name="nos"></param>
        /// <returns></returns>
        public List<FoodSCat> GetFoodSCatByNos(List<string> nos)
        {
            using (var db = new SQLiteDataContext())
            {
                // nos.Contains becomes a membership test on SCatNo, so every stored row matching
                // any listed number is returned, in no set order; an empty list yields an empty
                // result.
                var FoodSCats = db.FoodSCatTable.Where(p => nos.Contains(p.SCatNo)).Select(p => new IModuleServices.CookbookOrder.Models.FoodSCat()
                {
                    Account = p.Account,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewCol = p.CpViewCol,
                    CpViewFlag = p.CpViewFlag,
                    CpViewRow = p.CpViewRow,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.DiscFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    SCatName = p.SCatName,
                    SCatNo = p.SCatNo,
                    TId = p.TId
                });
                return FoodSCats.ToList();
            }
        }

        /// <summary>
        /// Returns the first row with this SCatNo, or null when none matches; with no ordering,
        /// which of several matching rows is taken is not fixed.
        /// </summary>
        public FoodSCat GetFoodSCatByNo(string no)
        {
            using (var db = new SQLiteDataContext())
            {
                var FoodSCats = db.FoodSCatTable.Where(p => p.SCatNo == no).Select(p => new IModuleServices.CookbookOrder.Models.FoodSCat()
                {
                    Account = p.Account,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewCol = p.CpViewCol,
                    CpViewFlag = p.CpViewFlag,
                    CpViewRow = p.CpViewRow,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.DiscFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    SCatName = p.SCatName,
                    SCatNo = p.SCatNo,
                    TId = p.TId
                });
                return FoodSCats.FirstOrDefault();
            }
        }

        /// <summary>
        /// 根据大类编号,查询对应的小分类
        /// </summary>
        /// <param name="catno"></param>
        /// <returns></returns>
        public List<FoodSCat> GetFoodSCatByBcatNos(string catno)
        {
            using (var db = new SQLiteDataContext())
            {
                // With a null or empty catno the result is every subcategory whose DiscFlag is
                // "N". With a catno, the query is rebuilt from the whole table and filters on
                // BCatNo alone, so DiscFlag no longer applies; for catno "01", a row with BCatNo
                // "01" and DiscFlag "Y" is returned.
                var result = db.FoodSCatTable.Where(q=>q.DiscFlag=="N");

                if (!string.IsNullOrEmpty(catno))
                {
                    result = db.FoodSCatTable.Where(p => p.BCatNo == catno);
                }

                // Both branches are sorted by FIndex before the projection.
                var FoodSCats = result.OrderBy(p => p.FIndex).Select(p => new IModuleServices.CookbookOrder.Models.FoodSCat()
                {
                    Account = p.Account,
                    BCatNo = p.BCatNo,
                    CanViewFlag = p.CanViewFlag,
                    CpViewCol = p.CpViewCol,
                    CpViewFlag = p.CpViewFlag,
                    CpViewRow = p.CpViewRow,
                    CreateDate = p.CreateDate,
                    CreateTime = p.CreateTime,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.DiscFlag,
                    FIndex = p.FIndex,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    SCatName = p.SCatName,
                    SCatNo = p.SCatNo,
                    TId = p.TId
                });

                return FoodSCats.ToList();
            }
        }

        /// <summary>
        /// 清除全部菜品小类数据。
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllData()
        {
            using (var db = new SQLiteDataContext())
            {
                // Selects rows with a nonzero Id, so a row stored with Id 0 is left in place;
                // false is returned when the table was already empty or held only such rows.
                var list = db.FoodSCatTable.Where(a => a.Id != 0);
                db.FoodSCatTable.RemoveRange(list);
                var result = db.SaveChanges();
                return result > 0;
            }
        }
        /// <summary>
        /// 获取菜品小类的数据包
        /// </summary>
        /// <returns></returns>
        public int GetFoodSCatPackageId()
        {
            using (var db = new SQLiteDataContext())
            {
                // The row with the highest TId decides the result, e.g. TIds 2, 5 and 4 give 5; an
                // empty table gives 0.
                var item = db.FoodSCatTable.OrderByDescending(p => p.TId).FirstOrDefault();

                return item == null ? 0 : item.TId;
            }
        }
    }
}
