/*
 * Stores and reads the payment detail rows of an order, copying nine fields between the
 * OrdPayDetail model and entity, each call on its own SQLiteDataContext disposed at the end of the
 * call.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System.Collections.Generic;
using System.Linq;
using OrdPayDetailEntity = TorveTor.DataAccess.CookbookOrder.Entities.OrdPayDetail;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    public class OrdPayDetailRepository
    {
        public bool AddOrdPayDetail(List<OrdPayDetail> ordPayDetails)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
                // All details are added before one SaveChanges call; a null list throws
                // ArgumentNullException from Select.
                db.OrdPayDetailTable.AddRange(ordPayDetails.Select(p => {
                    return new OrdPayDetailEntity()
                    {
                        FlowNo = p.FlowNo,
                        ItemSeq = p.ItemSeq,
                        OutFlowNo = p.OutFlowNo,
                        PayAmt = p.PayAmt,
                        PayCardNo = p.PayCardNo,
                        PayNo = p.PayNo,
                        PayReamrk = p.PayReamrk,
                        TId = p.TId,
                        WmFrom = p.WmFrom
                    };
                }).ToList());

                // An empty list adds nothing, so the result is false; otherwise true once any row
                // is written.
                return db.SaveChanges() > 0;
            }
        }

        public List<OrdPayDetail> GetOrdPayDetailByFlowNo(string flowNo)
        {
            using (SQLiteDataContext db = new SQLiteDataContext())
            {
               // Filters by FlowNo only, not WmFrom, so details from different sources with the
               // same FlowNo come back together; no match gives an empty list, not null.
               return db.OrdPayDetailTable.Where(p => p.FlowNo == flowNo)
                    .Select(p => new OrdPayDetail()
                    {
                        FlowNo = p.FlowNo,
                        ItemSeq = p.ItemSeq,
                        OutFlowNo = p.OutFlowNo,
                        PayAmt = p.PayAmt,
                        PayCardNo = p.PayCardNo,
                        PayNo = p.PayNo,
                        PayReamrk = p.PayReamrk,
                        TId = p.TId,
                        WmFrom = p.WmFrom
                    }).ToList();
            }
        }      

    }
}
