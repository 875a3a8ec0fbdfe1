/*
 * Stores and reads point-of-sale order records through PosTranOrderRepository. Around the
 * whole-order remark, SetWholeRemark encodes a list of taste numbers into one comma-separated
 * string, and GetPosTranOrdersByFlowNo turns that stored string back into taste names using
 * ITasteReasonService. The other methods forward their arguments to the repository unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosTranOrderService : IPosTranOrderService
    {
        private readonly PosTranOrderRepository _posTranOrderRepository;
        private readonly ITasteReasonService _tasteReasonService;

        public PosTranOrderService(PosTranOrderRepository posTranOrderRepository, ITasteReasonService tasteReasonService)
        {
            _posTranOrderRepository = posTranOrderRepository;
            _tasteReasonService = tasteReasonService;
        }

        public bool AddPosTranOrders(PosTranOrder posTranOrder)
        {
            // The creation time comes from the local clock and overwrites any value the caller
            // set, before the record is stored.
            posTranOrder.CreateTime = DateTime.Now;
            return _posTranOrderRepository.AddPosTranOrders(posTranOrder);
        }

        public int GetPosTranOrderCount()
        {
            return _posTranOrderRepository.GetPosTranOrderCount();
        }

        public List<PosTranOrder> GetPosTranOrders()
        {
            return _posTranOrderRepository.GetPosTranOrders();
        }

        public PosTranOrder GetPosTranOrdersByFlowNo(string flowNo)
        {
            var po = _posTranOrderRepository.GetPosTranOrdersByFlowNo(flowNo);

            #region 编辑整单备注

            if (po != null)
            {
                // Each comma-separated remark item is a taste number, optionally followed by a tab
                // and a flag, so only the text before the first tab is kept as the key; "A1\t1,B2"
                // gives A1 and B2.
                List<string> nos = new List<string>();
                if (po.Remark != null)
                {
                    var noList = po.Remark.Split(',');
                    foreach (string s in noList)
                    {
                        var n = s.Split('\t');
                        nos.Add(n[0]);
                    }
                }

                // A null remark still reaches this lookup, with an empty array.
                List<TasteReason> tasteReasons = _tasteReasonService.GetTasteReasonByTasteNos(nos.ToArray());
                if (!string.IsNullOrEmpty(po.Remark))
                {
                    var tasteNoss = po.Remark.Split(',');
                    StringBuilder sb = new StringBuilder("整单备注：");

                    for (int i = 0; i < tasteNoss.Length; i++)
                    {
                        // An entry with no matching taste reason yields null, which AppendFormat
                        // writes as nothing, so only its comma appears.
                        sb.AppendFormat("{0},", tasteReasons.Where(m => m.TasteNo == tasteNoss[i].Split('\t')[0]).Select(m => m.TasteName).FirstOrDefault());
                    }
                    // Drops the trailing comma; Split on a non-empty remark returns at least one
                    // item, so there is always one to drop.
                    sb.Length--;
                    po.Remark = sb.ToString();
                }
            }
            #endregion
            return po;
        }

        public bool PlaceOrder(string flowNo, decimal totalAmt)
        {
            return _posTranOrderRepository.PlaceOrder(flowNo, totalAmt);
        }

        public bool RemovePosTranOrderByFlowNo(string flowNo)
        {
            return _posTranOrderRepository.RemovePosTranOrderByFlowNo(flowNo);
        }

        public bool SetWholeRemark(string flowNo, string[] tasteList)
        {
            var strBuilder = new StringBuilder();
            for (int i = 0; i < tasteList.Length; i++)
            {
                // Numbers found among the taste reasons are written as number, tab, 1, and unknown
                // ones as the bare number; with A1 known and X unknown the result is "A1\t1,X".
                if (_tasteReasonService.GetTasteReasonByTasteNos(tasteList).Any(p => p.TasteNo == (tasteList[i])))
                {
                    strBuilder.AppendFormat("{0}\t{1},", tasteList[i], 1);
                }
                else
                {
                    strBuilder.AppendFormat("{0},", tasteList[i]);
                }
            }

            // An empty list skips the trim, and an empty string is stored.
            if (strBuilder.Length > 0)
                strBuilder.Length--;

            return _posTranOrderRepository.SetWholeRemark(flowNo, strBuilder.ToString());
        }

        public bool TakeOrder(string flowNo, string newFlowNo)
        {
            return _posTranOrderRepository.TakeOrder(flowNo, newFlowNo);
        }
    }
}
