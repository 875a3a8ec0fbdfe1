/*
 * Copies send-master records between the module's model and the SQLite data-access entity, either
 * storing one record or reading one page of them. Each method opens its own SQLiteDataContext in a
 * using block, so calls share no context and each one is disposed before the method returns.
 * Paging counts the whole table first, then fetches one slice ordered newest-first by Id.
 */
using TorveTor.Core.Common.FormatModel;
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Data;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class SendMasterRepository
    {
        public bool AddSendMaster(SendMaster sendMaster)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext()) {
                // Every field is copied by hand, Id included; a property added to either class
                // stays unset unless it is also added here.
                dbContext.SendMasterTable.Add(new DataAccess.CookbookOrder.Entities.SendMaster {
                    Address = sendMaster.Address,
                    CustName = sendMaster.CustName,
                    FDiscAmt = sendMaster.FDiscAmt,
                    FGrosalAmt = sendMaster.FGrosalAmt,
                    Flowno = sendMaster.Flowno,
                    GiveAmt = sendMaster.GiveAmt,
                    Id = sendMaster.Id,
                    OperDate = sendMaster.OperDate,
                    OperId = sendMaster.OperId,
                    PayAmt = sendMaster.PayAmt,
                    PayFlag = sendMaster.PayFlag,
                    Remark = sendMaster.Remark,
                    SendDate = sendMaster.SendDate,
                    SenderID = sendMaster.SenderID,
                    SenderName = sendMaster.SenderName,
                    SendFlag = sendMaster.SendFlag,
                    SendPreAmt = sendMaster.SendPreAmt,
                    TAccount = sendMaster.TAccount,
                    Tel = sendMaster.Tel,
                    TId = sendMaster.TId,
                    TranFlowNo = sendMaster.TranFlowNo,
                    WarehouseID = sendMaster.WarehouseID,
                });
                // Reports true only when SaveChanges says at least one row was written.
                return dbContext.SaveChanges() > 0;
            }
        }

        public Page<SendMaster> GetSendMasterPaging(QueryParams queryParams)
        {
            using (SQLiteDataContext dbContext = new SQLiteDataContext()) {
                var page = new Page<SendMaster>();
                page.PageIndex = queryParams.Index;
                page.PageSize = queryParams.Size;
                var query = dbContext.SendMasterTable.Select(q => q);

                page.Total = query.Count();
                // Size must be nonzero, since both this division and the modulo below use it.
                page.PageCount = page.Total / page.PageSize;
                // Rounds the page count up: Total 45 with PageSize 10 gives 4, and the remainder 5
                // raises it to 5.
                if (page.Total % page.PageSize != 0)
                {
                    page.PageCount++;
                }
                // Index is 1-based: Index 3 with Size 10 skips 20 rows and takes rows 21 to 30.
                // Ordering before Skip gives each page a fixed place in the sequence.
                page.Items = query.OrderByDescending(p => p.Id).Skip((queryParams.Index - 1) * queryParams.Size).Take(queryParams.Size)
                .Select(p => new SendMaster
                {
                    Address = p.Address,
                    CustName = p.CustName,
                    FDiscAmt = p.FDiscAmt,
                    FGrosalAmt = p.FGrosalAmt,
                    Flowno = p.Flowno,
                    GiveAmt = p.GiveAmt,
                    Id = p.Id,
                    OperDate = p.OperDate,
                    OperId = p.OperId,
                    PayAmt = p.PayAmt,
                    PayFlag = p.PayFlag,
                    Remark = p.Remark,
                    SendDate = p.SendDate,
                    SenderID = p.SenderID,
                    SenderName = p.SenderName,
                    SendFlag = p.SendFlag,
                    SendPreAmt = p.SendPreAmt,
                    TAccount = p.TAccount,
                    Tel = p.Tel,
                    TId = p.TId,
                    TranFlowNo = p.TranFlowNo,
                    WarehouseID = p.WarehouseID,
                }).ToList();
                return page;
            }
        }
    }
}
