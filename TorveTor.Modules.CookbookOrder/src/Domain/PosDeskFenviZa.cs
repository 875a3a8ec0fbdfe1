/*
 * Serves desk records for the ordering module, mostly by passing calls straight to
 * PosDeskInfoRepository and returning its result unchanged. A few methods enrich what they read:
 * the single-desk lookups by flow number and by desk number, and the per-room list, fill MaxPerson
 * from the desk's category. The two single-desk lookups also turn the stored DeskRemark into a
 * readable Remark by resolving taste numbers through the taste reason service. SetWholeRemark
 * writes DeskRemark in the comma and tab format those lookups parse. GetDeskStateInfo answers a
 * socket client command with one string-only row per desk in a room.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;

// ReSharper disable once CheckNamespace
namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class PosDeskFenviZa : IPosDeskFenviZa
    {
        private readonly PosDeskInfoRepository _repository;
        private readonly IPosDeskCatService _posDeskCatService;
        private readonly IBasicFenviZa _basicFenviZa;
        private readonly ITasteReasonService _tasteReasonService;
        /// <summary>
        /// The repository backs every method; the category, basic and taste reason services are
        /// used only by the enriching methods, UseOccupyDesk and SetWholeRemark.
        /// </summary>
        public PosDeskFenviZa(PosDeskInfoRepository repository, IPosDeskCatService posDeskCatService, IBasicFenviZa basicFenviZa, ITasteReasonService tasteReasonService)
        {
            _repository = repository;
            _posDeskCatService = posDeskCatService;
            _basicFenviZa = basicFenviZa;
            _tasteReasonService = tasteReasonService;
        }

        public bool AddPosDeskInfo(List<PosDeskInfo> users)
        {
            return _repository.AddPosDeskInfo(users);
        }

        public bool ClearStatistics(string flowNo)
        {
            return _repository.ClearStatistics(flowNo);
        }

        public bool RemovePosDeskInfoByDeskNo(string deskNo)
        {
            return _repository.RemovePosDeskInfoByDeskNo(deskNo);
        }

        /// <summary>
        /// Returns null when no desk holds this flow number; otherwise MaxPerson becomes the
        /// category's MaxPerson, or 0 when that is null, and Remark is rebuilt only when DeskRemark
        /// is non-empty.
        /// </summary>
        public PosDeskInfo GetDeskInfoByFlowNo(string flowNo)
        {
            var model= _repository.GetPosDeskInfoByFlowNo(flowNo);
            if (model == null)
                return model;
            var y = model.DeskCatNo;
            // The category query is filtered again by DeskCatNo and the first match is used.
            PosDeskCat catInfo = _posDeskCatService.GetDeskCatsByIds(new[] { y }).Where(m => m.DeskCatNo == model.DeskCatNo).FirstOrDefault();
            model.MaxPerson = catInfo.MaxPerson ?? 0;
            // Each comma-separated DeskRemark entry contributes the text before its first tab, so
            // "T01\t1,Spicy" yields the numbers T01 and Spicy.
            var tasteNoList = new List<string>();
            if (model.DeskRemark != null)
                foreach (var s in model.DeskRemark.Split(','))
                {
                    tasteNoList.Add(s.Split('\t')[0]);
                }
            // A single batched query fetches the taste reasons for every collected number before
            // the loop below.
            var tasteReasons = _tasteReasonService.GetTasteReasonByTasteNos(tasteNoList.ToArray());
            if (!string.IsNullOrEmpty(model.DeskRemark))
            {
                var tasteNos = model.DeskRemark.Split(',');
                // The Remark always starts with this fixed label, and the entries follow it in
                // DeskRemark order.
                var remark = new StringBuilder("整单备注：");
                for (int i = 0; i < tasteNos.Length; i++)
                {
                    var reason = tasteReasons.Where(m => m.TasteNo == tasteNos[i].Split('\t')[0]).Select(m => m.TasteName).FirstOrDefault();
                    // When no taste name matches, the entry's own text (before any tab) is appended
                    // in place of a taste name.
                    remark.AppendFormat("{0},", string.IsNullOrEmpty(reason) ? tasteNos[i].Split('\t')[0] : reason);
                }

                // Drops the trailing comma; Split on a non-empty string returns at least one
                // entry, so one comma is always present here. With T01 named Mild, "T01\t1,Spicy"
                // becomes the label followed by "Mild,Spicy".
                remark.Length -= 1;
                model.Remark = remark.ToString();
            }
            return model;

        }

        /// <summary>
        /// Same enrichment as GetDeskInfoByFlowNo, but the desk is found by its desk number.
        /// </summary>
        public PosDeskInfo GetPosDeskInfoByNo(string no)
        {
            var model = _repository.GetPosDeskInfoByNo(no);
            if (model == null)
                return model;
            var y = model.DeskCatNo;
            PosDeskCat catInfo = _posDeskCatService.GetDeskCatsByIds(new[] { y }).Where(m=>m.DeskCatNo==model.DeskCatNo).FirstOrDefault();
            model.MaxPerson = catInfo.MaxPerson ?? 0;
            var tasteNoList=new List<string>();
            if(model.DeskRemark!=null)
                foreach (var s in model.DeskRemark.Split(','))
                {
                    tasteNoList.Add(s.Split('\t')[0]);
                }
            var tasteReasons=_tasteReasonService.GetTasteReasonByTasteNos(tasteNoList.ToArray());
            if (!string.IsNullOrEmpty(model.DeskRemark))
            {
                var tasteNos = model.DeskRemark.Split(',');
                var remark = new StringBuilder("整单备注：");
                for (var i = 0; i < tasteNos.Length; i++)
                {
                    var reason = tasteReasons.Where(m => m.TasteNo == tasteNos[i].Split('\t')[0]).Select(m=>m.TasteName).FirstOrDefault();
                    remark.AppendFormat("{0},", string.IsNullOrEmpty(reason)?tasteNos[i].Split('\t')[0]:reason);
                }

                remark.Length -= 1;
                model.Remark = remark.ToString();
            }
            return model;
        }

        public List<PosDeskInfo> GetPlacedDeskInfoByRoomNo(string roomNo)
        {
            return _repository.GetPlacedDeskInfoByRoomNo(roomNo);
        }

        public bool SetLinkDesk(string deskNo, params string[] targetDeskNos)
        {
            return _repository.SetLinkDesk(deskNo, targetDeskNos);
        }

        public List<PosDeskInfo> GetNotPlacedDeskInfoByRoomNo(string roomNo)
        {
            return _repository.GetNotPlacedDeskInfoByRoomNo(roomNo);
        }

        /// <summary>
        /// Loads the categories of all desks in the room in one call, then sets MaxPerson on each
        /// desk, using 0 when the category has no MaxPerson.
        /// </summary>
        public List<PosDeskInfo> GetPosDeskInfoByRoomNo(string roomNo)
        {
            var result = _repository.GetPosDeskInfoByRoomNo(roomNo);
            var deskCatNos = result.Select(p => p.DeskCatNo).ToArray();
            var deskCats = _posDeskCatService.GetDeskCatsByIds(deskCatNos);
            result.ForEach(p =>
            {
                 var catInfo = deskCats.Where(m=>m.DeskCatNo==p.DeskCatNo).FirstOrDefault();
                 p.MaxPerson = catInfo.MaxPerson ?? 0;
            });
            return result;
        }

        public List<PosDeskInfo> GetPosDeskInfoByNos(params string[] nos)
        {
            return _repository.GetPosDeskInfoByNos(nos);
        }

        public bool CombinedOrder(string[] deskNos)
        {
            return _repository.CombinedOrder(deskNos);
        }

        public int GetPosDeskInfoPackageId()
        {
            return _repository.GetPosDeskInfoPackageId();
        }

        public bool RemoveWholeRemark(string flowNo)
        {
            return _repository.RemoveWholeRemark(flowNo);
        }

        public bool SetStatistics(string flowNo, decimal totalAmt, decimal foodCount, decimal okFoodCount)
        {
            return _repository.SetStatistics(flowNo, totalAmt, foodCount, okFoodCount);
        }

        /// <summary>
        /// Stores the taste list as comma-separated entries; a number the taste reason service
        /// knows gets a tab and "1" after it. Example: ["T01","Free text"] with only T01 known is
        /// stored as "T01\t1,Free text".
        /// </summary>
        public bool SetWholeRemark(string flowNo, string[] tasteList)
        {
            var tasteNos = new StringBuilder();
            for (var i = 0; i < tasteList.Length; i++)
            {
                // Each entry is checked against the reasons returned for the whole list, and the
                // flag records whether its own number was among them.
                var exitFlag = _tasteReasonService.GetTasteReasonByTasteNos(tasteList).Any(p => p.TasteNo == tasteList[i]);
                tasteNos.AppendFormat(exitFlag?"{0}\t1,": "{0},", tasteList[i]);
            }

            // The guard matters for an empty list: setting the length of an empty StringBuilder to
            // -1 throws, so an empty string is stored instead.
            if (tasteNos.Length > 0)
                tasteNos.Length -= 1;
            return _repository.SetWholeRemark(flowNo, tasteNos.ToString());
        }

        /// <summary>
        /// Without a flow number, a new transaction flow number is taken from the basic service; if
        /// that is empty too, false is returned and the repository is never called.
        /// </summary>
        public bool UseOccupyDesk(string deskNo, int num, string flowNo = null)
        {
            if (string.IsNullOrEmpty(flowNo))
                flowNo = _basicFenviZa.GetTranFlowNo();
            var result = false;
            if (!string.IsNullOrEmpty(flowNo))
                result = _repository.UseOccupyDesk(deskNo, flowNo, num);
            return result;
        }

        public bool ModifyNum(string deskNo, int num)
        {
            return _repository.ModifyNum(deskNo, num);
        }

        public bool ChangeDesk(string sourceDeskNo, string targetDeskNo)
        {
            return _repository.ChangeDesk(sourceDeskNo, targetDeskNo);
        }

        public List<PosDeskInfo> GetDeskInfoByLinkFlowNo(string no)
        {
            return _repository.GetDeskInfoByLinkFlowNo(no);
        }

        /// <summary>
        /// Unlike GetDeskInfoByFlowNo, this returns the stored record without filling MaxPerson or
        /// Remark.
        /// </summary>
        public PosDeskInfo GetPosDeskInfoByFlowNo(string flowNo)
        {
            return _repository.GetPosDeskInfoByFlowNo(flowNo);
        }

        public bool RemoveAllData()
        {
            return _repository.RemoveAllData();
        }

        public bool SetRemark(string flowNo,string tasteList)
        {
            return _repository.SetRemark(flowNo,tasteList);
        }

        public bool SetPosDeskInfo(List<PosDeskInfo> deskInfos)
        {
            return _repository.SetPosDeskInfo(deskInfos);
        }

        /// <summary>
        /// The reply starts as a "desk not found" message with ReturnCode "0" and the caller's
        /// SessionId; only ReturnMsg is changed once the rows are built.
        /// </summary>
        public SocketClient.Message.ServerDeskResult GetDeskStateInfo(SocketClient.Message.ClientCommand clientCommand)
        {
            var result = new SocketClient.Message.ServerDeskResult
            {
                ReturnCode = "0",
                ReturnMsg = "返回失败!当前桌台不存在",
                SessionId = clientCommand.SessionId
            };

            // Reads the repository directly, so these rows carry no MaxPerson or Remark
            // enrichment.
            var deskModels = _repository.GetPosDeskInfoByRoomNo(clientCommand.RoomNo);
            // An empty DeskNo returns every desk in the room; otherwise only rows whose DeskNo
            // matches are kept.
            if (!string.IsNullOrEmpty(clientCommand.DeskNo))
            {
                deskModels = deskModels.Where(p => p.DeskNo == clientCommand.DeskNo).ToList();
            }
            // Numeric fields are sent as strings, a null TotalAmt becomes "0", and UseIndex is "1"
            // only when the desk has a transaction flow number.
            var deskInfoModels = deskModels.Select(p => new SocketClient.Message.DeskRowData
            {
                CustChildNumber = p.CustChildNumber.ToString(),
                CustManNumber = p.CustManNumber.ToString(),
                CustNumber = p.CustNumber.ToString(),
                CustType = p.CustType,
                CustWoManNumber = p.CustWoManNumber.ToString(),
                DeskCatNo = p.DeskCatNo.ToString(),
                DeskName = p.DeskName.ToString(),
                DeskNo = p.DeskNo,
                DeskRemark = p.DeskRemark,
                DisableFlag = p.DisableFlag,
                FoodCount = p.FoodCount.ToString(),
                LinkFlowNo = p.LinkFlowNo,
                LinkSvsAmt = p.LinkSvsAmt.ToString(),
                OKFoodCount = p.OKFoodCount.ToString(),
                OpenDeskTime = p.OpenDeskTime.ToString(),
                OrderNo = p.OrderNo.ToString(),
                PrePayAmt = p.PrePayAmt.ToString(),
                PrintTime = p.PrintTime,
                SalesMan = p.SalesMan,
                TotalAmt = (p.TotalAmt ?? 0).ToString(),
                TranFlowno = p.TranFlowno,
                RoomNo = p.RoomNo,
                UseIndex = string.IsNullOrEmpty(p.TranFlowno)?"0":"1"
            }).ToList();
            // The rows are nested as ReturnList.RowData.RowData, which is the shape
            // ServerDeskResult expects.
            result.ReturnList = new SocketClient.Message.ServerDeskResult.Data
            {
                RowData = new SocketClient.Message.ServerDeskResult.Row
                {
                    RowData = deskInfoModels
                }
            };

            result.ReturnMsg = "返回成功!";

            return result;
        }
    }
}
