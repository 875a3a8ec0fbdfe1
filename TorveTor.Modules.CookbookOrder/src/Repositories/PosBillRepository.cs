/*
 * Stores and clears PosBill rows in a local SQLite table by mapping model objects field by field
 * onto entities. It also reports the highest stored TId. Each method opens and disposes its own
 * SQLiteDataContext, so calls share no state.
 */
using System.Collections.Generic;
using System.Linq;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.DataAccess.CookbookOrder;
using DataEntities = TorveTor.DataAccess.CookbookOrder.Entities;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class PosBillRepository
    {
        /// <summary>
        /// Inserts one entity per model. Id is not copied, unlike the other repositories. Returns
        /// true only if SaveChanges wrote at least one row, so an empty list returns false.
        /// </summary>
        public bool AddPosBill(List<PosBill> kitPrtInfos)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                // Thirty-three fields are copied one to one. A field added to both types must also
                // be added here, or it will not be saved.
                dataContext.PosBillTable.AddRange(kitPrtInfos.Select(p => new DataEntities.PosBill
                {
                    Account = p.Account,
                    Alignment = p.Alignment,
                    AreaName = p.AreaName,
                    AreaNo = p.AreaNo,
                    CodeDeepFlag = p.CodeDeepFlag,
                    CodeFontStyle = p.CodeFontStyle,
                    DrvFontName = p.DrvFontName,
                    DisColor =p.DisColor,
                    DisFormat = p.DisFormat,
                    DrvFontSize = p.DrvFontSize,
                    DrvFontStyle = p.DrvFontStyle,
                    FlagGroup = p.FlagGroup,
                    ItemAlias = p.ItemAlias,
                    ItemAndValue = p.ItemAndValue,
                    ItemIndex = p.ItemIndex,
                    ItemName = p.ItemName,
                    ItemNo = p.ItemNo,
                    ItemRemark = p.ItemRemark,
                    ItemVisible= p.ItemVisible,
                    ItemWidth = p.ItemWidth,
                    LFCount = p.LFCount,
                    LineHeight = p.LineHeight,
                    LineLF =p.LineLF,
                    LineMarkStr = p.LineMarkStr,
                    OverRange = p.OverRange,
                    ParentNo = p.ParentNo,
                    SpLineStyle = p.SpLineStyle,
                    StepFlag = p.StepFlag,
                    SysFlag = p.SysFlag,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    ValueStyle = p.ValueStyle,
                    WarehouseId = p.WarehouseId
                }));
                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Removes all rows except those with Id 0. Returns false if no row was removed.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                var dishes = dataContext.PosBillTable
                    .Where(p => p.Id != 0);
                dataContext.PosBillTable.RemoveRange(dishes);

                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Finds the row with the greatest TId and returns that TId.
        /// </summary>
        public int GetPosBillPackageId()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                var dish = dataContext.PosBillTable
                    .OrderByDescending(p => p.TId)
                    .FirstOrDefault();

                // Returns 0 for an empty table. For example, TIds 10 and 12 give 12.
                return dish == null ? 0 : dish.TId;
            }
        }
    }
}
