/*
 * Stores and queries special prices for dishes in the local SQLite store, copying each field
 * between model objects and entities; the model's spPrice property maps to the entity's SpPrice.
 * GetPrice finds the price in effect for one product at a given time and date. It narrows the rows
 * by product in the database, then checks the time window, the date range and a weekday flag in
 * memory. Each method uses its own short-lived context, so calls share no state. The package id is
 * the highest TId, and RemoveAllData clears the table in a single save.
 */
using System;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using System.Collections.Generic;
using System.Linq;
using POCOEntity = TorveTor.DataAccess.CookbookOrder.Entities;
using POCOModel = TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class SpPriceRepository
    {
        /// <summary>
        /// 添加菜品价格
        /// </summary>
        /// <param name="spPrice"></param>
        /// <returns></returns>
        public bool AddSpPrice(List<POCOModel.SpPrice> spPrice)
        {
            // All rows are added before a single SaveChanges, so true means at least one was
            // saved, and an empty list returns false.
            using (var dbContext = new SQLiteDataContext())
            {
                dbContext.SpPriceTable.AddRange(spPrice.Select(p => new POCOEntity.SPPrice()
                {
                    Discount = p.Discount,
                    DtlPluNo = p.DtlPluNo,
                    EndDate = p.EndDate,
                    EndTime = p.EndTime,
                    GrpID = p.GrpID,
                    OldPrice = p.OldPrice,
                    PmSheetNo = p.PmSheetNo,
                    ProductNo = p.ProductNo,
                    SaleQty = p.SaleQty,
                    SoldQty = p.SoldQty,
                    SpPrice = p.spPrice,
                    SpStyle = p.SpStyle,
                    SpType = p.SpType,
                    StartDate = p.StartDate,
                    StartTime = p.StartTime,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WeekStr = p.WeekStr
                }));
                return dbContext.SaveChanges() > 0;
            }
        }

        public List<POCOModel.SpPrice> GetPrices()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Returns every row in the table, unfiltered, as untracked model objects.
                return dbContext.SpPriceTable.Select(p => new POCOModel.SpPrice()
                {
                    Discount = p.Discount,
                    DtlPluNo = p.DtlPluNo,
                    EndDate = p.EndDate,
                    EndTime = p.EndTime,
                    GrpID = p.GrpID,
                    OldPrice = p.OldPrice,
                    PmSheetNo = p.PmSheetNo,
                    ProductNo = p.ProductNo,
                    SaleQty = p.SaleQty,
                    SoldQty = p.SoldQty,
                    spPrice = p.SpPrice,
                    SpStyle = p.SpStyle,
                    SpType = p.SpType,
                    StartDate = p.StartDate,
                    StartTime = p.StartTime,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WeekStr = p.WeekStr
                }).ToList();
            }
        }

        /// <summary>
        /// 根据菜品编号、时间、日期获取当时特价
        /// </summary>
        /// <param name="foodNo"></param>
        /// <param name="time"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public POCOModel.SpPrice GetPrice(string foodNo, string time, string date)
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Only the time-of-day part of time is used, so a string such as 14:30 is compared
                // against each row's time window whatever its date part; an unparsable time or
                // date makes Convert.ToDateTime throw before any query runs.
                var timeSpan = Convert.ToDateTime(time).TimeOfDay;
                var dateTime = Convert.ToDateTime(date);
                int week=0;
                // Maps the day to a zero-based index that starts at Monday: Monday (1) gives 0 and
                // Saturday (6) gives 5, while Sunday (0) is first turned into 7 and so gives 6.
                week = (dateTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dateTime.DayOfWeek) - 1;
                // Only the ProductNo filter runs in the database. After the first ToList, each
                // row's start and end times and dates are parsed from strings in memory. Both
                // windows include their end points, and the date test uses the full DateTime
                // parsed from date.
                var spPriceModel = dbContext.SpPriceTable.Where(p => p.ProductNo == foodNo)
                    .ToList()
                    .Where(p => Convert.ToDateTime(p.StartTime).TimeOfDay <= timeSpan && Convert.ToDateTime(p.EndTime).TimeOfDay >= timeSpan &&
                       Convert.ToDateTime(p.StartDate) <= dateTime && Convert.ToDateTime(p.EndDate) >= dateTime)
                    .Select(p => new POCOModel.SpPrice()
                    {
                        Discount = p.Discount,
                        DtlPluNo = p.DtlPluNo,
                        EndDate = p.EndDate,
                        EndTime = p.EndTime,
                        GrpID = p.GrpID,
                        OldPrice = p.OldPrice,
                        PmSheetNo = p.PmSheetNo,
                        ProductNo = p.ProductNo,
                        SaleQty = p.SaleQty,
                        SoldQty = p.SoldQty,
                        spPrice = p.SpPrice,
                        SpStyle = p.SpStyle,
                        SpType = p.SpType,
                        StartDate = p.StartDate,
                        StartTime = p.StartTime,
                        TAccount = p.TAccount,
                        TId = p.TId,
                        TId_local = p.TId_local,
                        WarehouseID = p.WarehouseID,
                        WeekStr = p.WeekStr
                    })
                    .ToList()
                    .Where(p=>p.WeekStr.ToCharArray()[week]=='1')
                    .FirstOrDefault();

                // The weekday test is applied last: a row qualifies only if the WeekStr character
                // at the computed index is '1'. For a Wednesday date (index 2), 0010000 matches
                // and 1100000 does not. The result is the first qualifying row in read order, or
                // null when no row qualifies.
                return spPriceModel;
            }
        }

        public int GetSpPricePackageId()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Highest TId in the table, or 0 when the table has no rows.
                var spPrice = dbContext.SpPriceTable.OrderByDescending(p => p.TId).FirstOrDefault();
                return spPrice == null ? 0 :spPrice.TId;
            }
        }

        public bool RemoveAllData()
        {
            using (var dbContext = new SQLiteDataContext())
            {
                // Deletes every row with a nonzero Id in one save; the result is false when
                // nothing was removed.
                var spPrices = dbContext.SpPriceTable.Where(p => p.Id != 0);

                dbContext.SpPriceTable.RemoveRange(spPrices);
                return dbContext.SaveChanges() > 0;
            }
        }
    }
}
