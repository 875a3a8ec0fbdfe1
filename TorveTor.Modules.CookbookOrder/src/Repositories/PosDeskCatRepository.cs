/*
 * Maps PosDeskCat models onto entities in a local SQLite table and back. It supports bulk insert,
 * lookup by DeskCatNo, clearing the table and reading the highest TId. Each method opens and
 * disposes its own SQLiteDataContext, and results are materialized before disposal, so the
 * returned models are plain objects detached from any context. No method depends on another having
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using DataEntities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class PosDeskCatRepository
    {
        /// <summary>
        /// Adds one entity per model, copying twenty-eight fields, including both Id and Id_local.
        /// Returns true only when SaveChanges writes at least one row. For example, three
        /// categories give 3 and true, and an empty list gives false.
        /// </summary>
        public bool AddPosDeskCat(List<PosDeskCat> posDeskCats)
        { 
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                List<DataEntities.PosDeskCat> entites = new List<DataEntities.PosDeskCat>();

                // The entity type is written with its full namespace here. It is the same type as
                // DataEntities.PosDeskCat.
                dataContext.PosDeskCatTable.AddRange(posDeskCats.Select(p => new TorveTor.DataAccess.CookbookOrder.Entities.PosDeskCat
                {
                    Account = p.Account,
                    CreateDate = p.CreateDate,
                    DeskCatName = p.DeskCatName,
                    DeskCatNo = p.DeskCatNo,
                    Id = p.Id,
                    Id_local = p.Id_local,
                    LowAmt = p.LowAmt,
                    LowSolution = p.LowSolution,
                    LowType = p.LowType,
                    MaxPerson = p.MaxPerson,
                    MinPerson = p.MinPerson,
                    ModifyDate = p.ModifyDate,
                    NormalAmt = p.NormalAmt,
                    OverAmt = p.OverAmt,
                    OverMin = p.OverMin,
                    OverType = p.OverType,
                    QueMark = p.QueMark,
                    Remark = p.Remark,
                    SalePriceSet = p.SalePriceSet,
                    ServiceAmt = p.ServiceAmt,
                    ServiceLow = p.ServiceLow,
                    ServiceMode = p.ServiceMode,
                    ServiceType = p.ServiceType,
                    StartAmt = p.StartAmt,
                    StartMin = p.StartMin,
                    TId = p.TId,
                    TimeUnit = p.TimeUnit,
                    WarehouseId = p.WarehouseId
                }));
                // All inserts are written together in this single SaveChanges call.
                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Despite the parameter name, it matches on DeskCatNo, not Id. It returns every category
        /// whose DeskCatNo is in the given array, and an empty array gives an empty list.
        /// </summary>
        public List<PosDeskCat> GetDeskCatsByIds(params string[] deskcatNos)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Contains is turned into a membership test in the query, and ToList runs it while
                // the context is still open. The projection copies the same twenty-eight fields
                // that AddPosDeskCat writes.
                List<PosDeskCat> posDeskCats = dataContext.PosDeskCatTable
                    .Where(p => deskcatNos.Contains(p.DeskCatNo))
                    .Select(p => new PosDeskCat
                    {
                        Account =p.Account,
                        CreateDate=p.CreateDate,
                        DeskCatName=p.DeskCatName,
                        DeskCatNo= p.DeskCatNo,
                        Id=p.Id,
                        Id_local = p.Id_local,
                        LowAmt = p.LowAmt,
                        LowSolution = p.LowSolution,
                        LowType = p.LowType,
                        MaxPerson = p.MaxPerson,
                        MinPerson = p.MinPerson,
                        ModifyDate = p.ModifyDate,
                        NormalAmt = p.NormalAmt,
                        OverAmt = p.OverAmt,
                        OverMin = p.OverMin,
                        OverType = p.OverType,
                        QueMark = p.QueMark,
                        Remark = p.Remark,
                        SalePriceSet = p.SalePriceSet,
                        ServiceAmt = p.ServiceAmt,
                        ServiceLow = p.ServiceLow,
                        ServiceMode = p.ServiceMode,
                        ServiceType = p.ServiceType,
                        StartAmt = p.StartAmt,
                        StartMin = p.StartMin,
                        TId = p.TId,
                        TimeUnit = p.TimeUnit,
                        WarehouseId = p.WarehouseId
                    })
                    .ToList();

                return posDeskCats;
            }
        }
        /// <summary>
        /// Deletes all rows whose Id is not 0 and returns whether SaveChanges removed at least one.
        /// A table that is already empty, or holds only an Id 0 row, returns false.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // The matching rows are loaded by RemoveRange and deleted when SaveChanges runs.
                var dishes = dataContext.PosDeskCatTable
                    .Where(p => p.Id != 0);
                dataContext.PosDeskCatTable.RemoveRange(dishes);

                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Returns the greatest TId stored. For example, rows with TIds 4 and 9 give 9.
        /// </summary>
        public int GetPosDeskCatPackageId()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                var dish = dataContext.PosDeskCatTable
                    .OrderByDescending(p => p.TId)
                    .FirstOrDefault();

                // An empty table makes FirstOrDefault return null, which becomes 0 here.
                return dish == null ? 0 : dish.TId;
            }
        }
    }
}
