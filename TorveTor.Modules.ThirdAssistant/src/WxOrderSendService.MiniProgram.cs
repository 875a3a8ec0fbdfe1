/*
 * Handles mini-program and WeChat requests for a restaurant point of sale: pulling a desk's
 * pending phone order from a remote service into item lines, listing rooms, checking a login,
 * reporting server status, and opening or moving desks. Most handlers return a result that carries
 * the client's SessionId and ReturnCode "0", which becomes "-1" with a message on failure. Desk
 * and order state live in the desk and flow-line services. WxOrderNotify and OpenDesk both occupy
 * the desk and then read it again to get the flow number that new lines are written under. Opening
 * and moving a desk require the cashier's group to hold the AtObUseGuest right.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Text;

namespace TorveTor.Modules.ThirdAssistant.Domain
{
    /// <summary>
    /// 小程序点单服务
    /// </summary>
    public partial class WxOrderSendService : IWxOrderSendService
    {
        /// <summary>
        /// 手机点单操作
        /// </summary>
        /// <param name="clientcommand"></param>
        public void WxOrderNotify(ClientCommand clientcommand)
        {
            // Basenum fills DetailDefaultQty on every line built below.
            var Basenum = 1;
            //获取餐厅加密狗信息
            var sysinfo = _sysFenviZa.GetSysInfosByNames(new[] { "dog" }).FirstOrDefault();
            // Takes the PValue of the first matching setting; the Base64 text below is built from
            // its GB2312 bytes.
            var dognum = sysinfo?.PValue;
            var Base64Dognum = Convert.ToBase64String(Encoding.GetEncoding("GB2312").GetBytes(dognum));

            // The Base64 characters '=', '/' and '+' are swapped for '-', ')' and '(' before the
            // value is formatted into ORDERURL.
            var strb1 = Base64Dognum.Replace("=", "-").Replace("/", ")").Replace("+", "(");
            //PC端查询未下单订单
            var orderc = HttpProvider.PostXmlResponse<TranOrder>(string.Format(ORDERURL, strb1), "");
            ServerResult serverresult = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "返回失败!桌台不存在",
                SessionId = clientcommand.SessionId
            };

            // Only the cart of the desk matching DeskNo is used. With no match the cart is empty,
            // so no lines are added, but the delete and remove calls below still run.
            var ordercar = orderc.Desk.Where(p => p.DeskNo == clientcommand.DeskNo)?.FirstOrDefault()?.Data ?? new List<MenuOrderShoppingCartFlow>();
            //获取对应菜种
            var foodinfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(ordercar.Select(p => p.FoodNo).ToList());

            // A desk without a flow number is occupied for one guest and read again, so the lines
            // below can carry its flow number.
            PosDeskInfo deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            if (string.IsNullOrEmpty(deskInfo.TranFlowno))
            {
                _posDeskFenviZa.UseOccupyDesk(deskInfo.DeskNo, 1, null);
                deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            }
            //检索菜果
            var posunits = ServiceBase.StaticGetService<IUnitService>().GetUnit();
            //检索菜品小类
            var foodscats = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodinfos.Select(p => p.CatNo).ToList());

            var remark = clientcommand.OrdRemarkManual;
            // The manual order remark replaces the desk's remark before any lines are written.
            _posDeskFenviZa.SetRemark(clientcommand.DeskNo, remark);
            var posTranFlowHDs = new List<PosTranFlowHD>();
            foreach (var orderDetail in ordercar)
            {
                // Lines with an empty or non-positive quantity are skipped. Quantity text that is
                // not a number makes decimal.Parse throw.
                if (string.IsNullOrEmpty(orderDetail.SaleQty) || decimal.Parse(orderDetail.SaleQty) <= 0)
                {
                    continue;
                }
                var foodInfo = foodinfos.Where(p => p.FoodNo == orderDetail.FoodNo).FirstOrDefault();
                // Foods missing from the catalogue lookup are skipped as well.
                if (foodInfo == null)
                {
                    continue;
                }
                var saleQty = decimal.Parse(orderDetail.SaleQty);
                var unit = posunits.Where(p => p.Unitno == foodInfo?.UnitNo).FirstOrDefault();
                var foodscat = foodscats.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();

                // Amounts come from the catalogue's SalePrice1, and a null price counts as 0. For
                // example, price 12 and quantity 2 give SaleAmt, SalePrice and OrgPrice of 24 and
                // a UnitPrice of 12. Status 2 marks the line as confirmed.
                posTranFlowHDs.Add(new PosTranFlowHD
                {
                    TId = orderDetail.TId,
                    Account = _posinfo.Account,
                    WarehouseID = _posinfo.WarehouseID,
                    PluNo = orderDetail.FoodNo,
                    PluName = orderDetail.FoodName,
                    FlowNo = deskInfo.TranFlowno,
                    FoodType = foodInfo.FoodType,
                    Itemsize = foodInfo.ItemSize,
                    CanSellDay = foodInfo.CanSellDay,
                    ChangePxFlag = foodInfo.ChangepxFlag,
                    DiscFlag = foodInfo.DiscFlag,
                    FlagGroup = foodInfo.FlagGroup,
                    SellWay = "A",
                    SaleAmt = (foodInfo.SalePrice1 ?? 0) * saleQty,
                    MemberPrice = foodInfo.MemberPrice,
                    UnitName = unit?.Unitname,
                    SaleQty = saleQty,
                    SalePrice = (foodInfo.SalePrice1 ?? 0) * saleQty,
                    BcatNo = foodscat?.BCatNo,
                    ScatNo = foodscat?.SCatNo,
                    PrintKitAndKC = foodInfo.PrintKitAndKC,
                    PrintName = foodInfo.PrinterName,
                    OrgPrice = (foodInfo.SalePrice1 ?? 0) * saleQty,
                    OrgUnitPrice = foodInfo.SalePrice1 ?? 0,
                    UnitPrice = foodInfo.SalePrice1 ?? 0,
                    DetailDefaultQty = Basenum,//意义不大
                    PrintNameBK = foodInfo.PrinterNameExt1,
                    PrintNameKC = foodInfo.PrinterNameExt2,
                    Status = (short)2,//菜品未下单之前状态为2，下单接口修改状态，1 未下单   2下单确认
                });
            }
            // These run before the add, so earlier unconfirmed lines with the cart's TIds are
            // cleared first. This includes the TIds of lines skipped above, and the flow's
            // unplaced lines are cleared too.
            _posTranFlowHDService.DeletePosTranFlowHDByUnconfirmed(ordercar.Select(p => p.TId).ToArray());
            _posTranFlowHDService.RemoveUnPlaceOrderTranFlow(deskInfo.TranFlowno, null);
            var AddPosTranFlowHDResult = _posTranFlowHDService.AddPosTranFlowHD(posTranFlowHDs);
            // The sound plays whenever the cart had entries, even if every entry was skipped.
            if (ordercar.Count() > 0)
            {
                PlaySound("WxCustOrder.wav");
            }
            var posTranFlowHDResult = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(deskInfo.TranFlowno);
            if (AddPosTranFlowHDResult && serverresult != null)
            {
                serverresult.ReturnMsg = "点单成功!";
            }
        }
        /// <summary>
        /// 获取门店信息
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        public ServiceRoomRowResult GetRoomInfo(ClientCommand clientcommand)
        {
            ServiceRoomRowResult serverStatus = new ServiceRoomRowResult
            {
                ReturnCode = "0",
                ReturnMsg = "当前桌台状态为[空台]！",
                SessionId = clientcommand.SessionId
            };
            var roomDatas = _posRoomFenviZa.GetPosRoomInfos();
            // Every room from GetPosRoomInfos becomes one row of number and name, nested inside
            // Data and Row.
            serverStatus.ReturnList = new ServiceRoomRowResult.Data()
            {
                RowData = new ServiceRoomRowResult.Row
                {
                    RowData = roomDatas.Select(p => new RoomRowData
                    {
                        RoomNo = p.RoomNo,
                        RoomName = p.RoomName,
                    })
                    .ToList()
                }
            };
            serverStatus.ReturnMsg = "返回成功!";
            return serverStatus;
        }
        /// <summary>
        /// 微信服宝登录
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        public ServerResult WxFwzlUserLogIn(ClientCommand clientcommand)
        {
            ServerResult serverStatus = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "用户登录成功！",
                SessionId = clientcommand.SessionId,
            };
            var roomInfos = _posRoomFenviZa.GetPosRoomInfos();
            // Looks the user up by the client's UserID. An unknown name returns ReturnCode "-1"
            // before any password check.
            var user = _userService.GetUserByUserName(new[] { clientcommand.UserID }).FirstOrDefault();
            if (user == null)
            {
                serverStatus.ReturnCode = "-1";
                serverStatus.ReturnMsg = "用户不存在!";
                return serverStatus;
            }
            // The expected value is GetMD5 of the user's Account, the lower-cased UserID and the
            // submitted password, joined in that order and upper-cased. It must equal the stored
            // Password exactly.
            var passmd5 = GetMD5(user.Account + $"{clientcommand.UserID.ToLower()}" + clientcommand.UserPass).ToUpper();
            if (user.Password != passmd5)
            {
                serverStatus.ReturnCode = "-1";
                serverStatus.ReturnMsg = "用户密码错误!";
                return serverStatus;
            }
            // On success, ReturnValue carries the user's Name.
            serverStatus.ReturnValue = user.Name;
            return serverStatus;
        }
        /// <summary>
        /// 检查服务器状态
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        public ServerStatusResult CheckServerStatus(ClientCommand clientcommand)
        {
            // Always reports a normal status, and ServerDogNo echoes back the DogNo the client
            // sent.
            ServerStatusResult serverStatus = new ServerStatusResult
            {
                ReturnCode = "0",
                ReturnMsg = "服务器状态正常！",
                SessionId = clientcommand.SessionId,
                ParaList = new ParaList
                {
                    AppSerialId = "",
                    ServerDogNo = clientcommand.DogNo,
                    ServerVer = "V20200423"
                }
            };
            return serverStatus;
        }
        /// <summary>
        /// 微信开台
        /// </summary>
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        public ServerResult OpenDesk(ClientCommand clientcommand)
        {
            var Basenum = 1;
            ServerResult serverStatus = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId,
            };
            // Permission comes from the cashier's POS group. An unknown cashier, or a group
            // without AtObUseGuest, gets ReturnCode "-1" and the desk is not touched.
            var user = _userService.GetUserByUserName(new[] { clientcommand.CashierID }).FirstOrDefault();
            if (user != null && _tsGroupsService.IsAuth(PosGrpAuthType.AtObUseGuest, user.PosGroupID))
            {
                var custCount = clientcommand.CustCount;
                // CustCount must be integer text here, as int.Parse throws on anything else. The
                // desk is read again afterwards to get its flow number.
                _posDeskFenviZa.UseOccupyDesk(clientcommand.DeskNo, int.Parse(custCount), null);
                var deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
                var scinfo_AutoDoCustPlu = _scFenviZa.GetPvalueByName("AutoDoCustPlu");
                // Any AutoDoCustPlu value other than "N" adds the per-guest items named in
                // CustPluNo, a comma-separated list of food numbers.
                if (scinfo_AutoDoCustPlu != "N")
                {
                    var scinfo_CustPluNo = _scFenviZa.GetPvalueByName("CustPluNo");
                    var CustPluNonms = scinfo_CustPluNo.Split(',');
                    var foodinfos = _foodFenviZa.GetFoodInfoByNos(CustPluNonms.ToList());
                    
                    //检索菜果-基本单位
                    var posunits = ServiceBase.StaticGetService<IUnitService>().GetUnit();
                    //检索菜品小类
                    var foodscats = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodinfos.Select(p => p.CatNo).ToList());
                    var posTranFlowHDs = new List<PosTranFlowHD>();
                    foreach (var foodInfo in foodinfos)
                    {
                        var unit = posunits.Where(p => p.Unitno == foodInfo?.UnitNo).FirstOrDefault();
                        var foodscat = foodscats.Where(p => p.SCatNo == foodInfo?.CatNo).FirstOrDefault();
                        // With "D", each item is added once; otherwise its quantity is the guest
                        // count. For example, 3 guests at price 2.5 give an amount of 7.50. A
                        // guest count of 0 adds nothing, since only quantities of at least 1 are
                        // kept.
                        decimal qty = scinfo_AutoDoCustPlu == "D" ? 1 : decimal.Parse(custCount);
                        var amt_0 = Math.Round(qty * (foodInfo.SalePrice1 ?? 0), 2);
                        if (qty >= 1)
                        {
                            // These lines get Status 1 and the caller's WxOpenId, unlike the
                            // phone-order lines, which get Status 2.
                            posTranFlowHDs.Add(new PosTranFlowHD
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
                                SaleQty = qty,
                                SalePrice = amt_0,
                                SaleAmt = amt_0,
                                FromWxOpenId = clientcommand.WxOpenId,
                                BcatNo = foodscat?.BCatNo,
                                ScatNo = foodscat?.SCatNo,
                                PrintKitAndKC = foodInfo.PrintKitAndKC,
                                PrintName = foodInfo.PrinterName,
                                OrgPrice = amt_0,
                                OrgUnitPrice = foodInfo.SalePrice1 ?? 0,
                                UnitPrice = foodInfo.SalePrice1 ?? 0,
                                DetailDefaultQty = Basenum,//意义不大
                                PrintNameBK = foodInfo.PrinterNameExt1,
                                PrintNameKC = foodInfo.PrinterNameExt2,
                                Status = (short)1,//菜品未下单之前状态为2，下单接口修改状态，1 未下单   2下单确认
                            });
                        }
                    }
                    _posTranFlowHDService.AddPosTranFlowHD(posTranFlowHDs);
                    var S_posTranFlowHD = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(deskInfo.TranFlowno);
                    // The desk statistics are recomputed from all of the flow's "A" lines, not
                    // only the ones just added: total SaleAmt, total quantity, and the quantity on
                    // Status 1 lines.
                    _posDeskFenviZa.SetStatistics(deskInfo.TranFlowno,
                        S_posTranFlowHD.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt),
                        S_posTranFlowHD.Where(p => p.SellWay == "A").Sum(p => p.SaleQty ?? 0),
                        S_posTranFlowHD.Where(p => p.SellWay == "A" && p.Status == 1).Sum(m => m.SaleQty ?? 0)
                        );
                }
                // The message echoes the desk, guest count, waiter and the flow number read after
                // occupying.
                serverStatus.ReturnMsg = $"开台成功! 桌台({clientcommand.DeskNo})客数({clientcommand.CustCount})服务员({clientcommand.WaiterMan})水单编号({deskInfo.TranFlowno})";
            }
            else
            {
                serverStatus.ReturnCode = "-1";
                serverStatus.ReturnMsg = "您没有权限进行开台，请联系管理员";
            }
            return serverStatus;
        }
        /// <summary>
        /// 微信换台
        /// </summary> 
        /// <param name="clientcommand"></param>
        /// <returns></returns>
        public ServerResult ChangeDesk(ClientCommand clientcommand)
        {
            ServerResult serverStatus = new ServerResult
            {
                ReturnCode = "0",
                ReturnMsg = "",
                SessionId = clientcommand.SessionId,
            };
            var user = _userService.GetUserByUserName(new[] { clientcommand.CashierID }).FirstOrDefault();
            // Uses the same AtObUseGuest right as opening a desk.
            if (user != null && _tsGroupsService.IsAuth(PosGrpAuthType.AtObUseGuest, user.PosGroupID))
            {
                // The move itself is carried out by the desk service's ChangeDesk, from the source
                // desk to the destination desk.
                _posDeskFenviZa.ChangeDesk(clientcommand.SourceDeskNo, clientcommand.DestDeskNo);
                serverStatus.ReturnMsg = $"换台成功！桌台({clientcommand.SourceDeskNo})的客人已经换到桌台({clientcommand.DestDeskNo})";
            }
            else
            {
                serverStatus.ReturnCode = "-1";
                serverStatus.ReturnMsg = "您没有权限进行换台，请联系管理员";
            }
            return serverStatus;
        }
    }
}
