/*
 * Applies tasks from a waiter assistant to the point-of-sale desk, order-line and payment data,
 * and builds outgoing tasks that report rooms, tables, order lines and bill totals. Each incoming
 * PosTask carries a JSON TaskData payload, and each handler deserializes it into its own model
 * type. The handlers that add lines, cancel an order or send a reminder first check the waiter by
 * looking up a user whose password is an MD5 hash built by GetMD5. Order lines and payments are
 * tied to a desk through the desk's TranFlowno, so handlers read the desk first and then read or
 * write rows under that flow number. Outgoing tasks wrap a serialized payload in a PosTask stamped
 * with the pos number, account and warehouse from the pos info read in the constructor.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;



namespace TorveTor.Modules.ThirdAssistant.Domain
{
    /// <summary>
    /// Handles each waiter-task type in its own method. Every handler returns a bool result, and
    /// every Get*Task method builds a new PosTask for sending.
    /// </summary>
    public class WaiterTaskService : IWaiterTaskService
    {
        private readonly IPosDeskFenviZa _posDeskFenviZa;
        private readonly IPosTranFlowHDService _posTranFlowHDService;
        private readonly IPosTranPayHDService _posTranPayHDService;
        private readonly IPrintCommon _printCommon;
        private readonly IUserService _userService;
        private readonly IPosFenviZa _posFenviZa;
        private readonly IPosRoomFenviZa _posRoomFenviZa;
        private readonly IFoodBCatService _foodBCatService;
        private readonly IFoodSCatService _foodSCatService;
        private readonly IFoodFenviZa _foodFenviZa;
        private readonly IUnitService _unitService;
        private readonly IFoodDisableService _foodDisableService;
        private readonly PosInfo _posinfo;

        public WaiterTaskService(IFoodFenviZa foodFenviZa, IFoodDisableService foodDisableService
            , IUnitService unitService,
            IPosFenviZa posFenviZa, IFoodBCatService foodBCatService,
            IFoodSCatService foodSCatService, IPosRoomFenviZa posRoomFenviZa,
            IUserService userService, IPrintCommon printCommon, IPosDeskFenviZa posDeskFenviZa,
            IPosTranFlowHDService posTranFlowHDService, IPosTranPayHDService posTranPayHDService)
        {
            _printCommon = printCommon;
            // Pos info is read once here. Account, WarehouseID, PosNo and HkSvrFlag in every later
            // method come from this object.
            _posinfo = posFenviZa.GetPosInfo();
            _posDeskFenviZa = posDeskFenviZa;
            _posTranFlowHDService = posTranFlowHDService;
            _posTranPayHDService = posTranPayHDService;
            _userService = userService;
            _posFenviZa = posFenviZa;

            _posRoomFenviZa = posRoomFenviZa;
            _foodBCatService = foodBCatService;
            _foodSCatService = foodSCatService;
            _foodFenviZa = foodFenviZa;
            _unitService = unitService;
            _foodDisableService = foodDisableService;
        }

        /// <summary>
        /// 添加点菜数据
        /// </summary>
        public bool AddTranFlowHD(PosTask posTask)
        {
			// Every line this method builds gets DetailDefaultQty 1.
			int intDetailDefaultQty = 1;
			// The payload supplies the waiter's credentials, the desk number, a manual remark and
			// the order lines. Each line's quantity and sequence arrive as strings.
			PosTaskDataWxMpOrderSendToClient postask = JsonConvert.DeserializeObject<PosTaskDataWxMpOrderSendToClient>(posTask.TaskData);
            // The hash input is the pos account, then the lower-cased UserId, then the raw
            // password. GetMD5 returns lower-case hex, so ToUpper makes it upper-case. The user
            // lookup uses UserId exactly as sent.
            var pwd = GetMD5(string.Format("{0}{1}{2}", _posinfo.Account, postask.UserId.ToLower(), postask.UserPwd)).ToUpper();
            var user = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User()
            {
                UserName = postask.UserId,
                Password = pwd
            });
            // An unknown user or wrong password ends the task before any desk, line or stock
            // change.
            if (user == null)
            {
                return false;
            }

            // All foods for the order are fetched in one call. The loop below matches them to
            // lines by FoodNo.
            var foodinfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(postask.OrderDetail.Select(p => p.FoodNo).ToList());
            var posdeskinfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.DeskNo);
            // A desk with no flow number is not open. It is occupied with one customer and then
            // read again so that TranFlowno holds the new flow number the lines need.
            if (string.IsNullOrEmpty(posdeskinfo.TranFlowno))
            {
                _posDeskFenviZa.UseOccupyDesk(posdeskinfo.DeskNo, 1);
                posdeskinfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.DeskNo);
            }
            // Units and small categories are loaded once. They give each line its unit name and
            // category numbers, and a missing match leaves those fields null.
            var units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
            var foodscats = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodinfos.Select(p => p.CatNo).ToList());

            // The remark is stored on the desk before any line is added, so it is set even if a
            // later parse throws.
            _posDeskFenviZa.SetRemark(postask.DeskNo, postask.OrdRemarkManual);
            List<PosTranFlowHD> posTranFlowHDs = new List<PosTranFlowHD>();
            // Builds one PosTranFlowHD per order line that matches a known food, and adjusts that
            // food's stock quantity as it goes.
            foreach(var orderDetail in postask.OrderDetail)
            {
                var foodinfo = foodinfos.Where(p => p.FoodNo == orderDetail.FoodNo).FirstOrDefault();
                // Lines whose FoodNo is not in the food table are skipped. They get no row and no
                // stock change.
                if (foodinfo == null)
                {
                    continue;
                }
                // decimal.Parse and the int.Parse of ItemSeq below throw on non-numeric text, and
                // that stops the task before anything is saved.
                var saleQty = decimal.Parse(orderDetail.SaleQty);
                var unit = units.Where(p => p.Unitno == foodinfo?.UnitNo).FirstOrDefault();
                var foodscat = foodscats.Where(p => p.SCatNo == foodinfo?.CatNo).FirstOrDefault();
                // Price comes from the food record, not the client. A null SalePrice1 counts as 0.
                // For example, SalePrice1 12.5 with quantity 2 gives SaleAmt, SalePrice and
                // OrgPrice of 25, while UnitPrice and OrgUnitPrice stay 12.5. SellWay "A" and
                // Status 1 mark the row for the desk statistics sums.
                posTranFlowHDs.Add(new PosTranFlowHD()
                {
                    Account = _posinfo.Account,
                    WarehouseID = _posinfo.WarehouseID,
                    ItemSeq = int.Parse(orderDetail.ItemSeq),
                    PluNo = orderDetail.FoodNo,
                    PluName = orderDetail.FoodName,
                    FlowNo = posdeskinfo.TranFlowno,
                    FoodType = orderDetail.FoodType,
                    Itemsize = orderDetail.ItemSize,
                    CanSellDay = foodinfo.CanSellDay,
                    ChangePxFlag = foodinfo.ChangepxFlag,
                    DiscFlag = foodinfo.DiscFlag,
                    FlagGroup = foodinfo.FlagGroup,
                    SellWay = "A",
                    SaleAmt = foodinfo.SalePrice1.GetValueOrDefault() * saleQty,
                    MemberPrice = foodinfo.MemberPrice,
                    UnitName = unit?.Unitname,
                    SaleQty = saleQty,
                    SalePrice = foodinfo.SalePrice1.GetValueOrDefault() * saleQty,
                    SuitNo = orderDetail.SuitNo,
                    SuitIndex = orderDetail.SuitIndex,
                    TasteList = orderDetail.TasteDef,
                    PrintFlag = orderDetail.PrintState,
                    FromWxOpenId = orderDetail.FromWxOpenId,
                    BcatNo = foodscat?.BCatNo,
                    ScatNo = foodscat?.SCatNo,
                    PrintKitAndKC = foodinfo.PrintKitAndKC,
                    PrintName = foodinfo.PrinterName,
                    OrgPrice = foodinfo.SalePrice1.GetValueOrDefault() * saleQty,
                    OrgUnitPrice = foodinfo.SalePrice1.GetValueOrDefault(),
                    UnitPrice = foodinfo.SalePrice1.GetValueOrDefault(),
                    DetailDefaultQty = intDetailDefaultQty,
                    PrintNameBK = foodinfo.PrinterNameExt1,
                    PrintNameKC = foodinfo.PrinterNameExt2,
                    Status = 1
                });
                // Each line's quantity is passed on its own, so the same food on two lines is
                // adjusted twice.
                _foodDisableService.ModifySingleQty(orderDetail.FoodNo, saleQty);
            }
            // All built rows are saved in one call, and its result is what the method returns.
            var result = _posTranFlowHDService.AddPosTranFlowHD(posTranFlowHDs);
            // Desk totals are rebuilt from every row now stored under the flow number, not only
            // the rows just added. The three figures are the total SaleAmt of SellWay "A" rows,
            // their total quantity (a null quantity counts as 0), and the quantity of those rows
            // that still have Status 1.
            var flows = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posdeskinfo.TranFlowno);
            _posDeskFenviZa.SetStatistics(posdeskinfo.TranFlowno, flows.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt), flows.Where(p => p.SellWay == "A").Sum(m => m.SaleQty??0), flows.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty??0));
            return result;
        }
        /// <summary>
        /// Adds lines from the app order payload and builds rows the same way as AddTranFlowHD. It
        /// does not open the desk when the desk has no flow number, so lines are saved under
        /// whatever TranFlowno the desk already holds.
        /// </summary>
        public bool AddTranFlowHD1(PosTask posTask)
        {
			int intDetailDefaultQty = 1;
			PosTaskDataAppOrderSendToClient postask = JsonConvert.DeserializeObject<PosTaskDataAppOrderSendToClient>(posTask.TaskData);
            // Builds the same hashed password as AddTranFlowHD.
            var pwd = GetMD5(string.Format("{0}{1}{2}", _posinfo.Account, postask.UserId.ToLower(), postask.UserPwd)).ToUpper();
            var user = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User()
            {
                UserName = postask.UserId,
                Password = pwd
            });

            // Foods, units and categories are loaded before the user check, so these reads happen
            // even when the check fails.
            var foodinfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(postask.OrderDetail.Select(p => p.FoodNo).ToList());
            var units = ServiceBase.StaticGetService<IUnitService>().GetUnit();
            var foodscats = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodinfos.Select(p => p.CatNo).ToList());
            // A failed login returns false before the remark or any line is written.
            if (user == null)
            {
                return false;
            }
            _posDeskFenviZa.SetRemark(postask.DeskNo, postask.OrdRemarkManual);
            var posdeskinfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.DeskNo);
            List<PosTranFlowHD> posTranFlowHDs = new List<PosTranFlowHD>();
            foreach (var orderDetail in postask.OrderDetail)
            {
                var foodinfo = foodinfos.Where(p => p.FoodNo == orderDetail.FoodNo).FirstOrDefault();
                if (foodinfo == null)
                {
                    continue;
                }
                // decimal.Parse and int.Parse throw on non-numeric quantity or sequence text.
                var saleQty = decimal.Parse(orderDetail.SaleQty);
                var unit = units.Where(p => p.Unitno == foodinfo?.UnitNo).FirstOrDefault();
                var foodscat = foodscats.Where(p => p.SCatNo == foodinfo?.CatNo).FirstOrDefault();
                // Priced from the food's SalePrice1 times quantity, with null counted as 0, as in
                // AddTranFlowHD.
                posTranFlowHDs.Add(new PosTranFlowHD()
                {
                    Account = _posinfo.Account,
                    WarehouseID = _posinfo.WarehouseID,
                    ItemSeq = int.Parse(orderDetail.ItemSeq),
                    PluNo = orderDetail.FoodNo,
                    FlowNo = posdeskinfo.TranFlowno,
                    PluName = orderDetail.FoodName,
                    FoodType = orderDetail.FoodType,
                    Itemsize = orderDetail.ItemSize,
                    CanSellDay = foodinfo.CanSellDay,
                    ChangePxFlag = foodinfo.ChangepxFlag,
                    DiscFlag = foodinfo.DiscFlag,
                    FlagGroup = foodinfo.FlagGroup,
                    MemberPrice = foodinfo.MemberPrice,
                    UnitName = unit?.Unitname,
                    SellWay = "A",
                    SaleQty = saleQty,
                    SalePrice = foodinfo.SalePrice1.GetValueOrDefault() * saleQty,
                    SaleAmt = foodinfo.SalePrice1.GetValueOrDefault() * saleQty,
                    SuitNo = orderDetail.SuitNo,
                    SuitIndex = orderDetail.SuitIndex,
                    TasteList = orderDetail.TasteDef,
                    PrintFlag = orderDetail.PrintState,
                    FromWxOpenId = orderDetail.FromWxOpenId,
                    BcatNo = foodscat?.BCatNo,
                    ScatNo = foodscat?.SCatNo,
                    PrintKitAndKC = foodinfo.PrintKitAndKC,
                    PrintName = foodinfo.PrinterName,
                    OrgPrice = foodinfo.SalePrice1.GetValueOrDefault() * saleQty,
                    OrgUnitPrice = foodinfo.SalePrice1.GetValueOrDefault(),
                    UnitPrice = foodinfo.SalePrice1.GetValueOrDefault(),
                    DetailDefaultQty = intDetailDefaultQty,
                    PrintNameBK = foodinfo.PrinterNameExt1,
                    PrintNameKC = foodinfo.PrinterNameExt2,
                    Status = 1
                });
                // Each line's quantity is applied to that food's stock count.
                _foodDisableService.ModifySingleQty(orderDetail.FoodNo, saleQty);
            }
            var result = _posTranFlowHDService.AddPosTranFlowHD(posTranFlowHDs);
            // The desk statistics are recomputed from all rows under the flow number, using the
            // same three sums as AddTranFlowHD.
            var flows = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posdeskinfo.TranFlowno);
            _posDeskFenviZa.SetStatistics(posdeskinfo.TranFlowno, 
                flows.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt),
                flows.Where(p => p.SellWay == "A").Sum(m => m.SaleQty??0), 
                flows.Where(m => m.SellWay == "A" && m.Status == 1).Sum(m => m.SaleQty??0));

            return result;
        }

        /// <summary>
        /// 添加账单数据
        /// </summary>
        public bool AddTranPayHD(PosTask posTask)
        {
            // Each payment line is written against the desk's current flow number. PayAmt text
            // that is not a number throws, and then nothing is saved.
            var postask = JsonConvert.DeserializeObject<PosTaskDataPayInfo>(posTask.TaskData);
            var deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.TableNo);
            // Every payment row gets SellWay "A", which is the filter GetOrderTotal uses to total
            // paid amounts. PayWay is the PayNo of the payment that GetPayment maps from the
            // external code. It is null when a known code finds no configured payment.
            var result = _posTranPayHDService.AddPosTranPayHD(postask.OrderPayList.Select(p => new PosTranPayHD()
            {
                Account = _posinfo.Account,
                WarehouseID = _posinfo.WarehouseID,
                PayWay = GetPayment(p.PayNo)?.PayNo,
                PayAmt = decimal.Parse(p.PayAmt),
                Flowno = deskInfo.TranFlowno,
                CardNo = p.PayCardNo,
                SellWay = "A",
                Remark = p.PayReamrk,
                OutTradeNo = p.OutFlowNo

            }).ToList());

            return result;
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        public bool CanelOrder(PosTask posTask)
        {
            // The payload carries the waiter's credentials and the table number whose whole order
            // is cancelled.
            var postask = JsonConvert.DeserializeObject<PosTaskDataCheTai>(posTask.TaskData);
            string devNo = _posinfo.HkSvrFlag == "Y" ? "Secondary" : null;//备机环境区分
            // Credentials are hashed the same way as in AddTranFlowHD. An unknown user returns
            // false before any change.
            var pwd = GetMD5(string.Format("{0}{1}{2}", _posinfo.Account, postask.UserId.ToLower(), postask.UserPwd)).ToUpper();
            var user = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User()
            {
                UserName = postask.UserId,
                Password = pwd
            });
            if (user == null)
            {
                return false;
            }

            var posdeskinfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.TableNo);
            // These rows drive the stock return and, later, the kitchen return slip.
            var tranFlowHDs = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posdeskinfo.TranFlowno);
            //处理菜品估清数量
            Dictionary<string, decimal> foodNos = new Dictionary<string, decimal>();
            // Quantities are summed per food as negative numbers so that ModifyQty gives the stock
            // back. For example, two rows of food F with 2 and 1 give F → -3. The minus binds
            // before ??, so a null quantity adds 0.
            tranFlowHDs.ForEach(p =>
            {
                if (!foodNos.ContainsKey(p.PluNo))
                    foodNos.Add(p.PluNo, -p.SaleQty??0);
                else
                    foodNos[p.PluNo] += -p.SaleQty??0;
            });
            // Stock is returned before the rows are removed, and this step is not undone if the
            // removal fails.
            ServiceBase.StaticGetService<IFoodDisableService>().ModifyQty(foodNos);
            // A second read of the same rows supplies the log entries, which leaves the first list
            // free to be relabelled for printing below.
            var tranFlowHDs2 = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posdeskinfo.TranFlowno);
            var resultflag = _posTranFlowHDService.RemovePlaceOrderTranFlow(posdeskinfo.TranFlowno);
            // Logging, clearing the desk and printing happen only when the rows were removed. The
            // method then returns the log result instead of the removal result.
            if (resultflag)
            {
                resultflag = ServiceBase.StaticGetService<ITranLogService>().AddTranLog(ConvertTranLogs(tranFlowHDs2, user, posdeskinfo, ""));
                //房台清空处理
                if (posdeskinfo.DeskName.IndexOf("-") >= 0)
                    _posDeskFenviZa.RemovePosDeskInfoByDeskNo(posdeskinfo.DeskNo);
                else
                    _posDeskFenviZa.ClearStatistics(posdeskinfo.TranFlowno);
                // Each row is relabelled with a prefix marking it as a returned dish, and its
                // quantity is negated with status 0. The kitchen print then shows the whole order
                // as returned.
                foreach (var tran in tranFlowHDs)
                {
                    tran.PluName = "【退菜】" + tran.PluName;
                    tran.SaleQty = -tran.SaleQty;
                    tran.Status = 0;
                }
                // isRtn true sends the slip as a return. devNo is "Secondary" only when HkSvrFlag
                // is "Y".
                _printCommon.KitPrintCore(tranFlowHDs, devNo, posdeskinfo.TranFlowno, user, isWM: false, isRtn: true, title: "");
            }
            return resultflag;
        }

        /// <summary>
        ///换台
        /// </summary>
        public bool ChangeDesk(PosTask posTask)
        {
            // Moves the order from FromTableNo to ToTableNo. The desk service does the work and
            // gives the result.
            var postask = JsonConvert.DeserializeObject<PosTaskDataHuanTai>(posTask.TaskData);
            return _posDeskFenviZa.ChangeDesk(postask.FromTableNo, postask.ToTableNo);
        }

        /// <summary>
        /// 客户已结帐信息（以方便）
        /// </summary>
        public PosTask GetBillPaymentInfoTask()
        {
            // Only desks that have a placed order are reported. The order rows are loaded once for
            // all desks and then filtered by each desk's flow number.
            var deskInfos = _posDeskFenviZa.GetPlacedDeskInfoByRoomNo(null);
            var tranFlowHDs = _posTranFlowHDService.GetPosTranFlowHD();

            List<PosTableBillPaymentInfo> paymentInfos = new List<PosTableBillPaymentInfo>();

            foreach (var deskInfo in deskInfos)
            {
                var tranflows = tranFlowHDs.Where(p => p.FlowNo == deskInfo.TranFlowno).ToList();
                // GetOrderTotal returns an anonymous object, so dynamic is needed to read its
                // properties here.
                dynamic orderTotal = GetOrderTotal(tranflows, deskInfo.TranFlowno);
                // Mapping from the totals: DiscAmt and MbDiscAmt both get the discount amount,
                // SubAmt the amount after discount, HavePaidAmt the amount already paid, and
                // ShouldAmt what is still owed. Service and small-change amounts are always 0.
                paymentInfos.Add(new PosTableBillPaymentInfo()
                {
                    ClientCheckPay = false,
                    DiscAmt = orderTotal.DiscSaleAmt,
                    HavePaidAmt = orderTotal.PayedAmt,
                    MbDiscAmt = orderTotal.DiscSaleAmt,
                    PosFlowNo = deskInfo.TranFlowno,
                    ServiceAmt = 0,
                    SmallAmt = 0,
                    SubAmt = orderTotal.SaleAmt,
                    TableNo = deskInfo.DeskNo,
                    ShouldAmt = orderTotal.PayAmt
                });
            }

            // Outgoing payloads carry empty credential fields and Version 1, and the pos number
            // alone names the sender.
            PosTaskDataTableBillPaymentInfo posTaskDataTableBillPaymentInfo = new PosTaskDataTableBillPaymentInfo(PosTaskDataSource.Server)
            {
                PosNo = _posinfo.PosNo,
                PaymentInfoList = paymentInfos,
                CashierID = "",
                DogNo = "",
                DogPwd = "",
                UserId = "",
                UserPwd = "",
                Version = 1,
            };

            // The envelope's TaskData is the serialized payload. BizCode takes the operate-mode
            // value for the requested checked-out information.
            return new PosTask()
            {
                PosNo = _posinfo.PosNo,
                BizCode = (short)OperateMode.请求已结账信息,
                CreateTime = DateTime.Now,
                TAccount = _posinfo.Account,
                Status = 1,
                WarehouseId = _posinfo.WarehouseID,
                TaskData = JsonConvert.SerializeObject(posTaskDataTableBillPaymentInfo),
                DeskNo = "",
                FlowNo = "",
                Memo = "",
                TId = 0,
            };
        }

        /// <summary>
        /// 获取房间信息
        /// </summary>
        public PosTask GetRoomTask()
        {
            // Every room is listed with only its number and name.
            var roomLists = _posRoomFenviZa.GetPosRoomInfos().Select(p => new PosRoomListItem
            {
                RoomName = p.RoomName,
                RoomNo = p.RoomNo
            }).ToList();
            PosTaskDataRoomList posTaskDataRoomList = new PosTaskDataRoomList(PosTaskDataSource.Server)
            {
                PosNo = _posinfo.PosNo,
                RoomList = roomLists,
                CashierID = "",
                DogNo = "",
                DogPwd = "",
                UserId = "",
                UserPwd = "",
                Version = 1,
            };
            return new PosTask()
            {
                PosNo = _posinfo.PosNo,
                BizCode = (short)OperateMode.发送所有餐台,
                CreateTime = DateTime.Now,
                TAccount = _posinfo.Account,
                Status = 1,
                WarehouseId = _posinfo.WarehouseID,
                TaskData = JsonConvert.SerializeObject(posTaskDataRoomList),
                DeskNo = "",
                FlowNo = "",
                Memo = "",
                TId = 0,
            };
        }

        /// <summary>
        /// 获取餐台信息
        /// </summary>
        public PosTask GetTableTask()
        {
            // Every desk is listed. IsOpen is true when the desk has a flow number, and a null
            // customer count or total becomes a null string.
            var tableLists = _posDeskFenviZa.GetPosDeskInfoByRoomNo(null).Select(p => new PosTableListItem()
            {
                CustNumber = p.CustNumber?.ToString(),
                DeskName = p.DeskName,
                DeskNo = p.DeskNo,
                IsOpen = !string.IsNullOrEmpty(p.TranFlowno),
                RoomNo = p.RoomNo,
                TotalAmt = p.TotalAmt?.ToString()
            }).ToList();
            PosTaskDataTableList posTaskDataTableList = new PosTaskDataTableList(PosTaskDataSource.Server)
            {
                PosNo = _posinfo.PosNo,
                TableList = tableLists,
                CashierID = "",
                DogNo = "",
                DogPwd = "",
                UserId = "",
                UserPwd = "",
                Version = 1,
            };

            return new PosTask()
            {
                PosNo = _posinfo.PosNo,
                BizCode = (short)OperateMode.发送所有餐台信息,
                CreateTime = DateTime.Now,
                TAccount = _posinfo.Account,
                Status = 1,
                WarehouseId = _posinfo.WarehouseID,
                TaskData = JsonConvert.SerializeObject(posTaskDataTableList),
                DeskNo = "",
                FlowNo = "",
                Memo = "",
                TId = 0,
            };
        }

        /// <summary>
        /// 获取账单信息
        /// </summary>
        public PosTask GetTranFlowTask()
        {
            // Reports every order row, not only the rows of one desk.
            var tranFlowHDs = _posTranFlowHDService.GetPosTranFlowHD();
            var bcats = _foodBCatService.GetFoodBCats();
            // Only the small categories referenced by the rows are loaded, while all large
            // categories are loaded.
            var scats = _foodSCatService.GetFoodSCatByNos(tranFlowHDs.Select(p => p.ScatNo).ToList());
            var deskInfos = _posDeskFenviZa.GetPlacedDeskInfoByRoomNo(null);
            var tableBillItems = tranFlowHDs.Select(p => new PosTableBillListItem
            {
                TableNo = deskInfos.Where(m => m.TranFlowno == p.FlowNo).FirstOrDefault()?.DeskNo,
                BCatNo = p.BcatNo,
                DiscFlag = p.DiscFlag,
                FoodType = p.FoodType,
                ItemSeq = p.ItemSeq?.ToString(),
                ItemSize = p.Itemsize,
                MemberPrice = p.MemberPrice?.ToString(),
                PluName = p.PluName,
                PluNo = p.PluNo,
                SalePrice = p.SalePrice.ToString(),
                SaleQty = p.SaleQty.ToString(),
                SCatNo = p.ScatNo,
                UnitName = p.UnitName
            }).ToList();

            // Category names are filled in a second pass over the built items, and unmatched
            // numbers leave the names null.
            tableBillItems.ForEach(p =>
            {
                var bcat = bcats.Where(m => m.BCatNo == p.BCatNo).FirstOrDefault();
                var scat = scats.Where(m => m.SCatNo == p.SCatNo).FirstOrDefault();
                p.BCatName = bcat?.BCatName;
                p.SCatName = scat?.SCatName;
            });
            PosTaskDataTableBillList posTaskDataTableBillList = new PosTaskDataTableBillList(PosTaskDataSource.Server)
            {
                PosNo = _posinfo.PosNo,
                BillList = tableBillItems,
                CashierID = "",
                DogNo = "",
                DogPwd = "",
                UserId = "",
                UserPwd = "",
                Version = 1,
            };
            return new PosTask()
            {
                PosNo = _posinfo.PosNo,
                BizCode = (short)OperateMode.请求点菜数据,
                CreateTime = DateTime.Now,
                TAccount = _posinfo.Account,
                Status = 1,
                WarehouseId = _posinfo.WarehouseID,
                TaskData = JsonConvert.SerializeObject(posTaskDataTableBillList),
                DeskNo = "",
                FlowNo = "",
                Memo = "",
                TId = 0,
            };
        }

        /// <summary>
        /// 修改用餐人数
        /// </summary>
        public bool ModifyNum(PosTask posTask)
        {
            // Sets the customer count of the named table. The desk service does the work and gives
            // the result.
            var postask = JsonConvert.DeserializeObject<PosTaskDataGaiTai>(posTask.TaskData);
            return _posDeskFenviZa.ModifyNum(postask.TableNo, postask.CusCount);
        }

        /// <summary>
        /// 打开餐桌
        /// </summary>
        public bool OpenDesk(PosTask posTask)
        {
            var postask = JsonConvert.DeserializeObject<PosTaskDataKaiTai>(posTask.TaskData);
            // Opens the table with the given customer count. AddTranFlowHD uses the same call with
            // a count of 1.
            return _posDeskFenviZa.UseOccupyDesk(postask.TableNo, postask.CusCount);
        }

        /// <summary>
        /// 催菜
        /// </summary>
        public bool Reminder(PosTask posTask)
        {
            var postask = JsonConvert.DeserializeObject<PosTaskDataCuiCai>(posTask.TaskData);
            // Credentials are checked as in AddTranFlowHD. A failed check returns false and
            // nothing is printed.
            var pwd = GetMD5(string.Format("{0}{1}{2}", _posinfo.Account, postask.UserId.ToLower(), postask.UserPwd)).ToUpper();
            var user = ServiceBase.StaticGetService<IUserService>().GetUserInfo(new User()
            {
                UserName = postask.UserId,
                Password = pwd
            });
            if (user == null)
            {
                return false;
            }
            var posdeskinfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.TableNo);
            var tranFlowHDs = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(posdeskinfo.TranFlowno);
            string devNo = _posinfo.HkSvrFlag == "Y" ? "Secondary" : null;//备机环境区分
            // Every row under the desk's flow number is printed to the kitchen again with the rush
            // title and isRtn false. The method returns true whatever the print does.
            _printCommon.KitPrintCore(tranFlowHDs, devNo, posdeskinfo.TranFlowno, user, isWM: false, isRtn: false, title: "催菜");
            return true;
        }

        /// <summary>
        /// 设置并台
        /// </summary>
        public bool SetLinkDesk(PosTask posTask)
        {
            var postask = JsonConvert.DeserializeObject<PosTaskDataBingTai>(posTask.TaskData);
            // Links the two tables. The desk service gives the result.
            return _posDeskFenviZa.SetLinkDesk(postask.TableNo1, postask.TableNo2);
        }

        /// <summary>
        /// 叫起
        /// </summary>
        public bool SetWait(PosTask posTask)
        {
            var postask = JsonConvert.DeserializeObject<PosTaskDataQiCai>(posTask.TaskData);
            // The wait state is set on all rows of the desk's current flow number, not on chosen
            // lines.
            var posdeskinfo = _posDeskFenviZa.GetPosDeskInfoByNo(postask.TableNo);
            return _posTranFlowHDService.SetWaitByFlowNo(posdeskinfo.TranFlowno);
        }

        #region private fuction

        /// <summary>
        /// 取消订单
        /// </summary>
        /// <returns></returns>
        private List<TranLog> ConvertTranLogs(List<PosTranFlowHD> posTranFlowHDs,
            User loginUser, PosDeskInfo posDeskInfo, string tranReason)
        {
            // Only PosNo is taken from this pos info. Account and warehouse in each log entry come
            // from the desk.
            var posInfo = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo();
            // One cancel log entry per row, with TranType "C". DcTime is the row's own operation
            // time, which is empty when that is null. OperDate is now. Both use a 24-hour format.
            return posTranFlowHDs.Select(p => new TranLog
            {
                Amt = p.SaleAmt,
                DcTime = p.OperDate?.ToString("yyyy-MM-dd HH:mm:ss"),
                OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                DeskNo = posDeskInfo.DeskNo,
                Qty = p.SaleQty,
                FoodName = p.PluName,
                Foodno = p.PluNo,
                PosNo = posInfo.PosNo,
                TranReason = tranReason,
                UnitName = p.UnitName,
                TAccount = posDeskInfo.Account,
                TranflowNo = posDeskInfo.TranFlowno,
                TranType = "C",
                TranRemark = $"取消菜品:{p.PluName}",
                WarehouseID = posDeskInfo.WarehouseId,
                OperID = loginUser.UserName,
                TimeBand = "",
                AuthID = "",
                ShiftFlowNo = "",
            }).ToList();
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input with MD5. Each byte is written as two hex digits, so
        /// the result is 32 characters, returned in lower case. Any exception is written to
        /// standard error and gives null.
        /// </summary>
        private string GetMD5(string encypStr)
        {
            try
            {
                byte[] outputBye = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(encypStr));
                StringBuilder retStr = new StringBuilder();
                foreach (byte b in outputBye)
                {
                    retStr.Append(b.ToString("X2"));
                }
                return retStr.ToString().ToLower();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
                return null;
            }
        }
        /// <summary>
        /// Maps an external payment code to a configured Payment. When the code is known but
        /// nothing matches, the result is null. An unknown code returns a new empty Payment
        /// instead.
        /// </summary>
        public Payment GetPayment(string payNo)
        {
            var payments = ServiceBase.StaticGetService<IPaymentService>().GetPayments();
            var payment = new Payment();
            switch (payNo)
            {
                case "ALI":
                    // The first payment whose NetPay is either Alipay value is taken, in the order
                    // GetPayments returns them.
                    payment = payments.Where(p => p.NetPay == "Alipay" || p.NetPay == "AliBarcode").FirstOrDefault();
                    break;
                case "WX":
                    payment = payments.Where(p => p.NetPay == "WxPay" || p.NetPay == "WxBarcode").FirstOrDefault();
                    break;
                case "MC":
                    // MC and SCD both map to the payment with PayNo "D".
                    payment = payments.Where(p => p.PayNo == "D").FirstOrDefault();
                    break;
                case "SCA":
                    payment = payments.Where(p => p.PayNo == "A").FirstOrDefault();
                    break;
                case "DLB":
                    string[] paies = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    // DLB, LCSB, SXF and LS all take the first payment whose NetPay is any of the
                    // four wallet values, so the order of the list decides which one is used.
                    payment = payments.Where(p => paies.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "LCSB":
                    string[] paies1 = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => paies1.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "SXF":
                    string[] paies2 = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => paies2.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "LS":
                    string[] paies3 = { "Alipay", "WxPay", "AliBarcode", "WxBarcode" };
                    payment = payments.Where(p => paies3.Contains(p.NetPay)).FirstOrDefault();
                    break;
                case "SCD":
                    payment = payments.Where(p => p.PayNo == "D").FirstOrDefault();
                    break;
                case "CP":
                    payment = payments.Where(p => p.NetPay == "yccp").FirstOrDefault();
                    break;
                case "ELE":
                    payment = payments.Where(p => p.NetPay == "EleWm").FirstOrDefault();
                    break;
                case "MT":
                    payment = payments.Where(p => p.NetPay == "MtWm").FirstOrDefault();
                    break;
                default:
                    break;
            }
            return payment;
        }
        /// <summary>
        /// Works out the bill totals for one flow number from its order rows and payment rows.
        /// </summary>
        private object GetOrderTotal(List<PosTranFlowHD> posTranFlowHDs, string flowNo)
        {
            var posTranPayHDs = _posTranPayHDService.GetPosTranPayHDByFlowNo(flowNo);

            // The discount is taken from the first payment row that has a DiscStr, and
            // decimal.Parse throws if that text is not a number.
            var head = posTranPayHDs.Where(p => !string.IsNullOrEmpty(p.DiscStr)).FirstOrDefault();
            // Already paid is the sum of PayAmt over payment rows with SellWay "A".
            decimal payAmt = posTranPayHDs.Where(p => p.SellWay == "A").Sum(p => p.PayAmt);
            decimal? disc = string.IsNullOrEmpty(head?.DiscStr) ? null : (decimal?)decimal.Parse(head.DiscStr);
            decimal saleAmt = posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.SaleAmt);
            // DiscStr is a percentage of the total. For example, a sale total of 200 with DiscStr
            // "90" gives 200 × 0.9 = 180. With no discount the total stays 200.
            decimal discSaleAmt = disc == null ? saleAmt : saleAmt * (disc.GetValueOrDefault() / 100);
            // If any payment row has a VipNo, the base becomes the sum of each row's MemberPrice,
            // with null counted as 0, and the same percentage is applied to it.
            if (posTranPayHDs.Any(p => !string.IsNullOrEmpty(p.VipNo)))
            {
                decimal mbDiscSaleAmt = posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.MemberPrice.GetValueOrDefault());
                discSaleAmt = disc == null ? mbDiscSaleAmt : mbDiscSaleAmt * (disc.GetValueOrDefault() / 100);
            }

            // The discount amount is measured against the plain sale total even when the member
            // base is used. In the example above it is 200 − 180 = 20.
            decimal sumDiscount = saleAmt - discSaleAmt;

            decimal salePrice = posTranFlowHDs.Sum(p => p.SalePrice);
            // SaleAmt holds the amount after discount and DiscSaleAmt holds the discount amount.
            // PayAmt is what is still owed: with 180 due and 50 paid it is 130.
            return new
            {
                DiscSaleAmt = sumDiscount,
                SaleAmt = discSaleAmt,
                SaleQty = posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.SaleQty),
                SalePrice = salePrice,
                PayAmt = discSaleAmt - payAmt,
                PayedAmt = payAmt
            };
        }

        #endregion
    }
}
