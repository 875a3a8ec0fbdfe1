/*
 * Stores and reads order line items in the local SQLite store, copying the thirteen line fields
 * between the model and entity classes of the same name. Each method uses its own short-lived
 * context.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class OrdDetailRepository
    {
        /// <summary>
        /// Adds all lines in one SaveChanges and returns true when at least one row was written. An
        /// empty list returns false.
        /// </summary>
        public bool AddOrdDetail(List<TorveTor.IModuleServices.CookbookOrder.Models.OrdDetail> ordDetails)
        {
            using (var db = new SQLiteDataContext())
            {
                db.OrdDetailTable.AddRange(ordDetails.Select(p => new TorveTor.DataAccess.CookbookOrder.Entities.OrdDetail()
                {
                    FlowNo = p.FlowNo,
                    FoodName = p.FoodName,
                    FoodNo = p.FoodNo,
                    FoodType = p.FoodType,
                    ItemSeq = p.ItemSeq,
                    ItemSize = p.ItemSize,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SkuNo = p.SkuNo,
                    TasteDef = p.TasteDef,
                    TasteManual = p.TasteManual,
                    TId = p.TId,
                    WmFrom = p.WmFrom               
                }).ToList());
                var isSuccsess = db.SaveChanges() > 0;
                return isSuccsess;
            }
        }

        /// <summary>
        /// Returns every line with the given FlowNo, or an empty list when there are none. No
        /// OrderBy is applied, so callers that need the lines in ItemSeq order must sort them.
        /// ToList runs before the context is disposed.
        /// </summary>
        public List<TorveTor.IModuleServices.CookbookOrder.Models.OrdDetail> GetOrdDetailByFlowNo(string flowNo)
        {
            using (var db = new SQLiteDataContext())
            {
                var data = db.OrdDetailTable.Where(p => p.FlowNo == flowNo).Select(p => new TorveTor.IModuleServices.CookbookOrder.Models.OrdDetail()
                {
                    FlowNo = p.FlowNo,
                    FoodName = p.FoodName,
                    FoodNo = p.FoodNo,
                    FoodType = p.FoodType,
                    ItemSeq = p.ItemSeq,
                    ItemSize = p.ItemSize,
                    SalePrice = p.SalePrice,
                    SaleQty = p.SaleQty,
                    SkuNo = p.SkuNo,
                    TasteDef = p.TasteDef,
                    TasteManual = p.TasteManual,
                    TId = p.TId,
                    WmFrom = p.WmFrom
                });
                return data?.ToList();
            }
        }
    }
}
