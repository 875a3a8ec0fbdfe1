/*
 * Service over PosTranFlowHD rows that passes most calls straight to PosTranFlowHDRepository and
 * adds its own logic in three places. Before a flow's rows are removed, it clears the flow's whole
 * remark through IPosDeskFenviZa: always for placed orders, and for unplaced ones only when the
 * flow is not marked as included. The reads by flow number and by quick flag expand each row's
 * TasteList. They gather every taste number first, so that reasons and then categories are fetched
 * in two batch calls, and then build display strings and add surcharges to each row's prices.
 * These changes are made only to the returned objects and are not written back.
 * GetPosTranFlowHDByFlowNos repeats the single-flow read once for each flow number.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosTranFlowHDService : IPosTranFlowHDService
    {
        /// <summary>
        /// Every method reaches this repository, and most return its result unchanged.
        /// </summary>
        readonly PosTranFlowHDRepository _repository;

        /// <summary>
        /// Resolves taste numbers to reasons in one batch for the enriching reads.
        /// </summary>
        readonly ITasteReasonService _tasteReasonService;

        /// <summary>
        /// Resolves category numbers to categories, whose style and name decide headers and which
        /// text each entry goes into.
        /// </summary>
        readonly ITasteReasonCatService _tasteReasonCatService;

        /// <summary>
        /// Used only to call RemoveWholeRemark before a flow's rows are removed.
        /// </summary>
        readonly IPosDeskFenviZa _posDeskFenviZa;

        /// <summary>
        /// Stores the injected collaborators without checks, so a null argument only fails when a
        /// method uses it.
        /// </summary>
        public PosTranFlowHDService(PosTranFlowHDRepository repository, ITasteReasonService tasteReasonService, ITasteReasonCatService tasteReasonCatService, IPosDeskFenviZa posDeskFenviZa)
        {
            _repository = repository;
            _tasteReasonService = tasteReasonService;
            _tasteReasonCatService = tasteReasonCatService;
            _posDeskFenviZa = posDeskFenviZa;
        }

        /// <summary>
        /// Returns the repository's success flag. AddSinglePosTranFlowHD goes through the
        /// single-row overload of the same repository method.
        /// </summary>
        public bool AddPosTranFlowHD(List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> posTranFlowHDs)
        {
            return _repository.AddPosTranFlowHD(posTranFlowHDs);
        }

        public bool RemoveUnPlaceOrderTranFlow(string flowNo, string[] excludeFoodNo = null)
        {
            // Reads the place-order state for this one flow. An empty result is treated the same
            // as a flow that is not included.
            var placeOrder = _repository.GetPlaceOrderTranFlow(new List<string> { flowNo }).FirstOrDefault();
            // The whole remark is cleared when there is no record or IsInclude is false. For an
            // included flow the remark stays and only the rows are removed.
            if (placeOrder == null || !placeOrder.IsInclude)
            {
                _posDeskFenviZa.RemoveWholeRemark(flowNo);
            }
            // The remark is cleared before this call, so it is already gone even if the removal
            // returns false. excludeFoodNo is passed on as given, null by default.
            return _repository.RemoveUnPlaceOrderTranFlow(flowNo, excludeFoodNo);
        }

        /// <summary>
        /// Unlike the unplaced variant, this clears the remark with no check, and it does so before
        /// the repository removal runs.
        /// </summary>
        public bool RemovePlaceOrderTranFlow(string flowNo)
        {
            _posDeskFenviZa.RemoveWholeRemark(flowNo);
            return _repository.RemovePlaceOrderTranFlow(flowNo);
        }

        public bool AddSinglePosTranFlowHD(IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHD)
        {
            return _repository.AddPosTranFlowHD(posTranFlowHD);
        }

        /// <summary>
        /// Returns the repository rows as stored, without the TasteList expansion done by the
        /// flow-number read.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> GetPosTranFlowHD()
        {
            return _repository.GetPosTranFlowHD();
        }

        public bool EditPackagePosTranFlowHD(int id, IModuleServices.CookbookOrder.Models.PosTranFlowHD posTranFlowHD)
        {
            return _repository.EditPackagePosTranFlowHD(id, posTranFlowHD);
        }

        /// <summary>
        /// Rows come back raw, with Remark, Feeds and price adjustments not computed.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> GetPosTranFlowHDBySuitNo(string flowNo, string suitNo)
        {
            return _repository.GetPosTranFlowHDBySuitNo(flowNo, suitNo);
        }

        public int GetPosTranFlowHDPackageId()
        {
            return _repository.GetPosTranFlowHDPackageId();
        }

        public bool DelPosTranFlowHDByFlowNo(string flowNo)
        {
            return _repository.DelPosTranFlowHDByFlowNo(flowNo);
        }

        /// <summary>
        /// Loads the flow's rows and rewrites those that have a TasteList. That list holds
        /// comma-separated entries, each made of a number, a tab, and a second field. A second
        /// field starting with '(' marks a temporary item whose price is inside the brackets;
        /// otherwise the field is a quantity of a catalogued taste. GetPosTranFlowHDByQuickFlag
        /// repeats this body, so a change here must be made there too.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> GetPosTranFlowHDByFlowNo(string flowNo)
        {
            var tranFlows = _repository.GetPosTranFlowHDByFlowNo(flowNo);
            // Collects the first tab field of every entry in every row, temporary ones included,
            // so one call fetches all reasons. Repeated numbers are kept.
            var tasteList = tranFlows.Select(p => p.TasteList).ToList();
            var ids = new List<string>();
            tasteList.ForEach(p =>
            {
                if (p != null)
                {
                    foreach (string v in p.Split(','))
                        ids.Add(v.Split('\t')[0]);
                }
            });
            var tasteReasons = _tasteReasonService.GetTasteReasonByTasteNos(ids.ToArray());
            // Categories are looked up only for reasons that were found, so the per-entry lookups
            // depend on both batches.
            var tasteReasonCats = _tasteReasonCatService.GetTasteReasonCatByNos(tasteReasons.Select(p => p.TasteCatno).ToArray());
            tranFlows.ForEach(p =>
            {
                // Holds (discounted, undiscounted) surcharge pairs for this row. Item1 is later
                // added to SaleAmt and Item2 to SalePrice.
                var tmDiscList = new List<Tuple<decimal, decimal>>();
                // Rows whose TasteList is null or empty are returned with their stored prices and
                // text fields untouched.
                if (!string.IsNullOrEmpty(p.TasteList))
                {
                    var tastes = p.TasteList.Split(',');
                    var Remarks1 = new StringBuilder("");
                    var Remarks2 = new StringBuilder("");
                    var RemarkTexts = new StringBuilder("");
                    var RemarkText1s = new StringBuilder("");
                    var FeedTexts = new StringBuilder("");
                    var TempTexts = new StringBuilder();
                    var Tempss = new StringBuilder();
                    // Name of the category whose header was written last. It starts empty, so the
                    // first entry writes a header if it is temporary or has a non-empty category
                    // name. After a temporary header it becomes null, so a run of temporary
                    // entries shares one header.
                    string lastCatNos = "";
                    for (int i = 0; i < tastes.Length; i++)
                    {
                        // taste[0] is the taste number and taste[1] is the quantity or the
                        // bracketed price. The code reads taste[1][0], so each entry needs a
                        // non-empty second field.
                        var taste = tastes[i].Split('\t');
                        IModuleServices.CookbookOrder.Models.TasteReason tasteReason = null;
                        IModuleServices.CookbookOrder.Models.TasteReasonCat tasteReasonCat = null;
                        bool isTemp = false;
                        // A temporary entry skips the catalogue lookup, so its reason and category
                        // stay null.
                        if (taste[1][0] == '(')
                        {
                            isTemp = true;
                        }
                        else
                        {
                            // The first matching reason and category are used. The category is
                            // found through the reason's TasteCatno.
                            tasteReason = tasteReasons.Where(m => m.TasteNo == taste[0]).FirstOrDefault();
                            tasteReasonCat = tasteReasonCats.Where(m => m.TasteCatNo == tasteReason.TasteCatno).FirstOrDefault();
                        }
                        // A header is written only when the category name differs from the
                        // previous entry's. For example, entries in categories A, A, B get headers
                        // before the first A and before B. For temporary entries tasteReasonCat is
                        // null, so the comparison is against null.
                        if (lastCatNos != tasteReasonCat?.TasteCatName)
                        {
                            if (isTemp)
                            {
                                // Temporary entries get their header only in Temps.
                                Tempss.Append("临时：");
                                lastCatNos = null;
                            }
                            else
                            {
                                // Style B categories write the fixed label into Remark instead of
                                // their own name.
                                if (tasteReasonCat.TasteCatStyle == "B")
                                {
                                    Remarks1.AppendFormat("备注：");
                                    lastCatNos = tasteReasonCat.TasteCatName;
                                }
                                else
                                {
                                    // For other styles, the header goes into Feeds if the first
                                    // entry of the run has a positive ReasonAmt, and into Remark
                                    // otherwise. Later entries in the same run do not change this
                                    // choice.
                                    if (tasteReason.ReasonAmt > 0)
                                    {
                                        Remarks2.AppendFormat("{0}：", tasteReasonCat.TasteCatName);
                                    }
                                    else
                                    {
                                        Remarks1.AppendFormat("{0}：", tasteReasonCat.TasteCatName);
                                    }
                                    lastCatNos = tasteReasonCat.TasteCatName;
                                }

                            }

                        }
                        if (isTemp)
                        {
                            // The raw entry goes to RemarkText, and the number joined with the
                            // bracketed price goes to Temps.
                            RemarkTexts.AppendFormat("{0},", tastes[i]);
                            Tempss.AppendFormat("{0},", taste[0] + taste[1]);
                            // The price is the text inside the first pair of brackets, parsed as a
                            // decimal. For example, (12.5) with DiscStr 80 gives an undiscounted
                            // 12.5 and a discounted 10.
                            decimal tmamt = decimal.Parse(Regex.Match(taste[1], @"\(([^)]*)\)").Groups[1].Value);
                            var tmzeAmt = tmamt;
                            decimal disc;
                            // DiscStr is read as a percentage. An unparsable value leaves disc at
                            // 0, and 0 or a negative value applies no discount.
                            decimal.TryParse(p.DiscStr, out disc);
                            if (disc > 0)
                                (tmamt) *= (disc / 100);

                            tmDiscList.Add(new Tuple<decimal, decimal>(tmamt, tmzeAmt));
                        }
                        else
                        {
                            // A catalogued entry is priced when its reason's ReasonAmt is
                            // positive, and its second field is then parsed as a quantity.
                            if (tasteReason.ReasonAmt > 0 && taste.Length > 1)
                            {
                                decimal disc;
                                decimal.TryParse(p.DiscStr, out disc);
                                if (tasteReasonCat.TasteCatStyle == "B")
                                {
                                    RemarkTexts.AppendFormat("{0},", tastes[i]);
                                    // The shown amount is quantity × SaleQty × ReasonAmt. For
                                    // example, quantity 2, SaleQty 3 and ReasonAmt 1.5 give 9.
                                    Remarks1.AppendFormat("{0}x{1}-￥{2},", tasteReason.TasteName, taste[1], decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt);
                                    // GetValueOrDefault turns a null product, from a null SaleQty
                                    // or ReasonAmt, into 0 for the price sums.
                                    var m2 = (decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt).GetValueOrDefault();
                                    var zeAmt = m2;
                                    // Uses the same percentage rule as temporary entries, and the
                                    // tuple keeps the undiscounted total next to the discounted
                                    // one.
                                    if (disc > 0)
                                        m2 *= (disc / 100);
                                    tmDiscList.Add(new Tuple<decimal, decimal>(m2, zeAmt));
                                }
                                else
                                {
                                    // Priced entries of other styles are shown in Feeds, and their
                                    // raw text is kept in FeedText.
                                    Remarks2.AppendFormat("{0}x{1}-￥{2},", tasteReason.TasteName, taste[1], decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt);
                                    FeedTexts.AppendFormat("{0},", tastes[i]);
                                    var m2 = (decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt).GetValueOrDefault();
                                    var zeAmt = m2;
                                    if (disc > 0)
                                        m2 *= (disc / 100);
                                    tmDiscList.Add(new Tuple<decimal, decimal>(m2, zeAmt));
                                }
                            }
                            else
                            {
                                // For unpriced entries, the raw text goes to RemarkText for style
                                // B and to RemarkText1 otherwise. The name alone always goes to
                                // Remark.
                                if (tasteReasonCat.TasteCatStyle == "B")
                                {
                                    RemarkTexts.AppendFormat("{0},", tastes[i]);
                                }
                                else
                                {
                                    RemarkText1s.AppendFormat("{0},", tastes[i]);
                                }
                                Remarks1.AppendFormat("{0},", tasteReason.TasteName);
                            }
                        }
                    }
                    // Every item append ends with a comma and each header is followed by an item,
                    // so dropping the last character removes the trailing separator. An empty
                    // builder stays empty.
                    Remarks1.Length = Remarks1.Length > 0 ? Remarks1.Length - 1 : Remarks1.Length;
                    Remarks2.Length = Remarks2.Length > 0 ? Remarks2.Length - 1 : Remarks2.Length;
                    RemarkTexts.Length = RemarkTexts.Length > 0 ? RemarkTexts.Length - 1 : RemarkTexts.Length;
                    RemarkText1s.Length = RemarkText1s.Length > 0 ? RemarkText1s.Length - 1 : RemarkText1s.Length;
                    FeedTexts.Length = FeedTexts.Length > 0 ? FeedTexts.Length - 1 : FeedTexts.Length;
                    TempTexts.Length = TempTexts.Length > 0 ? TempTexts.Length - 1 : TempTexts.Length;
                    Tempss.Length = Tempss.Length > 0 ? Tempss.Length - 1 : Tempss.Length;

                    p.Remark = Remarks1.ToString();
                    p.Feeds = Remarks2.ToString();
                    p.RemarkText = RemarkTexts.ToString();
                    p.RemarkText1 = RemarkText1s.ToString();
                    p.TempText = TempTexts.ToString();
                    p.Temps = Tempss.ToString();
                    // The undiscounted sums are added to SalePrice and the discounted sums to
                    // SaleAmt, on the returned objects only; the repository is not updated.
                    p.SalePrice = p.SalePrice + tmDiscList.Sum(m => m.Item2);
                    p.SaleAmt = p.SaleAmt + tmDiscList.Sum(m => m.Item1);
                    p.FeedText = FeedTexts.ToString();
                }
            });
            return tranFlows;
        }

        public bool UpdatePosTranFlowHD(int id, decimal saleQty)
        {
            return _repository.UpdatePosTranFlowHD(id, saleQty);
        }

        public List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> GetPosTranFlowHDByFlowNoOrStats(string flowNo)
        {
            return _repository.GetPosTranFlowHDByFlowNoOrStats(flowNo);
        }

        public bool TurnFood(int id, string targetFlowNO)
        {
            return _repository.TurnFood(id, targetFlowNO);
        }

        /// <summary>
        /// Because of params, this can be called with no ids, and an empty array is then passed to
        /// the repository.
        /// </summary>
        public bool DeletePosTranFlowHDByUnconfirmed(params int[] tids)
        {
            return _repository.DeletePosTranFlowHDByUnconfirmed(tids);
        }

        public bool DeletePosTranFlowHDById(int id)
        {
            return _repository.DeletePosTranFlowHDById(id);
        }

        public bool SetWaitById(int id)
        {
            return _repository.SetWaitById(id);
        }

        public bool ReturnFood(int id, decimal qty, string tranReason)
        {
            return _repository.ReturnFood(id, qty, tranReason);
        }

        public IModuleServices.CookbookOrder.Models.PosTranFlowHD GetPosTranFlowHDById(int id)
        {
            return _repository.GetPosTranFlowHDById(id);
        }

        public bool DiscountFood(int id, decimal discount, string dscStrExt)
        {
            return _repository.DiscountFood(id, discount, dscStrExt);
        }

        /// <summary>
        /// A null taste throws here before the repository is reached. For a string, ToString
        /// returns the same text.
        /// </summary>
        public bool SetRemark(int id, string taste)
        {
            return _repository.SetRemark(id, taste.ToString());
        }

        public List<IModuleServices.CookbookOrder.Models.PlaceOrder> GetPlaceOrderTranFlow(List<string> flowNos)
        {
            return _repository.GetPlaceOrderTranFlow(flowNos);
        }

        public bool SetPosTranFlowSuccess(string flowNo, string inUse)
        {
            return _repository.SetPosTranFlowSuccess(flowNo, inUse);
        }

        /// <summary>
        /// The target and source flow numbers are passed on unchanged.
        /// </summary>
        public bool CombinedTranFlowHD(string targetFlowNo, string[] flowNos)
        {
            return _repository.CombinedTranFlowHD(targetFlowNo, flowNos);
        }

        public bool CancelDiscount(int id)
        {
            return _repository.CancelDiscount(id);
        }

        public bool GiveawayFood(int id, string sellway)
        {
            return _repository.GiveawayFood(id, sellway);
        }

        public bool DeletePosTranFlowHDByFoodNo(string foodNo, string flowNo)
        {
            return _repository.DeletePosTranFlowHDByFoodNo(foodNo, flowNo);
        }

        /// <summary>
        /// Applies the same TasteList expansion as GetPosTranFlowHDByFlowNo to the rows the
        /// repository returns for the quick flag, with the same headers, discount rule and price
        /// sums.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> GetPosTranFlowHDByQuickFlag()
        {
            var tranFlows = _repository.GetPosTranFlowHDByQuickFlag();
            // As in the flow-number read, numbers from temporary entries are collected as well.
            var tasteList = tranFlows.Select(p => p.TasteList).ToList();
            var ids = new List<string>();
            tasteList.ForEach(p =>
            {
                if (p != null)
                {
                    foreach (string v in p.Split(','))
                        ids.Add(v.Split('\t')[0]);
                }
            });
            var tasteReasons = _tasteReasonService.GetTasteReasonByTasteNos(ids.ToArray());
            // Both lookups run once for the whole result, not once per row.
            var tasteReasonCats = _tasteReasonCatService.GetTasteReasonCatByNos(tasteReasons.Select(p => p.TasteCatno).ToArray());
            tranFlows.ForEach(p =>
            {
                var tmDiscList = new List<Tuple<decimal, decimal>>();
                if (!string.IsNullOrEmpty(p.TasteList))
                {
                    var tastes = p.TasteList.Split(',');
                    var Remarks1 = new StringBuilder("");
                    var Remarks2 = new StringBuilder("");
                    var RemarkTexts = new StringBuilder("");
                    var RemarkText1s = new StringBuilder("");
                    var FeedTexts = new StringBuilder("");
                    var TempTexts = new StringBuilder();
                    var Tempss = new StringBuilder();
                    string lastCatNos = "";
                    for (int i = 0; i < tastes.Length; i++)
                    {
                        var taste = tastes[i].Split('\t');
                        IModuleServices.CookbookOrder.Models.TasteReason tasteReason = null;
                        IModuleServices.CookbookOrder.Models.TasteReasonCat tasteReasonCat = null;
                        bool isTemp = false;
                        if (taste[1][0] == '(')
                        {
                            isTemp = true;
                        }
                        else
                        {
                            tasteReason = tasteReasons.Where(m => m.TasteNo == taste[0]).FirstOrDefault();
                            tasteReasonCat = tasteReasonCats.Where(m => m.TasteCatNo == tasteReason.TasteCatno).FirstOrDefault();
                        }
                        // Same header rule: a header only when the category changes, and a null
                        // marker for runs of temporary entries.
                        if (lastCatNos != tasteReasonCat?.TasteCatName)
                        {
                            if (isTemp)
                            {
                                Tempss.Append("临时：");
                                lastCatNos = null;
                            }
                            else
                            {
                                if (tasteReasonCat.TasteCatStyle == "B")
                                {
                                    Remarks1.AppendFormat("备注：");
                                    lastCatNos = tasteReasonCat.TasteCatName;
                                }
                                else
                                {
                                    if (tasteReason.ReasonAmt > 0)
                                    {
                                        Remarks2.AppendFormat("{0}：", tasteReasonCat.TasteCatName);
                                    }
                                    else
                                    {
                                        Remarks1.AppendFormat("{0}：", tasteReasonCat.TasteCatName);
                                    }
                                    lastCatNos = tasteReasonCat.TasteCatName;
                                }

                            }

                        }
                        if (isTemp)
                        {
                            RemarkTexts.AppendFormat("{0},", tastes[i]);
                            Tempss.AppendFormat("{0},", taste[0] + taste[1]);
                            // Same bracket parse and percentage discount as in the flow-number
                            // read.
                            decimal tmamt = decimal.Parse(Regex.Match(taste[1], @"\(([^)]*)\)").Groups[1].Value);
                            var tmzeAmt = tmamt;
                            decimal disc;
                            decimal.TryParse(p.DiscStr, out disc);
                            if (disc > 0)
                                (tmamt) *= (disc / 100);

                            tmDiscList.Add(new Tuple<decimal, decimal>(tmamt, tmzeAmt));
                        }
                        else
                        {
                            if (tasteReason.ReasonAmt > 0 && taste.Length > 1)
                            {
                                decimal disc;
                                decimal.TryParse(p.DiscStr, out disc);
                                if (tasteReasonCat.TasteCatStyle == "B")
                                {
                                    RemarkTexts.AppendFormat("{0},", tastes[i]);
                                    Remarks1.AppendFormat("{0}x{1}-￥{2},", tasteReason.TasteName, taste[1], decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt);
                                    // Null SaleQty or ReasonAmt gives 0 here, as above.
                                    var m2 = (decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt).GetValueOrDefault();
                                    var zeAmt = m2;
                                    if (disc > 0)
                                        m2 *= (disc / 100);
                                    tmDiscList.Add(new Tuple<decimal, decimal>(m2, zeAmt));
                                }
                                else
                                {
                                    Remarks2.AppendFormat("{0}x{1}-￥{2},", tasteReason.TasteName, taste[1], decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt);
                                    FeedTexts.AppendFormat("{0},", tastes[i]);
                                    var m2 = (decimal.Parse(taste[1]) * p.SaleQty * tasteReason.ReasonAmt).GetValueOrDefault();
                                    var zeAmt = m2;
                                    if (disc > 0)
                                        m2 *= (disc / 100);
                                    tmDiscList.Add(new Tuple<decimal, decimal>(m2, zeAmt));
                                }
                            }
                            else
                            {
                                if (tasteReasonCat.TasteCatStyle == "B")
                                {
                                    RemarkTexts.AppendFormat("{0},", tastes[i]);
                                }
                                else
                                {
                                    RemarkText1s.AppendFormat("{0},", tastes[i]);
                                }
                                Remarks1.AppendFormat("{0},", tasteReason.TasteName);
                            }
                        }
                    }
                    // Strips the trailing comma from each non-empty builder.
                    Remarks1.Length = Remarks1.Length > 0 ? Remarks1.Length - 1 : Remarks1.Length;
                    Remarks2.Length = Remarks2.Length > 0 ? Remarks2.Length - 1 : Remarks2.Length;
                    RemarkTexts.Length = RemarkTexts.Length > 0 ? RemarkTexts.Length - 1 : RemarkTexts.Length;
                    RemarkText1s.Length = RemarkText1s.Length > 0 ? RemarkText1s.Length - 1 : RemarkText1s.Length;
                    FeedTexts.Length = FeedTexts.Length > 0 ? FeedTexts.Length - 1 : FeedTexts.Length;
                    TempTexts.Length = TempTexts.Length > 0 ? TempTexts.Length - 1 : TempTexts.Length;
                    Tempss.Length = Tempss.Length > 0 ? Tempss.Length - 1 : Tempss.Length;

                    p.Remark = Remarks1.ToString();
                    p.Feeds = Remarks2.ToString();
                    p.RemarkText = RemarkTexts.ToString();
                    p.RemarkText1 = RemarkText1s.ToString();
                    p.TempText = TempTexts.ToString();
                    p.Temps = Tempss.ToString();
                    // Prices change only on the returned objects.
                    p.SalePrice = p.SalePrice + tmDiscList.Sum(m => m.Item2);
                    p.SaleAmt = p.SaleAmt + tmDiscList.Sum(m => m.Item1);
                    p.FeedText = FeedTexts.ToString();
                }
            });
            return tranFlows;
        }

        /// <summary>
        /// flowNo and inUse are passed through without checks.
        /// </summary>
        public bool SetTakeOrderUse(string flowNo, string inUse)
        {
            return _repository.SetTakeOrderUse(flowNo, inUse);
        }

        public bool SetWaitByFlowNo(string flowNo)
        {
            return _repository.SetWaitByFlowNo(flowNo);
        }

        /// <summary>
        /// Unlike DiscountFood, this also passes an explicit discount amount.
        /// </summary>
        public bool DiscountFood1(int id, decimal discount, decimal discountAmt, string dscStrExt)
        {
            return _repository.DiscountFood1(id, discount, discountAmt, dscStrExt);
        }

        public bool CancelPriceByOrderDiscount(string flowNo)
        {
            return _repository.CancelPriceByOrderDiscount(flowNo);
        }

        public bool SetPriceByOrderDiscount(string flowNo, decimal discount, string dscStrExt)
        {
            return _repository.SetPriceByOrderDiscount(flowNo, discount, dscStrExt);
        }

        public bool SetPriceByOrderSpDiscount(string flowNo, decimal TotalAmt, decimal spDisc, string dscStrExt)
        {
            return _repository.SetPriceByOrderSpDiscount(flowNo, TotalAmt, spDisc, dscStrExt);
        }

        public bool UpdatePosTranFlowHD1(string flowNo, string foodId, decimal saleQty)
        {
            return _repository.UpdatePosTranFlowHD1(flowNo, foodId, saleQty);
        }

        /// <summary>
        /// The order-level counterpart of DiscountFood1, passing both the rate and an amount.
        /// </summary>
        public bool SetPriceByOrderDiscount1(string flowNo, decimal discount, decimal discountAmt, string dscStrExt)
        {
            return _repository.SetPriceByOrderDiscount1(flowNo, discount, discountAmt, dscStrExt);
        }

        /// <summary>
        /// Runs the full single-flow read for each number, so reasons and categories are fetched
        /// once per flow rather than once overall. Results are joined in input order, and an empty
        /// array gives an empty list.
        /// </summary>
        public List<IModuleServices.CookbookOrder.Models.PosTranFlowHD> GetPosTranFlowHDByFlowNos(string[] flowNos)
        {
            var tranFlowHDs = new List<IModuleServices.CookbookOrder.Models.PosTranFlowHD>();
            foreach (var flowNo in flowNos)
            {
                tranFlowHDs.AddRange(GetPosTranFlowHDByFlowNo(flowNo));
            }

            return tranFlowHDs;
        }
    }
}
