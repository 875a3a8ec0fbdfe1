/*
 * Handles desk commands sent by a client: changing the guest count (which can also auto-add set
 * dishes), cancelling, merging, hurrying, putting dishes on wait, confirming a weight and
 * returning a dish. Every command starts from a ServerResult with ReturnCode "0" and the command's
 * SessionId, and sets "-1" only in some failure branches. Most commands first resolve the desk
 * with GetPosDeskInfoByNo and then work on the order lines under that desk's TranFlowno through
 * the shared service fields. EditDesk and ReturnFood both end by writing fresh sale totals back to
 * the desk with SetStatistics.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient.Message;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    /// <summary>
    /// 微信点菜数据下发
    /// </summary>
    public partial class WxOrderSendService : IWxOrderSendService
    {
        //修改桌台名称
        public ServerResult EditDesk(ClientCommand clientcommand)
        {
            // Used only as DetailDefaultQty on each auto-added dish line, not as the sold
            // quantity.
            var qty = 1; //+1份
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };

            // If no user matches CashierID, FirstOrDefault gives null and the request goes to the
            // no-permission branch.
            var user = _userService.GetUserByUserName(clientcommand.CashierID).FirstOrDefault();
            if (user != null && _tsGroupsService.IsAuth(PosGrpAuthType.EditDesk, user.PosGroupID))
            {
                var strNumPerson = clientcommand.CustCount;
                // int.Parse throws on a null or non-numeric CustCount. The new count is stored
                // before any dish is added.
                _posDeskFenviZa.ModifyNum(clientcommand.DeskNo, int.Parse(strNumPerson));

                //启动餐标自动下配菜功能
                var deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
                // Any AutoDoCustPlu value other than "N" turns on auto-adding. "D" adds one
                // portion of each dish, and any other value adds one portion per guest.
                var scInfo = _scFenviZa.GetPvalueByName("AutoDoCustPlu");
                if (scInfo != "N")
                {
                    //餐标配菜
                    var foodcustpluNos = _scFenviZa.GetPvalueByName("CustPluNo").Split(',');
                    var foodInfos = _foodFenviZa.GetFoodInfoByNos(foodcustpluNos.ToList());


                    var units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
                    var foodSCats =
                        ServiceBase.StaticGetService<IFoodSCatService>()
                            .GetFoodSCatByNos(foodInfos.Select(p => p.CatNo).ToList());

                    var listPosTranFlowHds = new List<PosTranFlowHD>();
                    foreach (var foodInfo in foodInfos)
                    {
                        var unit = units.Where(p => p.Unitno == foodInfo?.UnitNo).FirstOrDefault();
                        var foodSCat = foodSCats.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();



                        // Existing lines for this food on the desk's flow are deleted first, so
                        // running the command again with a new count replaces the lines and does
                        // not add duplicates.
                        _posTranFlowHDService.DeletePosTranFlowHDByFoodNo(foodInfo.FoodNo, deskInfo.TranFlowno);

                        // decimal.Parse throws here if CustCount is not a number. This is only
                        // reached when scInfo is not "D".
                        var actQty = scInfo == "D" ? 1 : decimal.Parse(strNumPerson);
                        // Multiplication binds tighter than ??, so a null SalePrice1 makes the
                        // product null and the amount 0. Example: four guests at 12.5 give
                        // Math.Round(50.0, 2) = 50.00.
                        var saleAmt = Math.Round(actQty * foodInfo.SalePrice1 ?? 0, 2);

                        // SalePrice, SaleAmt and OrgPrice all hold the rounded line total.
                        // UnitPrice and OrgUnitPrice hold the unit price.
                        listPosTranFlowHds.Add(new PosTranFlowHD
                        {
                            Account = _posinfo.Account,
                            WarehouseID = _posinfo.WarehouseID,
                            PluNo = foodInfo.FoodNo,
                            FlowNo = deskInfo.TranFlowno,
                            PluName = foodInfo.FoodName,
                            FoodType = foodInfo.FoodType,
                            Itemsize = foodInfo.ItemSize,
                            CanSellDay = foodInfo.CanSellDay,
                            ChangePxFlag = foodInfo.ChangepxFlag,
                            DiscFlag = foodInfo.DiscFlag,
                            FlagGroup = foodInfo.FlagGroup,
                            MemberPrice = foodInfo.MemberPrice,
                            UnitName = unit?.Unitname,
                            SellWay = "A",
                            SaleQty = actQty,
                            SalePrice = saleAmt,
                            //实际售价
                            SaleAmt = saleAmt,
                            //实际售价
                            FromWxOpenId = clientcommand.WxOpenId,
                            BcatNo = foodSCat?.BCatNo,
                            ScatNo = foodSCat?.SCatNo,
                            PrintKitAndKC = foodInfo.PrintKitAndKC,
                            PrintName = foodInfo.PrinterName,

                            OrgPrice = saleAmt,
                            OrgUnitPrice = foodInfo.SalePrice1 ?? 0,
                            UnitPrice = foodInfo.SalePrice1 ?? 0, //原价或市价,

                            DetailDefaultQty = qty,
                            PrintNameBK = foodInfo.PrinterNameExt1,
                            PrintNameKC = foodInfo.PrinterNameExt2,
                            Status = (int) PosTranFlowStatus.等待厨房集中打印标记
                        });
                    }

                    // All new lines are written in one call after the loop.
                    _posTranFlowHDService.AddPosTranFlowHD(listPosTranFlowHds);

                    // The statistics are worked out from every line now on the flow, not only the
                    // new ones. The values passed are: the amount and quantity of SellWay "A"
                    // lines, then the quantity of "A" lines whose Status is 1.
                    var posTranFlowHds = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(deskInfo.TranFlowno);
                    _posDeskFenviZa.SetStatistics(deskInfo.TranFlowno,
                        posTranFlowHds.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt),
                        posTranFlowHds.Where(p => p.SellWay == "A").Sum(m => m.SaleQty ?? 0),
                        posTranFlowHds.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty ?? 0));
                }

                // The message is only built after the count has been saved and any dishes have
                // been added.
                returnResult.ReturnMsg = "修改桌台成功,桌台(" + clientcommand.DeskNo + ")" + "客数(" + clientcommand.CustCount +
                                         ")服务员(" + clientcommand.WaiterMan + ")" + "</";
            }
            else
            {
                // This branch is reached both when the user is unknown and when the user's group
                // lacks the EditDesk right.
                returnResult.ReturnCode = "-1";
                returnResult.ReturnMsg = "您没有权限进行改台，请联系管理员";
            }

            return returnResult;
        }

        /// <summary>
        /// 撤销桌台
        /// </summary>
        public ServerResult CancelDesk(ClientCommand clientcommand)
        {
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };
            var posDeskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);

            // The desk can only be cancelled while its flow has no order lines.
            var tranFlows = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posDeskInfo.TranFlowno);
            //还原桌台
            if (tranFlows.Count() == 0)
            {
                // A desk whose name contains "-" is removed entirely. Any other desk stays and
                // only has its statistics cleared.
                if (posDeskInfo.DeskName.IndexOf("-") >= 0)
                {
                    _posDeskFenviZa.RemovePosDeskInfoByDeskNo(posDeskInfo.DeskNo);
                }
                else
                {
                    _posDeskFenviZa.ClearStatistics(posDeskInfo.TranFlowno);
                }
            }
            else
            {
                // When the flow has any line, nothing is changed and the request fails.
                returnResult.ReturnCode = "-1";
                returnResult.ReturnMsg = "撤台失败!原因:桌台(" + posDeskInfo.DeskNo + ")已经有菜品,不能撤台";
            }

            return returnResult;
        }

        /// <summary>
        /// 并台
        /// </summary>
        public ServerResult MergeDesk(ClientCommand clientcommand)
        {
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };

            // The target desk must exist before linking is tried. The source desk is not checked
            // here.
            var destPosDeskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DestDeskNo);
            if (destPosDeskInfo == null)
            {
                returnResult.ReturnCode = "-1";
                returnResult.ReturnMsg = "并台失败！目标桌台(" + clientcommand.DestDeskNo + ")不存在)";
            }
            else
            {
                // The source desk number is the key, and the array lists both desks to link. The
                // returned flag decides which message is sent.
                var isOK = _posDeskFenviZa.SetLinkDesk(clientcommand.SourceDeskNo,
                    new string[]
                    {
                        clientcommand.SourceDeskNo,
                        clientcommand.DestDeskNo
                    });


                if (isOK)
                {
                    returnResult.ReturnMsg = "并台成功！桌台(" + clientcommand.SourceDeskNo + ")的客人已经并到桌台(" +
                                             clientcommand.DestDeskNo + ")";
                }
                else
                {
                    returnResult.ReturnCode = "-1";
                    returnResult.ReturnMsg = "并台失败！";
                }
            }
            return returnResult;
        }

        /// <summary>
        /// 催菜
        /// </summary>
        public ServerResult DeskHurry(ClientCommand clientcommand)
        {
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };

            var posDeskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            // Every line on the desk's flow is sent to kitchen printing with the "催菜" label. If
            // CashierID matches no user, user is null here.
            var posTranFlows = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posDeskInfo.TranFlowno);
            var user = _userService.GetUserByUserName(clientcommand.CashierID).FirstOrDefault();
            _printCommon.KitPrintCore(posTranFlows, null, posDeskInfo.TranFlowno, user, false,
                "催菜", false, "");
            returnResult.ReturnMsg = "催起成功！桌台(" + clientcommand.DeskNo + ")";

            return returnResult;
        }

        /// <summary>
        /// 叫起
        /// </summary>
        public ServerResult DeskWakeUp(ClientCommand clientcommand)
        {
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };

            // Marks the lines of the desk's flow as waiting. The message always reports 0 records,
            // whatever the call changed.
            _posTranFlowHDService.SetWaitByFlowNo(_posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo).TranFlowno);
            returnResult.ReturnMsg = "叫起成功！桌台(" + clientcommand.DeskNo + ") 叫起记录(0)";

            return returnResult;
        }

        /// <summary>
        /// 重量确认
        /// </summary>
        public ServerResult ConfirmQty(ClientCommand clientcommand)
        {
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };
            var posDeskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            // An empty TranFlowno means the desk is not open. That branch only changes the
            // message, and ReturnCode stays "0".
            if (!string.IsNullOrEmpty(posDeskInfo.TranFlowno))
            {
                // decimal.Parse throws if FoodQty is not a valid number. The weight is applied by
                // flow and food number.
                _posTranFlowHDService.UpdatePosTranFlowHD1(posDeskInfo.TranFlowno, clientcommand.FoodNo,
                    decimal.Parse(clientcommand.FoodQty));
                returnResult.ReturnMsg = "重量确认成功！桌台(" + clientcommand.DeskNo + ")品项(" + clientcommand.FoodNo +
                                         ")重量(" + clientcommand.FoodQty + ")";
            }
            else
            {
                returnResult.ReturnMsg = "桌台没有开台，请于管理员联系！桌台(" + clientcommand.DeskNo + ")品项(" +
                                         clientcommand.FoodNo + ")重量(" + clientcommand.FoodQty;
            }
            return returnResult;
        }

        /// <summary>
        /// 退菜
        /// </summary>
        public ServerResult ReturnFood(ClientCommand clientcommand)
        {
            var returnResult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId
            };
            var desk = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            var posTranFlowHds = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(desk.TranFlowno);
            // decimal.Parse throws if FoodQty is not a valid number.
            var qty = decimal.Parse(clientcommand.FoodQty);
            // One line must hold the whole quantity by itself. Example: two lines of 1 each and a
            // request for 2 match nothing, so the request fails at the "菜品数量异常" message.
            var posTranFlowHD = posTranFlowHds.Where(p => p.FlowNo == desk.TranFlowno && p.PluNo == clientcommand.FoodNo && p.SaleQty >= qty).FirstOrDefault();
            if (posTranFlowHD != null)
            {
                var avaibleQty = posTranFlowHD.SaleQty ?? 0m;
                if (avaibleQty >= qty)
                {
                    // The matched line is identified by its Id, and the return reason is passed
                    // through unchanged.
                    _posTranFlowHDService.ReturnFood(posTranFlowHD.Id, qty, clientcommand.ReturnReason);
                    returnResult.ReturnMsg = "退菜成功！桌台(" + clientcommand.DeskNo;
                    // After the return, the totals are computed again from the flow alone, with no
                    // line list passed in.
                    var statisticsInfo = GetOrderTotal(null, desk.TranFlowno);
                    // When HkSvrFlag is "Y", the desk service is resolved under the key
                    // "Secondary". Otherwise it is resolved under a null key.
                    var strServers = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
                    // ActualSaleAmt is parsed with decimal.Parse, so a non-numeric value throws
                    // after the return has already been recorded. QtyTotal is passed for both
                    // quantity arguments.
                    ServiceBase
                        .StaticGetServiceByKey<IPosDeskFenviZa>(strServers)
                        .SetStatistics
                        (desk.TranFlowno, decimal.Parse(statisticsInfo.ActualSaleAmt), statisticsInfo.QtyTotal, statisticsInfo.QtyTotal);
                }
                else
                {
                    returnResult.ReturnMsg = string.Format("此商品可退数量仅为{0}", avaibleQty);
                }
            }
            else
            {
                // This failure keeps ReturnCode at "0", so only the message shows that the return
                // did not happen.
                returnResult.ReturnMsg = "菜品数量异常，退菜失败！桌台(" + clientcommand.DeskNo + ")";
            }

            return returnResult;
        }
    }
}
