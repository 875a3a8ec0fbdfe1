/*
 * Copies payment rows between the model Payment type and the Payment entity stored in a local
 * SQLite table. It supports bulk insert, clearing the table, reading the highest TId, and several
 * filtered reads. Each method creates and disposes its own SQLiteDataContext, so calls share no
 * state and need no particular order. Every query is materialized with ToList or FirstOrDefault
 * before its context is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTor.DataAccess.CookbookOrder;
using DataEntities = TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public class PaymentRepository
    {
        /// <summary>
        /// Inserts every model in the list as a new entity with all fifteen fields copied,
        /// including Id. Returns true only when SaveChanges reports at least one written row. For
        /// example, two payments give 2 and true, while an empty list gives 0 and false. A null
        /// list makes Select throw before anything is saved.
        /// </summary>
        public bool AddPayment(List<Payment> posDeskCats)
        {
            using (SQLiteDataContext dataContext = new SQLiteDataContext())
            {
                List<DataEntities.Payment> entites = new List<DataEntities.Payment>();

                // AddRange consumes the projection here, so the entities are built while the
                // context is still open.
                dataContext.PaymentTable.AddRange(posDeskCats.Select(p => new DataEntities.Payment
                {
                    CreateDate = p.CreateDate,
                    FlagGroup = p.FlagGroup,
                    Id = p.Id,
                    LQAmt = p.LQAmt,
                    ModifyDate = p.ModifyDate,
                    NetPay = p.NetPay,
                    PayName = p.PayName,
                    PayNo = p.PayNo,
                    PayStatus = p.PayStatus,
                    PDiscRate = p.PDiscRate,
                    Remark = p.Remark,
                    ScoreRate = p.ScoreRate,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    TId_local = p.TId_local
                }));
                // Everything added above is written in this single SaveChanges call.
                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Returns the largest TId in the table, or 0 when the table is empty. For example, rows
        /// with TIds 3, 7 and 5 give 7.
        /// </summary>
        public int GetPaymentPackageId()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                var dish = dataContext.PaymentTable
                    .OrderByDescending(p => p.TId)
                    .FirstOrDefault();

                // The null check covers an empty table, where FirstOrDefault yields null.
                return dish == null ? 0 : dish.TId;
            }
        }
        /// <summary>
        /// Returns the payments whose PayNo is not "0" and whose PayStatus is exactly "Y", sorted
        /// by NetPay in descending order. NetPay is compared as text, not as a number.
        /// </summary>
        public List<Payment> GetPayments()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // The ordering is written before the filter, but both belong to one query, so the
                // sort still applies to the filtered rows.
                List<Payment> payments = dataContext.PaymentTable
                    .OrderByDescending(p => p.NetPay)
                    .Where(p=>p.PayNo!="0"&&p.PayStatus=="Y")
                    .Select(p => new Payment
                    {
                        CreateDate = p.CreateDate,
                        FlagGroup = p.FlagGroup,
                        Id = p.Id,
                        LQAmt = p.LQAmt,
                        ModifyDate = p.ModifyDate,
                        NetPay =p.NetPay,
                        PayName = p.PayName,
                        PayNo =p.PayNo,
                        PayStatus = p.PayStatus,
                        PDiscRate = p.PDiscRate,
                        Remark = p.Remark,
                        ScoreRate = p.ScoreRate,
                        TAccount = p.TAccount,
                        TId = p.TId,
                        TId_local = p.TId_local
                    })
                    .ToList();

                return payments;
            }
        }
        /// <summary>
        /// Returns the first payment whose NetPay equals "MtWm", or null if there is none. The
        /// query has no ordering, so if several rows match, the one returned is whichever the
        /// database yields first.
        /// </summary>
        public Payment GetMeituanPayment()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                Payment payments = dataContext.PaymentTable
                    .Where(p=>p.NetPay=="MtWm")
                    .Select(p => new Payment
                    {
                        CreateDate = p.CreateDate,
                        FlagGroup = p.FlagGroup,
                        Id = p.Id,
                        LQAmt = p.LQAmt,
                        ModifyDate = p.ModifyDate,
                        NetPay = p.NetPay,
                        PayName = p.PayName,
                        PayNo = p.PayNo,
                        PayStatus = p.PayStatus,
                        PDiscRate = p.PDiscRate,
                        Remark = p.Remark,
                        ScoreRate = p.ScoreRate,
                        TAccount = p.TAccount,
                        TId = p.TId,
                        TId_local = p.TId_local
                    })
                    .FirstOrDefault();

                return payments;
            }
        }
        /// <summary>
        /// Deletes every row whose Id is not 0, so any row with Id 0 stays. Returns false when
        /// nothing was deleted, for example on an already empty table.
        /// </summary>
        public bool RemoveAllData()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // The filter is still an unexecuted query here; RemoveRange loads the matching
                // rows so they can be marked for deletion.
                var dishes = dataContext.PaymentTable
                    .Where(p => p.Id != 0);
                dataContext.PaymentTable.RemoveRange(dishes);

                return dataContext.SaveChanges() > 0;
            }
        }
        /// <summary>
        /// Works like GetMeituanPayment but matches NetPay "EleWm". It returns null when no row
        /// matches.
        /// </summary>
        public Payment GetElePayment()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                Payment payments = dataContext.PaymentTable
                    .Where(p => p.NetPay == "EleWm")
                    .Select(p => new Payment
                    {
                        CreateDate = p.CreateDate,
                        FlagGroup = p.FlagGroup,
                        Id = p.Id,
                        LQAmt = p.LQAmt,
                        ModifyDate = p.ModifyDate,
                        NetPay = p.NetPay,
                        PayName = p.PayName,
                        PayNo = p.PayNo,
                        PayStatus = p.PayStatus,
                        PDiscRate = p.PDiscRate,
                        Remark = p.Remark,
                        ScoreRate = p.ScoreRate,
                        TAccount = p.TAccount,
                        TId = p.TId,
                        TId_local = p.TId_local
                    })
                    .FirstOrDefault();

                return payments;
            }
        }
        /// <summary>
        /// Returns every payment whose PayNo is one of the given values. A value repeated in payNos
        /// does not repeat rows, and an empty array gives an empty list.
        /// </summary>
        public List<Payment> GetPaymentsByPayNos(params string[] payNos)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // payNos.Contains becomes a membership test inside the query, so the filtering
                // happens in the database rather than in memory.
                List<Payment> payments = dataContext.PaymentTable
                    .Where(p=>payNos.Contains(p.PayNo))
                    .Select(p => new Payment
                    {
                        CreateDate = p.CreateDate,
                        FlagGroup = p.FlagGroup,
                        Id = p.Id,
                        LQAmt = p.LQAmt,
                        ModifyDate = p.ModifyDate,
                        NetPay = p.NetPay,
                        PayName = p.PayName,
                        PayNo = p.PayNo,
                        PayStatus = p.PayStatus,
                        PDiscRate = p.PDiscRate,
                        Remark = p.Remark,
                        ScoreRate = p.ScoreRate,
                        TAccount = p.TAccount,
                        TId = p.TId,
                        TId_local = p.TId_local
                    })
                    .ToList();

                return payments;
            }
        }
    }
}
