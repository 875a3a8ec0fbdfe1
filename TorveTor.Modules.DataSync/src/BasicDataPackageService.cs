/*
 * Moves data between a point-of-sale terminal's local store and a head-office server.
 * ServiceStatic makes the network calls, and one IAuthorizedService supplies the token and the
 * terminal number. Most download methods work out a start id, which is an explicit tid or else the
 * id reported by that table's local service. They send it as lastId with pageSize=1000, map the
 * server models into CookbookOrder models, and then either write them through the local service or
 * pass them to a caller's action. The record uploads (the UpLoad… and UpMb… methods and
 * UpTsPosInfo), AddMbCard, MbUp, MbTranFlow and EditScInfoByPName refresh the token and retry once
 * after any failed result; the downloads, coupon, task and member lookups retry once only on error
 * code 401. Paging position lives only in the local services, so a repeated download with no tid
 * continues from whatever those services then report.
 */
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.IModuleServices.DataSync.Extensions;
using TorveTor.IModuleServices.DataSync.Models;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorveTor.Modules.DataSync.Domain
{
    using CookbookOrder = TorveTor.IModuleServices.CookbookOrder;
    using Models = TorveTor.IModuleServices.DataSync.Models;

    /// <summary>
    /// Pulls each head-office table into the local store page by page and pushes local sales,
    /// shifts, member and coupon changes back. Every call reads the login token from the
    /// authorization service, so one service instance shares a single token across all tables.
    /// </summary>
    public class BasicDataPackageService : IBasicDataPackageService
    {
        /// <summary>
        /// Serves both ends of the staff download: GetUserPackageId supplies the start id, and
        /// AddUser takes the mapped rows when no action is given.
        /// </summary>
        private readonly IUserService _userService;
        /// <summary>
        /// The one piece of state that every method touches. Token is read before each server call,
        /// and RefreshToken replaces it. PosNo is appended to the two terminal-filtered queries.
        /// Because the instance is shared, a refresh made in one method is what the next method on
        /// this object sends.
        /// </summary>
        private readonly IAuthorizedService _authorizedService;
        private readonly IPosRoomFenviZa _posRoomFenviZa;
        private readonly IPosDeskFenviZa _posDeskFenviZa;
        private readonly IPosDeskCatService _posDeskCatService;
        private readonly IWareHouseService _wareHouseService;
        /// <summary>
        /// Sales-header store. GetPosTranFlowHDPackage is its only user and gives callers no tid or
        /// action, so this store alone decides where that download resumes.
        /// </summary>
        private readonly IPosTranFlowHDService _posTranFlowHDService;
        /// <summary>
        /// Payment-header store. It is used the same way as the sales-header store: it supplies the
        /// resume id and always receives the rows.
        /// </summary>
        private readonly IPosTranPayHDService _posTranPayHDService;
        private readonly IFoodFenviZa _foodFenviZa;
        private readonly IFoodItemSizeService _foodItemSizeService;
        private readonly IFoodTasteService _foodTasteService;
        private readonly IFoodBCatService _foodBCatService;
        private readonly IFoodSCatService _foodSCatService;
        private readonly ITasteReasonService _tasteReasonService;
        private readonly ITasteReasonCatService _tasteReasonCatService;
        private readonly IPaymentService _paymentService;
        private readonly IScFenviZa _scFenviZa;
        /// <summary>
        /// Sales-line store. GetPosTranflowPackage reads its id and always writes to it.
        /// </summary>
        private readonly IPosTranflowService _posTranflowService;
        /// <summary>
        /// Payment-line store. GetPosTranPayPackage reads its id and always writes to it.
        /// </summary>
        private readonly IPosTranpayService _posTranpayService;
        private readonly IPosFoodPicDefService _posFoodPicDefService;
        private readonly ICodeFenviZa _codeFenviZa;
        private readonly IUnitService _unitService;
        private readonly IKitPrtFenviZa _kitPrtFenviZa;
        private readonly IPosBillService _posBillService;
        private readonly IMbFenviZa _mbFenviZa;
        /// <summary>
        /// Member change-log store. GetPosMbInfoLogPackage has no override, so its paging depends
        /// only on this service.
        /// </summary>
        private readonly IMbInfoLogService _mbInfoLogService;
        private readonly IMbTypeService _mbTypeService;
        private readonly IMbCardService _mbCardService;
        /// <summary>
        /// Stored-value flow store. It is used by GetPosMbCardFlowPackage with no tid or action.
        /// </summary>
        private readonly IMbCardFlowService _mbCardFlowService;
        /// <summary>
        /// Terminal control-parameter store. Its download adds this terminal's PosNo to the query.
        /// </summary>
        private readonly ITsPosFenviZa _tsPosFenviZa;
        private readonly ITSSysFenviZa _tsSysFenviZa;
        /// <summary>
        /// Promotion-price store. Like the control parameters, its download is filtered by PosNo.
        /// </summary>
        private readonly ISpPriceService _spPriceService;
        private readonly ISoluDetailService _soluDetailService;
        private readonly ITsGroupsService _tsGroupsService;
        private readonly IFoodSuitService _foodSuitService;
        private readonly IFoodSuitExtService _foodSuitExtService;

        /// <summary>
        /// All collaborators come in through the constructor. None are checked for null here, so a
        /// missing registration only shows up when the first method that uses it runs.
        /// </summary>
        public BasicDataPackageService(IUserService userService,
            IAuthorizedService authorizedService,
            IPosRoomFenviZa posRoomFenviZa,
            IPosDeskFenviZa posDeskFenviZa,
            IPosDeskCatService posDeskCatService,
            IWareHouseService wareHouseService,
            IPosTranFlowHDService posTranFlowHDService,
            IPosTranPayHDService posTranPayHDService,
            IFoodFenviZa foodFenviZa,
            IFoodItemSizeService foodItemSizeService,
            IFoodTasteService foodTasteService,
            IFoodBCatService foodBCatService,
            IFoodSCatService foodSCatService,
            ITasteReasonService tasteReasonService,
            ITasteReasonCatService tasteReasonCatService,
            IPaymentService paymentService,
            IScFenviZa scFenviZa,
            IPosTranflowService posTranflowService,
            IPosTranpayService posTranpayService,
            IPosFoodPicDefService posFoodPicDefService,
            ICodeFenviZa codeFenviZa,
            IUnitService unitService,
            IKitPrtFenviZa kitPrtFenviZa,
            IPosBillService posBillService,
            IMbFenviZa mbFenviZa,
            IMbInfoLogService mbInfoLogService,
            IMbTypeService mbTypeService,
            IMbCardService mbCardService,
            IMbCardFlowService mbCardFlowService,
            ITsPosFenviZa tsPosFenviZa,
            ITSSysFenviZa tsSysFenviZa,
            ISpPriceService spPriceService,
            ISoluDetailService soluDetailService,
            ITsGroupsService tsGroupsService,
            IFoodSuitService foodSuitService,
            IFoodSuitExtService foodSuitExtService)
        {
            // The constructor only copies references. The fields are readonly, so the collaborator
            // set is fixed for the life of the instance.
            this._userService = userService;
            this._authorizedService = authorizedService;
            this._posRoomFenviZa = posRoomFenviZa;
            this._posDeskFenviZa = posDeskFenviZa;
            this._posDeskCatService = posDeskCatService;
            this._wareHouseService = wareHouseService;
            this._posTranFlowHDService = posTranFlowHDService;
            this._posTranPayHDService = posTranPayHDService;
            this._foodFenviZa = foodFenviZa;
            this._foodItemSizeService = foodItemSizeService;
            this._foodTasteService = foodTasteService;
            this._foodBCatService = foodBCatService;
            this._foodSCatService = foodSCatService;
            this._tasteReasonCatService = tasteReasonCatService;
            this._tasteReasonService = tasteReasonService;
            this._paymentService = paymentService;
            this._scFenviZa = scFenviZa;
            this._posTranflowService = posTranflowService;
            this._posTranpayService = posTranpayService;
            this._posFoodPicDefService = posFoodPicDefService;
            this._codeFenviZa = codeFenviZa;
            this._unitService = unitService;
            this._kitPrtFenviZa = kitPrtFenviZa;
            this._posBillService = posBillService;
            this._mbFenviZa = mbFenviZa;
            this._mbInfoLogService = mbInfoLogService;
            this._mbTypeService = mbTypeService;
            this._mbCardService = mbCardService;
            this._mbCardFlowService = mbCardFlowService;
            this._tsPosFenviZa = tsPosFenviZa;
            this._tsSysFenviZa = tsSysFenviZa;
            this._spPriceService = spPriceService;
            this._soluDetailService = soluDetailService;
            this._tsGroupsService = tsGroupsService;
            this._foodSuitService = foodSuitService;
            this._foodSuitExtService = foodSuitExtService;
        }

        /// <summary>
        /// 获取仓库信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Models.WareHouse> GetWareHousePackage(decimal? tid = null, Action<CookbookOrder.Models.WareHouse> action = null)
        {
            // ?? only falls back when tid is null. Passing tid 0 therefore uses 0 even if the
            // store would report something else, while tid null uses GetWareHousePackageId.
            var lastId = tid ?? _wareHouseService.GetWareHousePackageId();
            // Any positive start id, passed in or stored, ends the call here. For example, a
            // stored id of 12 returns at once with no token check, no network call and no write.
            // Only an id of 0 or less goes on to contact the server.
            if (lastId > 0)
            {
                // The early result sets only IsSucceed, so its Entity keeps its default. A caller
                // seeing success here cannot tell it apart from a real fetch by IsSucceed alone.
                return new ServiceResult<Models.WareHouse> { IsSucceed = true };

            }
            // A token that has never been fetched is null, so it is fetched before the first
            // request rather than letting that request fail with 401.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // The server pages by lastId: it returns rows after that id, up to pageSize (1000)
            // rows per call. One call fetches one page only; callers that need the whole table
            // must call again with the new last id.
            var result = ServiceStatic.GetWareHousePackage($"tableName=tbl_warehouse&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 triggers a token refresh and a single retry. Any other error code is
            // returned to the caller unchanged, and a second 401 is returned as is.
            if (result != null && result.ErrorCode == 401)
            {
                // The refresh replaces Token, and the retry on the next line reads the new value
                // through the same property.
                _authorizedService.RefreshToken();
                // The retry sends the same query with the refreshed token. lastId is not re-read,
                // so both attempts ask for the same page.
                result = ServiceStatic.GetWareHousePackage($"tableName=tbl_warehouse&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // A null result or a failed result skips the local write, so the stored package id
            // stays where it was and the same page is asked for next time.
            if (result != null && result.IsSucceed)
            {
                // Unlike the other downloads, Entity here is a single warehouse object rather than
                // a Package with Data, so each call yields at most one row.
                var d = result.Entity;
                // The server-prefixed names collapse into local ones: TAccount becomes Account,
                // TCreateTime becomes CreateTime and TId_local becomes Id_local. Lower-camel
                // fields such as bindPcName and wareArea map to their Pascal-case twins, and TId
                // is copied unchanged.
                var data = new CookbookOrder.Models.WareHouse()
                {
                    Account = d.TAccount,
                    BindPcName = d.bindPcName,
                    CreateTime = d.TCreateTime,
                    EndDate = d.EndDate,
                    Id_local = d.TId_local,
                    MenuNo = d.menuNo,
                    ModifyDate = d.ModifyDate,
                    OrdPayFlag = d.OrdPayFlag,
                    PWareID = d.pWareID,
                    RegState = d.RegState,
                    Remark = d.Remark,
                    StartDate = d.StartDate,
                    TId = d.TId,
                    UpFlag = d.upFlag,
                    WareArea = d.wareArea,
                    WareBonus = d.wareBonus,
                    WareCat = d.WareCat,
                    WareCity = d.WareCity,
                    WareCtrlCmd = d.wareCtrlCmd,
                    WareHouseAddr = d.WareHouseAddr,
                    WarehouseAppVersion = d.WarehouseAppVersion,
                    WarehouseBank = d.WarehouseBank,
                    WarehouseBankNo = d.WarehouseBankNo,
                    WareHouseEmail = d.WareHouseEmail,
                    WareHouseFax = d.WareHouseFax,
                    WareHouseID = d.WareHouseID,
                    WareHouseMan = d.WareHouseMan,
                    WareHouseName = d.WareHouseName,
                    WarehouseTaxNo = d.WarehouseTaxNo,
                    WareHouseTel = d.WareHouseTel,
                    WarehouseType = d.WarehouseType,
                    WareHouseZip = d.WareHouseZip,
                    WareProp = d.wareProp,
                    WareProv = d.wareProv,
                    WareShipAddr = d.WareShipAddr,
                    WareState = d.wareState,
                    XfPrice = d.XfPrice
                };
                // With no action the rows go straight into the local store. A caller-supplied
                // action takes over instead, and this service then writes nothing itself.
                if (action == null)
                {
                    // AddWareHouse takes one object, not a list, which matches the single Entity.
                    _wareHouseService.AddWareHouse(data);
                }
                else
                {
                    // The action receives the mapped local object, not the server model that the
                    // method returns.
                    action(data);
                }
            }
            // What comes back is the server-shaped result, whatever happened locally, so callers
            // see IsSucceed and ErrorCode from the last attempt.
            return result;
        }

        /// <summary>
        /// 获取菜品关联图片信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosFoodPicDef>>> GetPosFoodPicDefPackage(decimal? tid = null, Action<List<CookbookOrder.Models.PosFoodPicDef>> action = null)
        {
            // An explicit tid overrides the last id remembered in the local store. This lets a
            // caller restart from any point, for example 0 for the first page.
            var lastId = tid ?? _posFoodPicDefService.GetPosFoodPicDefPackageId();

            // The start id is read before the token check, so reading the stored id never depends
            // on being logged in.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // With no tid and a stored id of 0, the query sent is
            // tableName=tbl_foodPicDef&pageSize=1000&lastId=0. A decimal keeps its scale when
            // formatted, so an id held as 25 prints as 25, but one held as 25.0 prints as 25.0.
            var result = ServiceStatic.GetPosFoodPicDefPackage($"tableName=tbl_foodPicDef&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // The 401 test needs a non-null result. A null first answer is not retried, and the
            // success check below then skips it as well.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosFoodPicDefPackage($"tableName=tbl_foodPicDef&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Both conditions must hold before anything is mapped, so a null result falls straight
            // through to the return without touching the store.
            if (result != null && result.IsSucceed)
            {
                // The mapping assumes a successful result always carries Entity and Data. A
                // success with either one null throws here rather than returning the result.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosFoodPicDef()
                {
                    Account = p.TAccount,
                    FoodBigPic = p.foodBigPic,
                    Foodno = p.foodno,
                    FoodSmPic = p.foodSmPic,
                    FoodText = p.foodText,
                    JdPic = p.jdPic,
                    PicCrc = p.PicCrc,
                    PicPath = p.PicPath,
                    ResType = p.resType,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    YSWarehouseNo = p.YSWarehouseNo
                }).ToList();
                // The rows are mapped into the local model before the action runs, so the action
                // receives the same shape the store would have received.
                if (action == null)
                {
                    // This class keeps no paging position of its own. The next call starts from
                    // GetPosFoodPicDefPackageId (or tid), so if the store does not reflect this
                    // write, the same page is asked for again.
                    _posFoodPicDefService.AddPosFoodPicDef(data);
                }
                else
                {
                    // An action takes over the write completely. Any later paging that relies on
                    // the store must then be driven by passing tid.
                    action(data);
                }
            }
            // The caller gets the server-shaped package, which still carries the unmapped Data.
            return result;
        }

        /// <summary>
        /// 获取台位类型信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosDeskCat>>> GetPosDeskCatPackage(decimal? tid = null, Action<List<CookbookOrder.Models.PosDeskCat>> action = null)
        {
            // The page id comes from the local desk-category store unless a tid is passed in.
            var lastId = tid ?? _posDeskCatService.GetPosDeskCatPackageId();

            // The token is fetched lazily once, then reused by every later call until a 401 forces
            // a refresh.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Query for the desk-category table. With no tid and a stored id of 40, it reads
            // tableName=pos_deskcat&pageSize=1000&lastId=40.
            var result = ServiceStatic.GetPosDeskCatPackage($"tableName=pos_deskcat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A second 401 after the refresh is not retried again, so at most two requests go out
            // per call.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosDeskCatPackage($"tableName=pos_deskcat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // A result with IsSucceed false but a non-401 code, such as 500, skips mapping and is
            // returned as is.
            if (result != null && result.IsSucceed)
            {
                // TId_local is stored as Id_local here, while TId keeps its name. Server fields in
                // lower camel case (maxPerson, minPerson) become Pascal case.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosDeskCat()
                {
                    Account = p.TAccount,
                    CreateDate = p.CreateDate,
                    DeskCatNo = p.DeskCatNo,
                    Id_local = p.TId_local,
                    TId = p.TId,
                    LowAmt = p.LowAmt,
                    LowSolution = p.LowSolution,
                    LowType = p.LowType,
                    MaxPerson = p.maxPerson,
                    MinPerson = p.minPerson,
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
                    TimeUnit = p.TimeUnit,
                    WarehouseId = p.WarehouseId,
                    DeskCatName = p.DeskCatName
                }).ToList();
                // No action means the mapped page is written to the desk-category store.
                if (action == null)
                {
                    // AddPosDeskCat receives the whole page as one list.
                    _posDeskCatService.AddPosDeskCat(data);
                }
                else
                {
                    // With an action, the store is left untouched and the list belongs to the
                    // caller.
                    action(data);
                }
            }

            // The returned result is the last attempt, which is the retry if a 401 occurred.
            return result;
        }

        /// <summary>
        /// 获取会员资料
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosMbInfo>>> GetPosMbInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.PosMbInfo>> action = null)
        {
            // Member rows carry the stored password and the card and contact fields as the server
            // sends them. This mapping passes them through without change.
            var lastId = tid ?? _mbFenviZa.GetMbInfoPackageId();

            // The token is fetched only when none is held yet. An existing token is trusted until
            // the server answers 401.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Member rows are requested through ServiceStatic.GetMbInfo with the pos_mbInfo table
            // name and the usual page size.
            var result = ServiceStatic.GetMbInfo($"tableName=pos_mbInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetMbInfo($"tableName=pos_mbInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Only a succeeded, non-null result reaches the mapping, so failed pages leave local
            // member data as it was.
            if (result != null && result.IsSucceed)
            {
                // Fields named in lower camel case on the server (cardState, idCardno, mbNo,
                // wxOpenId and others) map to Pascal-case local properties. TAccount becomes
                // Account, while TId_local keeps its name here.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosMbInfo()
                {
                    Account = p.TAccount,
                    CanHoldAmt = p.CanHoldAmt,
                    CardState = p.cardState,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DeliveryCardFlag = p.DeliveryCardFlag,
                    DeliveryDate = p.DeliveryDate,
                    HaveHoldAmt = p.HaveHoldAmt,
                    IdCardno = p.idCardno,
                    MbAdd = p.mbAdd,
                    MbBirthday = p.mbBirthday,
                    MbCardNo = p.mbCardNo,
                    MbDateLimit = p.mbDateLimit,
                    MbExt = p.MbExt,
                    MbMail = p.mbMail,
                    MbMobile = p.mbMobile,
                    MbName = p.mbName,
                    MbNo = p.mbNo,
                    MbNumLimit = p.mbNumLimit,
                    MbPassword = p.mbPassword,
                    MbPromotText = p.mbPromotText,
                    MbRankId = p.mbRankId,
                    MbSex = p.mbSex,
                    MbSpellName = p.mbSpellName,
                    MbTel = p.mbTel,
                    Mbtype = p.mbtype,
                    MbZip = p.mbZip,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RespectName = p.RespectName,
                    TId_local = p.TId_local,
                    TId = p.TId,
                    WarehouseID = p.WarehouseID,
                    WxCardSetId = p.wxCardSetId,
                    WxCardSetMode = p.wxCardSetMode,
                    WxOpenId = p.wxOpenId
                }).ToList();
                // No action means the rows go into the member store through AddMbInfo.
                if (action == null)
                {
                    // AddMbInfo takes the full page at once, so one call writes up to as many rows
                    // as the server returned.
                    _mbFenviZa.AddMbInfo(data);
                }
                else
                {
                    // A caller's action receives the mapped member list and the store is not
                    // written.
                    action(data);
                }

            }

            // The result carries the server-shaped member package from the last attempt.
            return result;
        }

        /// <summary>
        ///获取台位信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosDeskInfo>>> GetPosDeskInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.PosDeskInfo>> action = null)
        {
            // The page id comes from the local desk store unless a tid is passed in.
            var lastId = tid ?? _posDeskFenviZa.GetPosDeskInfoPackageId();

            // The token is checked here as in the other downloads, and only a null token triggers
            // a fetch.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Desk rows use table pos_deskInfo. The start id comes from GetPosDeskInfoPackageId
            // unless tid overrides it.
            var result = ServiceStatic.GetPosDeskInfoPackage($"tableName=pos_deskInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only ErrorCode 401 leads to a refresh and a second request with the same lastId.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosDeskInfoPackage($"tableName=pos_deskInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // A null or failed result bypasses both the mapping and SetPosDeskInfo.
            if (result != null && result.IsSucceed)
            {
                // Unlike the desk-category mapping, Id_local is copied from the server's Id_local
                // field rather than TId_local. Live-service fields such as OpenDeskTime, TotalAmt
                // and TranFlowno are copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosDeskInfo
                {
                    TId = p.TId,
                    Account = p.TAccount,
                    Id_local = p.Id_local,
                    BookNo = p.BookNo,
                    CheckPay = p.CheckPay,
                    CreateDate = p.CreateDate,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskCatNo = p.DeskCatNo,
                    DeskName = p.DeskName,
                    DeskNo = p.DeskNo,
                    DeskPro = p.DeskPro,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DisableFlag = p.DisableFlag,
                    FoodCount = p.FoodCount,
                    LinkFlowNo = p.LinkFlowNo,
                    LinkSvsAmt = p.LinkSvsAmt,
                    ModifyDate = p.ModifyDate,
                    OKFoodCount = p.OKFoodCount,
                    OpenDeskTime = p.OpenDeskTime,
                    OrderNo = p.OrderNo,
                    PayFlowno = p.PayFlowno,
                    PrePayAmt = p.PrePayAmt,
                    PrePrintTime = p.PrePrintTime,
                    PrintTime = p.PrintTime,
                    QueueNo = p.QueueNo,
                    SalesMan = p.SalesMan,
                    TotalAmt = p.TotalAmt,
                    TranFlowno = p.TranFlowno,
                    WxptDeskQrCode = p.WxptDeskQrCode,
                    RoomNo = p.RoomNo,
                    Remark = p.Remark,
                    WarehouseId = p.WarehouseId
                }).ToList();
                if (action == null)
                {
                    // Desk rows go through SetPosDeskInfo rather than an Add method, unlike the
                    // other tables.
                    _posDeskFenviZa.SetPosDeskInfo(data);
                }
                else
                {
                    // The action receives the mapped desks, and SetPosDeskInfo is not called.
                    action(data);
                }
            }

            // The last attempt's result is returned whether or not a local write happened.
            return result;
        }

        /// <summary>
        /// 获取餐厅信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosRoomInfo>>> GetPosRoomInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.PosRoomInfo>> action = null)
        {
            // The page id comes from the local room store unless a tid is passed in.
            var lastId = tid ?? _posRoomFenviZa.GetPosRoomInfoPackageId();

            // The token is fetched lazily before the room request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Room rows use table pos_roomInfo with the standard page size of 1000.
            var result = ServiceStatic.GetPosRoomInfoPackage($"tableName=pos_roomInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and repeats the request once with the same lastId.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosRoomInfoPackage($"tableName=pos_roomInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Only a succeeded, non-null result is mapped.
            if (result != null && result.IsSucceed)
            {
                // Ten fields are carried over. TAccount becomes Account and TId_local becomes
                // Id_local, and PrinterName is copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosRoomInfo
                {
                    Account = p.TAccount,
                    TId = p.TId,
                    Id_local = p.TId_local,
                    PrinterName = p.PrinterName,
                    Remark = p.Remark,
                    RoomName = p.RoomName,
                    RoomNo = p.RoomNo,
                    WarehouseId = p.WarehouseId,
                    CreateDate = p.CreateDate,
                    ModifyDate = p.ModifyDate
                }).ToList();
                if (action == null)
                {
                    // AddPosRoomInfo receives the whole mapped page.
                    _posRoomFenviZa.AddPosRoomInfo(data);
                }
                else
                {
                    // With an action, room rows go to the caller only.
                    action(data);
                }
            }

            // The server-shaped result is returned to the caller.
            return result;
        }


        /// <summary>
        /// 获取员工资料
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.User>>> GetUserPackage(decimal? tid = null, Action<List<CookbookOrder.Models.User>> action = null)
        {
            // The page id comes from the local user store unless a tid is passed in.
            var lastId = tid ?? _userService.GetUserPackageId();

            // The token is fetched only when none has been obtained yet.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Staff rows come from table tbl_users, starting after lastId.
            var result = ServiceStatic.GetUserPackage($"tableName=tbl_users&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 triggers one refresh and one retry. Other failures are returned without a
            // retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetUserPackage($"tableName=tbl_users&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Failed or null results leave the local user list unchanged.
            if (result != null && result.IsSucceed)
            {
                // The server's UserID becomes the local UserName, and the server's UserName
                // becomes the local display Name. Keep this swap in mind when matching login
                // names.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.User()
                {
                    Account = p.TAccount,
                    CreateTime = p.TCreateTime,
                    TId = p.TId,
                    ModifyDate = p.ModifyDate,
                    Password = p.UserPass,
                    PosGroupID = p.PosGroupID,
                    UserName = p.UserID,
                    Name = p.UserName,
                    WareHouseID = p.WareHouseID
                }).ToList();
                if (action == null)
                {
                    // AddUser stores the mapped users, including Password copied from the server's
                    // UserPass.
                    _userService.AddUser(data);
                }
                else
                {
                    // An action receives the same mapped users, with the UserID/UserName swap
                    // already applied.
                    action(data);
                }
            }
            // The returned package keeps the server's own field names, not the swapped local ones.
            return result;
        }

        /// <summary>
        /// 获取消费账单信息(头)
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosTranFlowHD>>> GetPosTranFlowHDPackage()
        {
            // Sales headers take no tid and no action: paging always resumes from the local
            // store's id, and rows are always written to the store.
            var lastId = _posTranFlowHDService.GetPosTranFlowHDPackageId();

            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Sales headers use table pos_tranflowhd. Because there is no tid parameter, the only
            // way to restart from an earlier point is to change what GetPosTranFlowHDPackageId
            // reports.
            var result = ServiceStatic.GetPosTranFlowHDPackage($"tableName=pos_tranflowhd&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 is retried, and the same lastId is used again.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                // The retry sends the identical query with the refreshed token.
                result = ServiceStatic.GetPosTranFlowHDPackage($"tableName=pos_tranflowhd&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Any other outcome, including a null result, skips the write below.
            if (result != null && result.IsSucceed)
            {
                // Most lower-camel server fields map to Pascal case (bcatno to BcatNo, flowno to
                // FlowNo, pluno to PluNo). A few keep odd casing locally, such as Givedqty,
                // Itemsize, Plusubname and Posno.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosTranFlowHD()
                {
                    Account = p.TAccount,
                    AuthID = p.AuthID,
                    BcatNo = p.bcatno,
                    CanPrintBill = p.CanPrintBill,
                    CanSellDay = p.CanSellDay,
                    ChangePriceFlag = p.ChangePriceFlag,
                    ChangePxFlag = p.changePxFlag,
                    CustFlagGroup = p.CustFlagGroup,
                    CustPluFlag = p.CustPluFlag,
                    DCMan = p.DCMan,
                    DetailDefaultQty = p.DetailDefaultQty,
                    DiscAmt = p.DiscAmt,
                    DiscFlag = p.DiscFlag,
                    DiscState = p.DiscState,
                    DiscStr = p.DiscStr,
                    DiscStrExt = p.DiscStrExt,
                    FlagGroup = p.FlagGroup,
                    FlowNo = p.flowno,
                    FmText = p.FmText,
                    FoodType = p.FoodType,
                    FoodWareID = p.foodWareID,
                    FromDev = p.FromDev,
                    FromWxOpenId = p.FromWxOpenId,
                    GetSpType = p.getSpType,
                    Givedqty = p.givedqty,
                    InUse = p.InUse,
                    IsDirectDisc = p.isDirectDisc,
                    IsNewItem = p.IsNewItem,
                    ItemSeq = p.itemseq,
                    Itemsize = p.itemsize,
                    MainGivePluNo = p.mainGivePluNo,
                    MemberPrice = p.MemberPrice,
                    OperDate = p.operDate,
                    OperId = p.operId,
                    OrgPrice = p.orgPrice,
                    OrgSiteNo = p.orgSiteNo,
                    OrgSuitDetail = p.orgSuitDetail,
                    OrgUnitPrice = p.orgUnitPrice,
                    PluName = p.pluName,
                    PluNo = p.pluno,
                    Plusubname = p.plusubname,
                    Posno = p.posno,
                    PrintFlag = p.PrintFlag,
                    PrintKCFlag = p.PrintKCFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    PrintName = p.PrintName,
                    PrintNameBK = p.PrintNameBK,
                    PrintNameKC = p.PrintNameKC,
                    QuickFlag = p.QuickFlag,
                    ReturnQty = p.ReturnQty,
                    SaleAmt = p.saleAmt,
                    SaleMan = p.saleMan,
                    SalePrice = p.salePrice,
                    SaleQty = p.saleQty,
                    ScatNo = p.scatno,
                    ScoreRate = p.ScoreRate,
                    SellWay = p.sellWay,
                    SiteNo = p.siteno,
                    SpGroupID = p.SpGroupID,
                    SpGroupProp = p.SpGroupProp,
                    SpMemberPrice = p.spMemberPrice,
                    SpPriceAmt = p.SpPriceAmt,
                    StampStr = p.StampStr,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitIndex = p.suitIndex,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TasteList = p.TasteList,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TXMan = p.TXMan,
                    TxMan1 = p.TxMan1,
                    TxMan2 = p.TxMan2,
                    TxManDZ = p.TxManDZ,
                    UnitName = p.UnitName,
                    UnitPrice = p.unitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID
                }).ToList();
                // With no action hook, every successful page is written here, even when Data is
                // empty.
                _posTranFlowHDService.AddPosTranFlowHD(data);
            }

            // The server result is returned after the local write, so a throwing AddPosTranFlowHD
            // stops the method before it returns.
            return result;
        }

        /// <summary>
        /// 获取消费账单付款明细(头)
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosTranPayHD>>> GetPosTranPayHDPackage()
        {
            // Payment headers page from the locally stored id only, in the same way as the sales
            // headers.
            var lastId = _posTranPayHDService.GetPosTranPayHDPackageId();

            // The token is fetched lazily before the payment-header request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Payment headers use table pos_tranpayhd and resume from the locally stored id.
            var result = ServiceStatic.GetPosTranPayHDPackage($"tableName=pos_tranpayhd&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosTranPayHDPackage($"tableName=pos_tranpayhd&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Only succeeded, non-null pages are mapped and stored.
            if (result != null && result.IsSucceed)
            {
                // coinNo, coinRate, payAmt, payWay, vipNo and voucherNo map to Pascal case.
                // DiscStrCn and RemarkCn are copied alongside their non-Cn twins.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosTranPayHD()
                {
                    Account = p.TAccount,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    CanModify = p.CanModify,
                    CardNo = p.cardNo,
                    CoinName = p.coinName,
                    CoinNo = p.coinNo,
                    CoinRate = p.coinRate,
                    DiscSolution = p.DiscSolution,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.flowno,
                    FromDev = p.FromDev,
                    HaveServiceAmt = p.HaveServiceAmt,
                    IsDirectDisc = p.IsDirectDisc,
                    ItemSeq = p.itemseq,
                    OperDate = p.operDate,
                    OperId = p.operId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PayAmt = p.payAmt,
                    PayWay = p.payWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark = p.Remark,
                    RemarkCn = p.RemarkCn,
                    SellWay = p.sellWay,
                    ServiceAmt = p.ServiceAmt,
                    ServiceDiscStr = p.ServiceDiscStr,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    VipNo = p.vipNo,
                    VoucherNo = p.voucherNo,
                    WarehouseID = p.WarehouseID
                }).ToList();
                // There is no action hook, so every successful page is written to the
                // payment-header store.
                _posTranPayHDService.AddPosTranPayHD(data);
            }

            // The server-shaped result is returned.
            return result;
        }

        /// <summary>
        /// 获取菜品信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.FoodInfo>>> GetFoodInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodInfo>> action = null)
        {
            // Food rows page from the local food store's id unless a tid is given.
            var lastId = tid ?? _foodFenviZa.GetFoodInfoPackageId();

            // The token is fetched only if it is still null.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Food rows use table tbl_foodinfo, starting from tid or the stored food id.
            var result = ServiceStatic.GetFoodInfoPackage($"tableName=tbl_foodinfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only error code 401 causes the refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodInfoPackage($"tableName=tbl_foodinfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            // Mapping and storage happen only for a succeeded, non-null result.
            if (result != null && result.IsSucceed)
            {
                // Both CreateDate and TCreateTime are kept, the latter as CreateTime. The three
                // sale prices salePrice1 to salePrice3 map one to one, and the three printer names
                // printerName, printerNameExt1 and printerNameExt2 become PrinterName and the two
                // Ext fields.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.FoodInfo()
                {
                    Account = p.TAccount,
                    ArriveCycle = p.arriveCycle,
                    BalPluNo = p.BalPluNo,
                    BatAmt = p.BatAmt,
                    BatchPrice = p.batchPrice,
                    BatStyle = p.BatStyle,
                    BrandNo = p.brandno,
                    BuyCycle = p.buyCycle,
                    CanOrderFlag = p.CanOrderFlag,
                    CanScoreFlag = p.CanScoreFlag,
                    CanSellDay = p.CanSellDay,
                    CanStockFlag = p.CanStockFlag,
                    CatNo = p.catno,
                    ChangepxFlag = p.changepxFlag,
                    CostPrice = p.costPrice,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    CurrpriceFlag = p.currpriceFlag,
                    DCAmt = p.DCAmt,
                    DCFlag = p.DCFlag,
                    DeliveryTax = p.DeliveryTax,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.discFlag,
                    FColor = p.fColor,
                    FIndex = p.fIndex,
                    FlagGroup = p.FlagGroup,
                    FoodName = p.foodname,
                    FoodNo = p.foodno,
                    FoodSubName = p.foodsubName,
                    FoodType = p.foodType,
                    Grade = p.Grade,
                    Id_local = p.TId_local,
                    ItemNo = p.itemno,
                    ItemSize = p.itemsize,
                    KitSolution = p.KitSolution,
                    LyRate = p.LyRate,
                    MemberPrice = p.MemberPrice,
                    ModifyDate = p.ModifyDate,
                    NewfoodFlag = p.NewfoodFlag,
                    OrderUnit = p.OrderUnit,
                    OrdFull = p.OrdFull,
                    OrdPack = p.OrdPack,
                    OrdPoint = p.OrdPoint,
                    PrinterName = p.printerName,
                    PrinterNameExt1 = p.printerNameExt1,
                    PrinterNameExt2 = p.printerNameExt2,
                    PrintFlag = p.PrintFlag,
                    PrintKitAndKC = p.PrintKitAndKC,
                    ProductArea = p.productArea,
                    ProductProp = p.ProductProp,
                    PurchaseTax = p.purchaseTax,
                    Remark = p.Remark,
                    SalePrice1 = p.salePrice1,
                    SalePrice2 = p.salePrice2,
                    SalePrice3 = p.salePrice3,
                    ScoreRate = p.ScoreRate,
                    SpellName = p.spellName,
                    StockSolution = p.StockSolution,
                    Supno = p.supno,
                    TcFlag = p.tcFlag,
                    TcRate = p.tcRate,
                    TId = p.TId,
                    TXAmt = p.TXAmt,
                    TXFlag = p.TXFlag,
                    UnitNo = p.unitno,
                    WarehouseID = p.WarehouseID,
                    YSWarehouseNo = p.YSWarehouseNo
                }).ToList();
                if (action == null)
                {
                    // AddFoodInfo receives the whole page of mapped dishes.
                    _foodFenviZa.AddFoodInfo(data);
                }
                else
                {
                    // With an action, the dishes go to the caller and the food store is left
                    // unchanged.
                    action(data);
                }
            }

            // The returned package still holds the server-shaped food rows.
            return result;
        }

        /// <summary>
        /// 获取菜品份量档次
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<CookbookOrder.Models.FoodItemSize>>> GetFoodItemSizePackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodItemSize>> action = null)
        {
            // Item sizes resume from GetFoodItemSizePackageId unless tid is given.
            var lastId = tid ?? _foodItemSizeService.GetFoodItemSizePackageId();

            // The token is fetched lazily as in the other downloads.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Item sizes use table tbl_fooditemsize.
            var result = ServiceStatic.GetFoodItemSizePackage($"tableName=tbl_fooditemsize&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 answer refreshes the token and repeats the query once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodItemSizePackage($"tableName=tbl_fooditemsize&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Item sizes arrive already in the local model type, so the list is stored or
                // handed to the action without any mapping.
                var data = result.Entity.Data.ToList();
                if (action == null)
                {
                    // AddFoodItemSize gets the list built from Entity.Data, so the stored objects
                    // are the ones the result holds.
                    _foodItemSizeService.AddFoodItemSize(data);
                }
                else
                {
                    // The action receives that same list. Changes the action makes to the objects
                    // are visible through the returned result's Data too.
                    action(data);
                }
            }

            // The returned Data and the list passed on hold the same item-size objects.
            return result;
        }

        /// <summary>
        /// 获取口味定义资料
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<CookbookOrder.Models.FoodTaste>>> GetFoodTastePackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodTaste>> action = null)
        {
            var lastId = tid ?? _foodItemSizeService.GetFoodItemSizePackageId();

            // The token is fetched lazily before the taste request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Taste rows use table tbl_foodtaste with pageSize 1000.
            var result = ServiceStatic.GetFoodTastePackage($"tableName=tbl_foodtaste&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 leads to one refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodTastePackage($"tableName=tbl_foodtaste&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Taste rows also arrive in the local model type and are passed on unmapped.
                var data = result.Entity.Data.ToList();

                if (action == null)
                {
                    // AddFoodTastes stores the page exactly as the server sent it.
                    _foodTasteService.AddFoodTastes(data);
                }
                else
                {
                    // The action receives the unmapped taste objects, which the returned result
                    // also holds.
                    action(data);
                }
            }

            // The result returned shares its taste objects with whatever was stored or passed on.
            return result;
        }

        /// <summary>
        /// 获取菜品大类
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.FoodBCat>>> GetFoodBCatPackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodBCat>> action = null)
        {
            // Big categories page from the local store's id unless a tid is given.
            var lastId = tid ?? _foodBCatService.GetFoodBCatPackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Big categories use table tbl_foodbcat.
            var result = ServiceStatic.GetFoodBCatPackage($"tableName=tbl_foodbcat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once with the same lastId.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodBCatPackage($"tableName=tbl_foodbcat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Id and TId both take the server TId.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.FoodBCat()
                {
                    Account = p.TAccount,
                    BCatName = p.bcatName,
                    BCatNo = p.bcatno,
                    CanViewFlag = p.CanViewFlag,
                    CpViewFlag = p.CpViewFlag,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    DisableFlag = p.disableFlag,
                    FIndex = p.fIndex,
                    Id = p.TId,
                    Id_local = p.TId_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.remark,
                    TId = p.TId
                }).ToList();
                // No action means AddFoodBCat writes the page.
                if (action == null)
                {
                    // The page is written as one list of mapped categories.
                    _foodBCatService.AddFoodBCat(data);
                }
                else
                {
                    // With an action, categories go to the caller and the store is skipped.
                    action(data);
                }
            }
            // The server-shaped category package is returned.
            return result;
        }

        /// <summary>
        /// 获取菜品小类信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.FoodSCat>>> GetFoodSCatPackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodSCat>> action = null)
        {
            // Small categories page from the local store's id unless a tid is given.
            var lastId = tid ?? _foodSCatService.GetFoodSCatPackageId();


            // The token is fetched lazily before the small-category request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Small categories use table tbl_foodscat.
            var result = ServiceStatic.GetFoodSCatPackage($"tableName=tbl_foodscat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 is retried.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodSCatPackage($"tableName=tbl_foodscat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // BCatNo links each small category to its big category through the server's
                // bcatno. The layout fields CpViewCol, CpViewRow and CpViewFlag are copied as
                // sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.FoodSCat()
                {
                    Account = p.TAccount,
                    BCatNo = p.bcatno,
                    CanViewFlag = p.CanViewFlag,
                    CpViewCol = p.CpViewCol,
                    CpViewFlag = p.CpViewFlag,
                    CpViewRow = p.CpViewRow,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    DisableFlag = p.DisableFlag,
                    DiscFlag = p.discFlag,
                    FIndex = p.fIndex,
                    Id_local = p.TId_local,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    SCatName = p.scatName,
                    SCatNo = p.scatno,
                    TId = p.TId
                }).ToList();
                if (action == null)
                {
                    // AddFoodSCat writes the mapped page.
                    _foodSCatService.AddFoodSCat(data);
                }
                else
                {
                    // An action receives the small categories and the store is not written.
                    action(data);
                }
            }

            // The result holds the server-shaped rows.
            return result;
        }

        /// <summary>
        /// 获取口味做法一览表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.TasteReason>>> GetTasteReasonPackage(decimal? tid = null, Action<List<CookbookOrder.Models.TasteReason>> action = null)
        {
            // Taste reasons page from the local store's id unless a tid is given.
            var lastId = tid ?? _tasteReasonService.GetTasteReasonPackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Taste reasons use table tbl_tasteReason. Note the mixed case in the name, which is
            // sent as written.
            var result = ServiceStatic.GetTasteReasonPackage($"tableName=tbl_tasteReason&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 leads to one refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetTasteReasonPackage($"tableName=tbl_tasteReason&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // TasteCatno ties each reason to a taste category, and ReasonAmt carries its price
                // adjustment together with AmtStyle and QtyStyle.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.TasteReason()
                {
                    Account = p.TAccount,
                    AmtStyle = p.AmtStyle,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    Id_local = p.TId_local,
                    ModifyDate = p.ModifyDate,
                    QtyStyle = p.QtyStyle,
                    ReasonAmt = p.ReasonAmt,
                    Remark = p.Remark,
                    TasteCatno = p.TasteCatno,
                    TasteName = p.TasteName,
                    TasteNo = p.TasteNo,
                    TId = p.TId
                }).ToList();
                if (action == null)
                {
                    // AddTasteReason writes the mapped page.
                    _tasteReasonService.AddTasteReason(data);
                }
                else
                {
                    // With an action, reasons go only to the caller.
                    action(data);
                }
            }

            // The server-shaped result is returned.
            return result;
        }

        /// <summary>
        /// 获取口味类型一览表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.TasteReasonCat>>> GetTasteReasonCatPackage(decimal? tid = null, Action<List<CookbookOrder.Models.TasteReasonCat>> action = null)
        {
            // Taste categories page from the local store's id unless a tid is given.
            var lastId = tid ?? _tasteReasonCatService.GetTasteReasonCatPackageId();


            // The token is fetched lazily as elsewhere.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Taste categories use table tbl_tasteReasonCat.
            var result = ServiceStatic.GetTasteReasonCatPackage($"tableName=tbl_tasteReasonCat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 triggers the retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetTasteReasonCatPackage($"tableName=tbl_tasteReasonCat&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // SelMulti, TasteCatStyle and the TstCat fields are copied as sent, and fDefColor
                // becomes FDefColor.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.TasteReasonCat()
                {
                    Account = p.TAccount,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    FDefColor = p.fDefColor,
                    FIndex = p.fIndex,
                    Id_local = p.TId_local,
                    ModifyDate = p.ModifyDate,
                    SelMulti = p.SelMulti,
                    TasteCatName = p.TasteCatName,
                    TasteCatNo = p.TasteCatNo,
                    TasteCatStyle = p.TasteCatStyle,
                    TId = p.TId,
                    TstCatStatus = p.TstCatStatus,
                    TstCatStock = p.TstCatStock
                }).ToList();
                if (action == null)
                {
                    // AddTasteReasonCat stores the mapped categories.
                    _tasteReasonCatService.AddTasteReasonCat(data);
                }
                else
                {
                    // An action takes the categories instead of the store.
                    action(data);
                }
            }

            // The server-shaped category package is returned.
            return result;
        }

        /// <summary>
        /// 获取付款方式定义
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.Payment>>> GetPaymentPackage(decimal? tid = null, Action<List<CookbookOrder.Models.Payment>> action = null)
        {
            // Payment methods page from the local store's id unless a tid is given.
            var lastId = tid ?? _paymentService.GetPaymentPackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Payment methods use table tbl_payment.
            var result = ServiceStatic.GetPaymentPackage($"tableName=tbl_payment&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPaymentPackage($"tableName=tbl_payment&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Unlike most mappings, the local Payment keeps the names TAccount and TId_local
                // rather than Account and Id_local. The server's fLQAmt is stored as LQAmt.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.Payment()
                {
                    CreateDate = p.CreateDate,
                    FlagGroup = p.FlagGroup,
                    LQAmt = p.fLQAmt,
                    ModifyDate = p.ModifyDate,
                    NetPay = p.NetPay,
                    PayName = p.payname,
                    PayNo = p.payno,
                    PayStatus = p.payStatus,
                    PDiscRate = p.PDiscRate,
                    Remark = p.Remark,
                    ScoreRate = p.ScoreRate,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    TId_local = p.TId_local
                }).ToList();
                if (action == null)
                {
                    // AddPayment writes the mapped payment methods.
                    _paymentService.AddPayment(data);
                }
                else
                {
                    // With an action, the payment methods go to the caller only.
                    action(data);
                }
            }

            // The result returned is the server-shaped package.
            return result;
        }

        /// <summary>
        /// 获取系统参数设置
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.ScInfo>>> GetScInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.ScInfo>> action = null)
        {
            // System parameter rows page from the local store's id unless a tid is given.
            var lastId = tid ?? _scFenviZa.GetScInfoPackageId();


            // The token is fetched lazily before the parameter request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // System parameters use table ts_scInfo.
            var result = ServiceStatic.GetScInfoPackage($"tableName=ts_scInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 leads to a refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetScInfoPackage($"tableName=ts_scInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Only six fields move across. Each row is a PName/PValue pair with its warehouse,
                // and the local model keeps TAccount under that name.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.ScInfo()
                {
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    WarehouseId = p.warehouseId
                }).ToList();
                if (action == null)
                {
                    // AddScInfos takes the whole page of name/value rows.
                    _scFenviZa.AddScInfos(data);
                }
                else
                {
                    // An action receives the parameter rows and nothing is written locally.
                    action(data);
                }
            }

            // The result returned holds the server-shaped parameters.
            return result;
        }

        /// <summary>
        /// 获取交易流水一览表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosTranflow>>> GetPosTranflowPackage()
        {
            // Sales lines page from the locally stored id only. There is no override and no hook.
            var lastId = _posTranflowService.GetPosTranflowPackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Sales lines use table pos_tranflow.
            var result = ServiceStatic.GetPosTranflowPackage($"tableName=pos_tranflow&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 is retried, with the same lastId.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosTranflowPackage($"tableName=pos_tranflow&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Two local properties keep lower-case names, operDate and orgUnitPrice, and map
                // from the server fields of the same spelling. The other lower-camel fields become
                // Pascal case.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosTranflow()
                {
                    Account = p.TAccount,
                    AccDate = p.AccDate,
                    AfterDiscAmt = p.afterDiscAmt,
                    AuthID = p.AuthID,
                    AvPrice = p.avPrice,
                    BCatno = p.bcatno,
                    BeforeDiscAmt = p.beforeDiscAmt,
                    CutTcAmt = p.CutTcAmt,
                    DCAmt = p.DCAmt,
                    DCAmtCn = p.DCAmtCn,
                    DCMan = p.DCMan,
                    Deskno = p.deskno,
                    DeskProperty = p.DeskProperty,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.flowno,
                    FlownoExt = p.flownoExt,
                    FoodType = p.FoodType,
                    FoodWareID = p.foodWareID,
                    FWAmt = p.FWAmt,
                    FWAmtCn = p.FWAmtCn,
                    IsDirectDisc = p.isDirectDisc,
                    Itemseq = p.itemseq,
                    Itemsize = p.itemsize,
                    JsDZAmt = p.JsDZAmt,
                    JsMan = p.JsMan,
                    JsManDZ = p.JsManDZ,
                    JsTcAmt = p.JsTcAmt,
                    JsTcCn = p.JsTcCn,
                    LdRtnQty = p.LdRtnQty,
                    OpenDeskDate = p.OpenDeskDate,
                    operDate = p.operDate,
                    OperId = p.operId,
                    OrgSuitDetail = p.orgSuitDetail,
                    orgUnitPrice = p.orgUnitPrice,
                    Pluno = p.pluno,
                    SaleAmt = p.saleAmt,
                    SaleMan = p.saleMan,
                    SalePrice = p.salePrice,
                    SaleQty = p.saleQty,
                    SCatno = p.scatno,
                    SellWay = p.sellWay,
                    ShiftFlowno = p.shiftFlowno,
                    SpDiscAmt = p.SpDiscAmt,
                    SpDiscType = p.SpDiscType,
                    SpMemberPrice = p.spMemberPrice,
                    SpUnitQty = p.SpUnitQty,
                    StockPrice = p.StockPrice,
                    StockRate = p.StockRate,
                    SuitNo = p.SuitNo,
                    TasteAmt = p.TasteAmt,
                    TCStr = p.TCStr,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    TmpPluName = p.tmpPluName,
                    TXAmt = p.TXAmt,
                    TXAmtCn = p.TXAmtCn,
                    TXMan = p.TXMan,
                    UnitPrice = p.unitPrice,
                    Uploadflag = p.Uploadflag,
                    WarehouseID = p.WarehouseID,
                    ZlMan = p.ZlMan,
                    ZlTcAmt = p.ZlTcAmt
                }).ToList();
                // Every succeeded page is written to the sales-line store.
                _posTranflowService.AddPosTranflow(data);
            }

            // The server-shaped result is returned after the write.
            return result;
        }

        /// <summary>
        ///获取交易流水付款一览表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.PosTranPay>>> GetPosTranPayPackage()
        {
            // Payment lines page from the locally stored id only. There is no override and no
            // hook.
            var lastId = _posTranpayService.GetPosTranPayPackageId();


            // The token is fetched lazily before the payment-line request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Payment lines use table pos_tranpay.
            var result = ServiceStatic.GetPosTranPayPackage($"tableName=pos_tranpay&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosTranPayPackage($"tableName=pos_tranpay&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // flownoExt keeps its lower-case local name. The customer counts (CustNumber,
                // CustManNumber, CustWoManNumber, CustChildNumber) are copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosTranPay()
                {
                    AccDate = p.AccDate,
                    Account = p.TAccount,
                    ADiscAuthId = p.ADiscAuthId,
                    AfterDiscAmt = p.AfterDiscAmt,
                    AuthId = p.AuthId,
                    CardNo = p.cardNo,
                    CoinNo = p.coinNo,
                    CoinRate = p.coinRate,
                    CounterNo = p.CounterNo,
                    CustChildNumber = p.CustChildNumber,
                    CustManNumber = p.CustManNumber,
                    CustNumber = p.CustNumber,
                    CustType = p.CustType,
                    CustWoManNumber = p.CustWoManNumber,
                    DeskNo = p.deskNo,
                    DeskProperty = p.DeskProperty,
                    DeskRemark = p.DeskRemark,
                    DiscAmt = p.DiscAmt,
                    DiscStr = p.DiscStr,
                    DiscStrCn = p.DiscStrCn,
                    Flowno = p.flowno,
                    flownoExt = p.flownoExt,
                    GiveAmt = p.GiveAmt,
                    GiveQty = p.giveQty,
                    GrosalAmt = p.GrosalAmt,
                    InvoiceFlag = p.InvoiceFlag,
                    IsDirectDisc = p.IsDirectDisc,
                    IsInRoom = p.isInRoom,
                    Itemseq = p.itemseq,
                    OpenDeskDate = p.OpenDeskDate,
                    OperDate = p.operDate,
                    OperId = p.operId,
                    OutTradeNo = p.OutTradeNo,
                    OverAmt = p.OverAmt,
                    PaidID = p.PaidID,
                    PaiHao = p.PaiHao,
                    PayAmt = p.payAmt,
                    PayNoExt = p.PayNoExt,
                    PayOperId = p.PayOperId,
                    PayRemark = p.PayRemark,
                    PayWay = p.payWay,
                    PrePayFlag = p.PrePayFlag,
                    Remark = p.Remark,
                    RoomNo = p.roomNo,
                    RtnFlowNo = p.RtnFlowNo,
                    SaleAmt = p.SaleAmt,
                    SaleMan = p.saleMan,
                    SaleQty = p.saleQty,
                    SellWay = p.sellWay,
                    ShiftFlowNo = p.ShiftFlowNo,
                    SpDiscAmt = p.SpDiscAmt,
                    TId = p.TId,
                    TimeBand = p.TimeBand,
                    UploadFlag = p.UploadFlag,
                    VipNo = p.vipNo,
                    VoucherNo = p.voucherNo,
                    WarehouseID = p.WarehouseID,
                    WmIncomeAmt = p.wmIncomeAmt
                }).ToList();
                // Every succeeded page goes into the payment-line store.
                _posTranpayService.AddPosTranPay(data);
            }

            // The server-shaped result is returned.
            return result;
        }


        /// <summary>
        /// Sends the sales lines and payment lines together as a one-element array of PayRecord, so
        /// the server gets both halves of a sale in one post.
        /// </summary>
        public ServiceResult<string> UpLoadPayRecord(List<Models.PosTranPay> posTranPaies, List<Models.PosTranflow> posTranflows)
        {
            // The token is fetched only if none is held yet.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // The payload is a list even though it holds exactly one PayRecord.
            List<Models.PayRecord> poss = new List<Models.PayRecord>();
            // The record takes the caller's lists by reference, so null lists are serialized as
            // null and empty lists as empty arrays.
            poss.Add(new Models.PayRecord { tranflow = posTranflows, tranpay = posTranPaies });
            // Serialization happens once. The retry posts this same string, so both attempts send
            // identical bytes.
            var data = JsonConvert.SerializeObject(poss);
            // The first post uses the current token.
            var result = ServiceStatic.PostPayRecord(data, _authorizedService.Token);
            // Uploads retry after any failure, not only after a 401: the token is refreshed and
            // the same body is posted once more. The server must therefore tolerate a second post
            // of data it may already have accepted. The result is read without a null check, so a
            // null result throws here.
            if (!result.IsSucceed)
            {
                // The refresh runs after any failure, including failures that have nothing to do
                // with the token.
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostPayRecord(data, _authorizedService.Token);
            }
            // The result of the last attempt is returned, and a second failure is returned as is.
            return result;
        }

        /// <summary>
        /// Posts one shift as a single JSON object, not wrapped in an array.
        /// </summary>
        public ServiceResult<string> UpLoadShift(Models.Shift posShift)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The shift is serialized once and reused for the retry.
            var data = JsonConvert.SerializeObject(posShift);
            // The shift is posted as a bare object, not wrapped in a list as the pay records are.
            var result = ServiceStatic.PostShiftRecord(data, _authorizedService.Token);
            // Any failed result, not just a 401, triggers the refresh and retry.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostShiftRecord(data, _authorizedService.Token);
            }
            // The last attempt's result goes back to the caller.
            return result;
        }

        /// 上传会员卡充值流水
        public ServiceResult<string> UpMbCardFlow(Models.MbCardFlow mbCardFlow)
        {
            // The token is fetched lazily before the flow upload.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // The server takes a list, so the single flow record is wrapped in a one-element
            // array.
            List<Models.MbCardFlow> lstM = new List<Models.MbCardFlow>();
            lstM.Add(mbCardFlow);
            // Example payload shape: a single flow becomes a one-element JSON array.
            var data = JsonConvert.SerializeObject(lstM);
            // The first post uses the current token.
            var result = ServiceStatic.PostUpCardFlow(data, _authorizedService.Token);
            // Any failure leads to a refresh and one more post of the same string.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostUpCardFlow(data, _authorizedService.Token);
            }
            // The result of the last post is returned.
            return result;
        }

        /// 上传会员信息变更流水
        public ServiceResult<string> UpMbInfoLog(Models.MbInfoLog mbInfoLog)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // The single log entry is wrapped in a one-element array, as the server expects a
            // list.
            var lstM = new List<Models.MbInfoLog>();
            lstM.Add(mbInfoLog);
            var data = JsonConvert.SerializeObject(lstM);
            // The one-element array is posted. On failure the same serialized string is posted
            // again.
            var result = ServiceStatic.PostMbInfoLog(data, _authorizedService.Token);
            // Any failure, not only an authorization failure, leads to a refresh and a second
            // post.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostMbInfoLog(data, _authorizedService.Token);
            }
            // The last attempt's result is returned.
            return result;
        }

        /// <summary>
        /// Posts the whole log list in one request. An empty list is still sent, as an empty JSON
        /// array.
        /// </summary>
        public ServiceResult<string> UpLoadTranLog(List<Models.TranLog> posTranLogs)
        {
            // The token is fetched lazily before the log upload.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // A null list serializes to the JSON text null, which is what would be posted.
            var data = JsonConvert.SerializeObject(posTranLogs);
            var result = ServiceStatic.PostTranLog(data, _authorizedService.Token);
            // As with the other uploads, any failure triggers a refresh and one repeat of the same
            // body.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostTranLog(data, _authorizedService.Token);
            }
            // The last result is returned to the caller.
            return result;
        }

        /// <summary>
        /// Posts all POS control rows in one request, retrying once after any failure.
        /// </summary>
        public ServiceResult<string> UpTsPosInfo(List<Models.TsPosInfo> tsPosInfo)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // All control rows are sent as one JSON array, whatever the list's size.
            var data = JsonConvert.SerializeObject(tsPosInfo);
            var result = ServiceStatic.PostTsPosInfo(data, _authorizedService.Token);
            // A failed post refreshes the token and repeats the same body once.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostTsPosInfo(data, _authorizedService.Token);
            }
            // The result of the last attempt is returned.
            return result;
        }

        /// <summary>
        /// 获取代码信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.CodeInfo>>> GetCodeInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.CodeInfo>> action = null)
        {
            // Code rows page from the local store's id unless a tid is given.
            var lastId = tid ?? _codeFenviZa.GetCodeInfoPackageId();

            // The token is fetched lazily before the code request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Code rows use table tbl_codeInfo.
            var result = ServiceStatic.GetCodeInfoPackage($"tableName=tbl_codeInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 triggers a refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetCodeInfoPackage($"tableName=tbl_codeInfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // codeName, codeno, codeType and orgName map to Pascal case. Other1, Other2 and
                // RsBcatName are copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.CodeInfo()
                {
                    Account = p.TAccount,
                    CodeName = p.codeName,
                    Codeno = p.codeno,
                    CodeType = p.codeType,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    FIndex = p.fIndex,
                    ModifyDate = p.ModifyDate,
                    OrgName = p.orgName,
                    Other1 = p.Other1,
                    Other2 = p.Other2,
                    Remark = p.Remark,
                    RsBcatName = p.RsBcatName,
                    TId = p.TId,
                    TId_local = p.TId_local
                }).ToList();
                if (action == null)
                {
                    // AddCodeInfo writes the mapped code rows.
                    _codeFenviZa.AddCodeInfo(data);
                }
                else
                {
                    // An action receives the code rows and the store is skipped.
                    action(data);
                }
            }

            // The server-shaped code package is returned.
            return result;
        }

        /// <summary>
        /// 获取单位信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.Unit>>> GetUnitPackage(decimal? tid = null, Action<List<CookbookOrder.Models.Unit>> action = null)
        {
            // Units page from the local store's id unless a tid is given.
            var lastId = tid ?? _unitService.GetUnitPackageId();

            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Units use table tbl_unit.
            var result = ServiceStatic.GetUnitPackage($"tableName=tbl_unit&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetUnitPackage($"tableName=tbl_unit&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // unitname and unitno become Unitname and Unitno, with only the first letter
                // raised.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.Unit()
                {
                    Account = p.TAccount,
                    CreateDate = p.CreateDate,
                    CreateTime = p.TCreateTime,
                    ModifyDate = p.ModifyDate,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    Unitname = p.unitname,
                    Unitno = p.unitno
                }).ToList();
                if (action == null)
                {
                    // AddUnit writes the mapped units.
                    _unitService.AddUnit(data);
                }
                else
                {
                    // With an action, units go to the caller.
                    action(data);
                }
            }

            // The result returned is the server-shaped package.
            return result;
        }

        /// <summary>
        /// 获取出品打印机资料
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.KitPrtInfo>>> GetKitPrtInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.KitPrtInfo>> action = null)
        {
            // Printer rows resume from GetKitPrtInfoPackageId unless tid is given.
            var lastId = tid ?? _kitPrtFenviZa.GetKitPrtInfoPackageId();

            // The token is fetched lazily before the printer request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Printer rows are fetched through a Post call with the same query string that the Get
            // calls use.
            var result = ServiceStatic.PostKitPrtInfoPackage($"tableName=tbl_kitprtinfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // As with the Get calls, only a 401 is retried here.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostKitPrtInfoPackage($"tableName=tbl_kitprtinfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // The network fields prtIpAddr, prtPort and portRate, together with drvName, are
                // copied as sent, and they describe how each kitchen printer is reached.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.KitPrtInfo()
                {
                    Account = p.TAccount,
                    AutoCut = p.autoCut,
                    BeepFlag = p.beepFlag,
                    BillCount = p.billCount,
                    BkKitName = p.BkKitName,
                    CnStatus = p.CnStatus,
                    DrvName = p.drvName,
                    HavePrintCnt = p.havePrintCnt,
                    KitBillName = p.KitBillName,
                    KitInter = p.kitInter,
                    KitKcBillName = p.KitKcBillName,
                    KitName = p.KitName,
                    KitOption = p.KitOption,
                    KitStatus = p.KitStatus,
                    OperDate = p.operDate,
                    OrdField = p.OrdField,
                    PaperHeight = p.PaperHeight,
                    PaperHeightStyle = p.PaperHeightStyle,
                    PaperSize = p.PaperSize,
                    PaperStyle = p.PaperStyle,
                    PluLineCnt = p.PluLineCnt,
                    PortRate = p.portRate,
                    PrtIpAddr = p.prtIpAddr,
                    PrtPort = p.prtPort,
                    PrtType = p.prtType,
                    TId = p.TId,
                    TId_local = p.TId,
                    WarehouseID = p.warehouseID
                }).ToList();
                if (action == null)
                {
                    // AddKitPrtInfo writes the mapped printers.
                    _kitPrtFenviZa.AddKitPrtInfo(data);
                }
                else
                {
                    // With an action, the printers go only to the caller.
                    action(data);
                }
            }

            // The server-shaped printer package is returned.
            return result;
        }

        /// 账单格式档次
        public ServiceResult<Package<IEnumerable<Models.PosBill>>> GetPosBillPackage(decimal? tid = null, Action<List<CookbookOrder.Models.PosBill>> action = null)
        {
            // Bill-layout rows page from the local store's id unless a tid is given.
            var lastId = tid ?? _posBillService.GetPosBillPackageId();

            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Bill-layout rows use table tbl_posBill.
            var result = ServiceStatic.GetPosBillPackage($"tableName=tbl_posBill&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 leads to one refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetPosBillPackage($"tableName=tbl_posBill&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Each row describes one bill item: its area, position (ItemIndex, ParentNo), font
                // and width. warehouseId becomes WarehouseId.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.PosBill()
                {
                    Account = p.TAccount,
                    AreaName = p.AreaName,
                    Alignment = p.alignment,
                    AreaNo = p.AreaNo,
                    CodeDeepFlag = p.codeDeepFlag,
                    CodeFontStyle = p.codeFontStyle,
                    DrvFontName = p.drvFontName,
                    DisColor = p.disColor,
                    DisFormat = p.disFormat,
                    DrvFontSize = p.drvFontSize,
                    DrvFontStyle = p.drvFontStyle,
                    FlagGroup = p.FlagGroup,
                    ItemAlias = p.itemAlias,
                    ItemAndValue = p.ItemAndValue,
                    ItemIndex = p.itemIndex,
                    ItemName = p.itemName,
                    ItemNo = p.itemno,
                    ItemRemark = p.ItemRemark,
                    ItemVisible = p.itemVisible,
                    ItemWidth = p.itemWidth,
                    LFCount = p.LFCount,
                    LineHeight = p.LineHeight,
                    LineLF = p.LineLF,
                    LineMarkStr = p.lineMarkStr,
                    OverRange = p.overRange,
                    ParentNo = p.ParentNo,
                    SpLineStyle = p.spLineStyle,
                    StepFlag = p.StepFlag,
                    SysFlag = p.SysFlag,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    ValueStyle = p.ValueStyle,
                    WarehouseId = p.warehouseId
                }).ToList();
                if (action == null)
                {
                    // AddPosBillInfo writes the mapped layout rows.
                    _posBillService.AddPosBillInfo(data);
                }
                else
                {
                    // With an action, layout rows go to the caller.
                    action(data);
                }
            }

            // The server-shaped layout package is returned.
            return result;
        }

        /// <summary>
        ///获取会员变更一览表 
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.MbInfoLog>>> GetPosMbInfoLogPackage()
        {
            // Member change logs page from the locally stored id only, and are always written to
            // the store.
            var lastId = _mbInfoLogService.GetMbInfoLogPackageId();


            // The token is fetched lazily before the change-log request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Change logs use table pos_mbInfo_log.
            var result = ServiceStatic.GetMbInfoLogPackage($"tableName=pos_mbInfo_log&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 is retried.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetMbInfoLogPackage($"tableName=pos_mbInfo_log&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Each log row ties a member number (mbno as MbNo) to a state, a remark and the
                // operator and time of the change.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.MbInfoLog()
                {
                    Account = p.TAccount,
                    MbExt = p.MbExt,
                    MbNo = p.mbno,
                    MbRemark = p.mbRemark,
                    MbState = p.mbState,
                    Operdate = p.operdate,
                    OperID = p.operID,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID
                }).ToList();
                // There is no action hook, so every succeeded page is written.
                _mbInfoLogService.AddMbInfoLog(data);
            }

            // The server-shaped log package is returned.
            return result;
        }

        /// <summary>
        ///获取会员类型一览表 
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.MbType>>> GetPosMbTypePackage(decimal? tid = null, Action<List<CookbookOrder.Models.MbType>> action = null)
        {
            // Member types page from the local store's id unless a tid is given.
            var lastId = tid ?? _mbTypeService.GetMbTypePackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Member types use table pos_mbtype.
            var result = ServiceStatic.GetMbTypePackage($"tableName=pos_mbtype&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetMbTypePackage($"tableName=pos_mbtype&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // The time-window fields (LmtSTime, LmtETime and their 1 and 2 variants) and the
                // birthday flags are copied one to one. endDate, startDate, endTime and startTime
                // become Pascal case.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.MbType()
                {
                    Account = p.TAccount,
                    AddGiveRate = p.AddGiveRate,
                    AddSolu = p.AddSolu,
                    AmtFlag = p.AmtFlag,
                    AutoUpCardFlag = p.AutoUpCardFlag,
                    CardCostAmt = p.CardCostAmt,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    DateFlag = p.DateFlag,
                    DateNum = p.DateNum,
                    DbirthFlag = p.DbirthFlag,
                    DbirthNum = p.DbirthNum,
                    Discount = p.Discount,
                    DiscSolution = p.DiscSolution,
                    EndDate = p.endDate,
                    EndTime = p.endTime,
                    LcMbFlag = p.LcMbFlag,
                    LcMbView = p.LcMbView,
                    LmtETime = p.LmtETime,
                    LmtDayTime = p.LmtDayTime,
                    LmtETime1 = p.LmtETime1,
                    LmtETime2 = p.LmtETime2,
                    LmtSpNum = p.LmtSpNum,
                    LmtSpNum1 = p.LmtSpNum1,
                    LmtSpNum2 = p.LmtSpNum2,
                    LmtSpTime = p.LmtSpTime,
                    LmtSTime = p.LmtSTime,
                    LmtSTime1 = p.LmtSTime1,
                    LmtSTime2 = p.LmtSTime2,
                    MbCardProp = p.MbCardProp,
                    MbExt = p.MbExt,
                    MbirthFlag = p.MbirthFlag,
                    MbirthNum = p.MbirthNum,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Remark = p.Remark,
                    RoundScore = p.RoundScore,
                    RtnType = p.RtnType,
                    ScoreFlag = p.ScoreFlag,
                    ScoreSolu = p.ScoreSolu,
                    ScoreUnit = p.ScoreUnit,
                    SellWay = p.SellWay,
                    SpPluFlag = p.SpPluFlag,
                    SpPriceFlag = p.SpPriceFlag,
                    StartDate = p.startDate,
                    StartTime = p.startTime,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TimeFlag = p.TimeFlag,
                    TimeNum = p.TimeNum,
                    TypeID = p.TypeID,
                    TypeName = p.TypeName,
                    UpCardMoney = p.UpCardMoney,
                    WeekNum = p.WeekNum,
                    WeekStr = p.WeekStr,
                    WxCardSetId = p.wxCardSetId,
                    WarehouseID = p.WarehouseID
                }).ToList();
                if (action == null)
                {
                    // AddMbType writes the mapped types.
                    _mbTypeService.AddMbType(data);
                }
                else
                {
                    // With an action, the types go to the caller only.
                    action(data);
                }
            }

            // The server-shaped type package is returned.
            return result;
        }

        /// <summary>
        ///获取会员卡资料一览表 
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.MbCard>>> GetPosMbCardPackage(decimal? tid = null, Action<List<CookbookOrder.Models.MbCard>> action = null)
        {
            // Member cards page from the local store's id unless a tid is given.
            var lastId = tid ?? _mbCardService.GetMbCardPackageId();


            // The token is fetched lazily before the card request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Member cards use table pos_mbCard.
            var result = ServiceStatic.GetMbCardPackage($"tableName=pos_mbCard&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 triggers a refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetMbCardPackage($"tableName=pos_mbCard&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Card balances and passwords are copied as the server sends them. No totals are
                // recomputed locally.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.MbCard()
                {
                    Account = p.TAccount,
                    AmtFlag = p.AmtFlag,
                    CardAddAmt = p.CardAddAmt,
                    CardAmt_b = p.CardAmt_b,
                    CardAmt_blst = p.CardAmt_blst,
                    CardAmt_g = p.CardAmt_g,
                    CardAmt_glst = p.CardAmt_glst,
                    CardAmt_up = p.CardAmt_up,
                    CardCurrAmt = p.CardCurrAmt,
                    CardCurrScore = p.CardCurrScore,
                    CardDeliveryDate = p.CardDeliveryDate,
                    CardEndDate = p.CardEndDate,
                    CardGrowUp = p.CardGrowUp,
                    CardID = p.CardID,
                    CardIDFlow = p.CardIDFlow,
                    CardPwd = p.CardPwd,
                    CardRePwd = p.CardRePwd,
                    CardStartDate = p.CardStartDate,
                    CardStatus = p.CardStatus,
                    CardSubAmt = p.CardSubAmt,
                    CardSubScore = p.CardSubScore,
                    CardTAmt = p.CardTAmt,
                    CardTScore = p.CardTScore,
                    CardTypeID = p.CardTypeID,
                    CardUpFlag = p.CardUpFlag,
                    CardUseedTime = p.CardUseedTime,
                    CardUseTime = p.CardUseTime,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    Discount = p.Discount,
                    lstAddDate = p.lstAddDate,
                    lstSaleDate = p.lstSaleDate,
                    MarkNo = p.MarkNo,
                    MbExt = p.MbExt,
                    mbno = p.mbno,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    OrgCardId = p.OrgCardId,
                    PhysiNo = p.PhysiNo,
                    Remark = p.Remark,
                    ScoreFlag = p.ScoreFlag,
                    SellWay = p.SellWay,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WriteCardFlag = p.WriteCardFlag
                }).ToList();
                if (action == null)
                {
                    // AddMbCard writes the mapped cards.
                    _mbCardService.AddMbCard(data);
                }
                else
                {
                    // An action receives the cards and the store is skipped.
                    action(data);
                }
            }

            // The server-shaped card package is returned.
            return result;
        }

        /// <summary>
        ///获取会员储值流水一览表 
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.MbCardFlow>>> GetPosMbCardFlowPackage()
        {
            // Stored-value flows page from the locally stored id only, and are always written to
            // the store.
            var lastId = _mbCardFlowService.GetMbCardFlowPackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Stored-value flows use table pos_mbCardFlow.
            var result = ServiceStatic.GetMbCardFlowPackage($"tableName=pos_mbCardFlow&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 leads to one refresh and retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetMbCardFlowPackage($"tableName=pos_mbCardFlow&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // The server's POSNO becomes PosNO, and orgCardId keeps its lower-case local name.
                // The before and after balances (LastCardAmt, RemainAmt, the CardAmtLeft fields)
                // are copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.MbCardFlow()
                {
                    Accdate = p.Accdate,
                    Account = p.TAccount,
                    AddAmt = p.addAmt,
                    AddScore = p.AddScore,
                    AddTcAmt = p.AddTcAmt,
                    AddType = p.AddType,
                    CardAmtLeft_b = p.CardAmtLeft_b,
                    CardAmtLeft_g = p.CardAmtLeft_g,
                    CardAmt_b = p.CardAmt_b,
                    CardAmt_g = p.CardAmt_g,
                    CardAmt_up = p.CardAmt_up,
                    CardCnt = p.CardCnt,
                    CardId = p.cardId,
                    DiscountAmt = p.DiscountAmt,
                    LastCardAmt = p.LastCardAmt,
                    MbExt = p.MbExt,
                    MbNo = p.MbNo,
                    OperDate = p.operDate,
                    OperId = p.operId,
                    orgCardId = p.orgCardId,
                    OutTradeNo = p.OutTradeNo,
                    PaidAmt = p.PaidAmt,
                    PaidFlag = p.PaidFlag,
                    PayWay = p.PayWay,
                    PhysiNo = p.PhysiNo,
                    PosNO = p.POSNO,
                    RealAmt = p.realAmt,
                    RemainAmt = p.remainAmt,
                    Remark = p.remark,
                    SalesMan = p.SalesMan,
                    ShiftAmt = p.ShiftAmt,
                    ShiftFlowNo = p.ShiftFlowNo,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    TranFlowNo = p.tranFlowNo,
                    TranFlowNoHD = p.tranFlowNoHD,
                    TranSaleAmt = p.tranSaleAmt,
                    UploadStatus = p.UploadStatus,
                    WarehouseID = p.WarehouseID
                }).ToList();
                // Every succeeded page goes into the flow store.
                _mbCardFlowService.AddMbCardFlow(data);
            }

            // The server-shaped flow package is returned.
            return result;
        }

        //上传会员信息表
        public ServiceResult<string> UpMbInfo(Models.PosMbInfo mbInfo)
        {
            // Posts one member record as a single object and retries once after any failure.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // The member record is serialized once and posted as a bare object.
            var data = JsonConvert.SerializeObject(mbInfo);
            var result = ServiceStatic.PostMbInfo(data, _authorizedService.Token);
            // Any failure refreshes the token and reposts the same string once.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostMbInfo(data, _authorizedService.Token);
            }
            // The last attempt's result is returned.
            return result;
        }

        /// <summary>
        /// Posts one card as a single object and retries once after any failure.
        /// </summary>
        public ServiceResult<string> UpMbCard(Models.MbCard mbCard)
        {
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The card is serialized once and the same string is used for both attempts.
            var data = JsonConvert.SerializeObject(mbCard);
            var result = ServiceStatic.PostMbCard(data, _authorizedService.Token);
            // Any failure, not only a 401, triggers the refresh and second post.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.PostMbCard(data, _authorizedService.Token);
            }
            // The result of the last post is returned.
            return result;
        }

        /// <summary>
        /// 获取Pos机控制参数设置
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.TsPosInfo>>> GetTsPosInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.TsPosInfo>> action = null)
        {
            // Control parameters resume from GetTsPosInfoPackageId unless tid is given.
            var lastId = tid ?? _tsPosFenviZa.GetTsPosInfoPackageId();


            // The token is fetched lazily before the parameter request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // This query adds pos, the terminal number, so the server returns only the control
            // rows for this terminal.
            var result = ServiceStatic.GetTsPosInfoPackage($"tableName=ts_posinfo&pageSize=1000&lastId={lastId}&pos={_authorizedService.PosNo}", _authorizedService.Token);
            // The retry reads PosNo again. The refresh may change it, and if so the second query
            // names that terminal.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetTsPosInfoPackage($"tableName=ts_posinfo&pageSize=1000&lastId={lastId}&pos={_authorizedService.PosNo}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Each row is one named parameter (paraName, with paraNameCn) with its value, its
                // allowed ValueKeys and ValueNames, and the terminal it belongs to (posno as
                // PosNo).
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.TsPosInfo()
                {
                    Account = p.TAccount,
                    DataType = p.DataType,
                    EditFlag = p.EditFlag,
                    ParaBcat = p.paraBcat,
                    ParaIndex = p.paraIndex,
                    ParaName = p.paraName,
                    ParaNameCn = p.paraNameCn,
                    ParaScat = p.paraScat,
                    ParaSys = p.paraSys,
                    ParaValue = p.paraValue,
                    PosNo = p.posno,
                    Remark = p.Remark,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    ValueKeys = p.ValueKeys,
                    ValueNames = p.ValueNames,
                    WareHouseId = p.warehouseId
                }).ToList();
                if (action == null)
                {
                    // AddTsPosInfo writes the mapped parameters.
                    _tsPosFenviZa.AddTsPosInfo(data);
                }
                else
                {
                    // With an action, parameters go to the caller.
                    action(data);
                }
            }

            // The server-shaped parameter package is returned.
            return result;
        }

        /// <summary>
        /// 获取系统参数设置
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.TSSysInfo>>> GetTSSysInfoPackage(decimal? tid = null, Action<List<CookbookOrder.Models.TSSysInfo>> action = null)
        {
            // System info pages from the local store's id unless a tid is given.
            var lastId = tid ?? _tsSysFenviZa.GetTSSysInfoPackageId();


            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // System info uses table ts_sysinfo, which is not filtered by terminal.
            var result = ServiceStatic.GetTSSysInfoPackage($"tableName=ts_sysinfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetTSSysInfoPackage($"tableName=ts_sysinfo&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Only five fields are carried over: the account, a name/value pair, the remark
                // and TId.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.TSSysInfo()
                {
                    Account = p.TAccount,
                    PName = p.PName,
                    PValue = p.PValue,
                    Remark = p.Remark,
                    TId = p.TId
                }).ToList();
                if (action == null)
                {
                    // AddTSSysInfo writes the mapped rows.
                    _tsSysFenviZa.AddTSSysInfo(data);
                }
                else
                {
                    // With an action, the rows go to the caller.
                    action(data);
                }
            }

            // The server-shaped package is returned.
            return result;
        }

        /// <summary>
        /// 获取卡券
        /// </summary>
        /// <param name="mbNo"></param>
        /// <param name="usedState"></param>
        /// <returns></returns>
        public ServiceResult<IEnumerable<Models.Coupon>> GetCouponsListByMbNo(string mbNo, int usedState)
        {
            // The token is fetched lazily before the coupon query.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // Returns the coupon list as received. Nothing is written to the local store.
            var result = ServiceStatic.GetCouponsListByMbNo($"mbNo={mbNo}&UsedState={usedState}", _authorizedService.Token);
            // For example, mbNo M001 with usedState 0 sends mbNo=M001&UsedState=0. A 401 repeats
            // that exact query after a refresh.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                // The retry rebuilds the same query from the unchanged arguments.
                result = ServiceStatic.GetCouponsListByMbNo($"mbNo={mbNo}&UsedState={usedState}", _authorizedService.Token);
            }

            // A null or failed result is returned as is, with no local effect.
            return result;
        }

        /// <summary>
        /// 使用卡券
        /// </summary>
        /// <param name="cpBarcode"></param>
        /// <param name="tranFlowNo"></param>
        /// <param name="checkDev"></param>
        /// <returns></returns>
        public ServiceResult<string> UseCoupon(string cpBarcode, string tranFlowNo, int checkDev = 1)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // Coupon use is keyed by barcode and sale flow number. checkDev defaults to 1.
            var result = ServiceStatic.UseCoupon($"cpBarcode={cpBarcode}&tranFlowNo={tranFlowNo}&checkDev={checkDev}", _authorizedService.Token);
            // Only a 401 causes the second attempt. Other failures come back after one request.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                // The retry sends the same barcode, flow number and checkDev.
                result = ServiceStatic.UseCoupon($"cpBarcode={cpBarcode}&tranFlowNo={tranFlowNo}&checkDev={checkDev}", _authorizedService.Token);
            }

            // The caller gets the result of the last attempt and must check IsSucceed.
            return result;
        }

        /// <summary>
        /// 退还卡券
        /// </summary>
        /// <param name="cpBarcode"></param>
        /// <param name="tranFlowNo"></param>
        /// <param name="checkDev"></param>
        /// <returns></returns>
        public ServiceResult<string> ReturnCoupon(string cpBarcode, string tranFlowNo, int checkDev)
        {
            // The token is fetched lazily before the return request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The return path uses the same endpoint as coupon use, with isRtn=true added to mark
            // a return.
            var result = ServiceStatic.UseCoupon($"cpBarcode={cpBarcode}&tranFlowNo={tranFlowNo}&checkDev={checkDev}&isRtn=true", _authorizedService.Token);
            // Unlike UseCoupon, checkDev has no default here, so every caller must supply it.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                // The retry repeats the isRtn=true query after the refresh.
                result = ServiceStatic.UseCoupon($"cpBarcode={cpBarcode}&tranFlowNo={tranFlowNo}&checkDev={checkDev}&isRtn=true", _authorizedService.Token);
            }

            // The result of the last attempt is returned.
            return result;
        }

        /// <summary>
        /// 获取服务员任务列表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<List<PosTask>> GetWaiterTasks()
        {
            // Any exception becomes an empty result, so callers polling for tasks get an empty,
            // unsucceeded result instead of a throw.
            try
            {
                // The token fetch sits inside the try, so a throwing RefreshToken also ends in the
                // empty result.
                if (_authorizedService.Token == null)
                    _authorizedService.RefreshToken();

                // isClient=false is sent as a fixed query value in both attempts.
                var result = ServiceStatic.GetWaiterTasks("isClient=false", _authorizedService.Token);
                // A 401 refreshes the token and retries once.
                if (result != null && result.ErrorCode == 401)
                {
                    _authorizedService.RefreshToken();
                    result = ServiceStatic.GetWaiterTasks("isClient=false", _authorizedService.Token);
                }

                // Without an exception, the server result is returned, null or not.
                return result;
            }
            catch
            {
                // The catch takes every exception type and returns a newly built result with no
                // list assigned here.
                return new ServiceResult<List<PosTask>>();
            }
        }

        /// <summary>
        /// 修改服务员任务单状态
        /// </summary>
        /// <returns></returns>
        public ServiceResult<bool> UpdateWaiterTaskStatus(object obj)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The object is serialized again for the retry, so both attempts send the same JSON as
            // long as obj is not changed in between.
            var result = ServiceStatic.UpdateWaiterTaskStatus(JsonConvert.SerializeObject(obj), _authorizedService.Token);
            // Only a 401 is retried.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                // obj is serialized a second time for the retry.
                result = ServiceStatic.UpdateWaiterTaskStatus(JsonConvert.SerializeObject(obj), _authorizedService.Token);
            }

            // The last attempt's result is returned.
            return result;
        }


        /// <summary>
        /// 添加服务员任务单
        /// </summary>
        /// <returns></returns>
        public ServiceResult<bool> AddClientTasks(PosTask task)
        {
            // The token is fetched lazily before the task post.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The task is serialized to JSON for the first attempt.
            var result = ServiceStatic.AddClientTasks(JsonConvert.SerializeObject(task), _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                // The retry serializes the task again with the refreshed token.
                result = ServiceStatic.AddClientTasks(JsonConvert.SerializeObject(task), _authorizedService.Token);
            }

            // The result of the last attempt is returned.
            return result;
        }

        //新增会员卡
        public ServiceResult<string> AddMbCard(Models.MbCardData data)
        {
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // Create, upgrade and flow uploads retry once after any failure, so the server should
            // treat a repeated post as the same request.
            var result = ServiceStatic.AddMbCard(JsonConvert.SerializeObject(data), _authorizedService.Token);
            // The result is read without a null check before the retry test, as in the other
            // upload-style methods.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                // The data is serialized again for the second post.
                result = ServiceStatic.AddMbCard(JsonConvert.SerializeObject(data), _authorizedService.Token);
            }

            // The result of the last post is returned.
            return result;
        }

        //会员卡升级
        public ServiceResult<string> MbUp(Models.MbCardData data)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The upgrade data is serialized and posted with the current token.
            var result = ServiceStatic.MbUp(JsonConvert.SerializeObject(data), _authorizedService.Token);
            // Any failure refreshes the token and posts once more.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.MbUp(JsonConvert.SerializeObject(data), _authorizedService.Token);
            }

            // The last result is returned.
            return result;
        }

        //储值流水上传
        public ServiceResult<string> MbTranFlow(Models.MbTranFlowData data)
        {
            // The token is fetched lazily before the flow post.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The flow data is serialized and posted.
            var result = ServiceStatic.MbTranFlow(JsonConvert.SerializeObject(data), _authorizedService.Token);
            // Any failed result triggers a refresh and a second post.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.MbTranFlow(JsonConvert.SerializeObject(data), _authorizedService.Token);
            }

            // The result of the last attempt is returned.
            return result;
        }

        /// <summary>
        /// 获取菜品促销价格表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.SpPrice>>> GetSpPricePackage(decimal? tid = null, Action<List<CookbookOrder.Models.SpPrice>> action = null)
        {
            // Promotion prices resume from GetSpPricePackageId unless tid is given.
            var lastId = tid ?? _spPriceService.GetSpPricePackageId();

            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Promotion prices are also filtered by this terminal's number.
            var result = ServiceStatic.GetSpPricePackage($"tableName=pm_spprice&pageSize=1000&lastId={lastId}&pos={_authorizedService.PosNo}", _authorizedService.Token);
            // The retry on a 401 reads PosNo again when it builds the query.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetSpPricePackage($"tableName=pm_spprice&pageSize=1000&lastId={lastId}&pos={_authorizedService.PosNo}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // The local model keeps spPrice in lower case and TAccount under that name. The
                // date, time and weekStr window fields are copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.SpPrice()
                {
                    Discount = p.discount,
                    DtlPluNo = p.dtlPluNo,
                    EndDate = p.endDate,
                    EndTime = p.endTime,
                    GrpID = p.grpID,
                    OldPrice = p.oldPrice,
                    PmSheetNo = p.pmSheetNo,
                    ProductNo = p.productno,
                    SaleQty = p.saleQty,
                    SoldQty = p.soldQty,
                    spPrice = p.spPrice,
                    SpStyle = p.SpStyle,
                    SpType = p.spType,
                    StartDate = p.startDate,
                    StartTime = p.startTime,
                    TAccount = p.TAccount,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseID = p.WarehouseID,
                    WeekStr = p.weekStr
                }).ToList();
                if (action == null)
                {
                    // AddSpPrice writes the mapped promotion rows.
                    _spPriceService.AddSpPrice(data);
                }
                else
                {
                    // With an action, promotion rows go to the caller.
                    action(data);
                }
            }

            // The server-shaped price package is returned.
            return result;
        }

        /// <summary>
        /// 获取套餐信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.SoluDetail>>> GetSoluDetailPackage(decimal? tid = null, Action<List<CookbookOrder.Models.SoluDetail>> action = null)
        {
            // Solution details resume from GetSoluDetailPackageId unless tid is given.
            var lastId = tid ?? _soluDetailService.GetSoluDetailPackageId();

            // The token is fetched lazily before the request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Solution details use table tbl_soludetail.
            var result = ServiceStatic.GetSoluDetailPackage($"tableName=tbl_soludetail&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 is retried.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetSoluDetailPackage($"tableName=tbl_soludetail&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // The bTime/eTime and startAmt/endAmt ranges and the kitchen printer fields
                // KitPrt1 to KitPrt3 and KitPrtKc are copied one to one.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.SoluDetail()
                {
                    Account = p.TAccount,
                    BTime = p.bTime,
                    EndAmt = p.endAmt,
                    ETime = p.eTime,
                    GiftType = p.giftType,
                    KeyNo = p.keyNo,
                    KitPrt1 = p.KitPrt1,
                    KitPrt2 = p.KitPrt2,
                    KitPrt3 = p.KitPrt3,
                    KitPrtKc = p.KitPrtKc,
                    Remark = p.Remark,
                    SoluAmt = p.soluAmt,
                    SoluItem = p.soluItem,
                    SoluNo = p.soluNo,
                    SoluType = p.soluType,
                    StartAmt = p.startAmt,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    WarehouseId = p.warehouseId
                }).ToList();
                if (action == null)
                {
                    // AddSoluDetail writes the mapped rows.
                    _soluDetailService.AddSoluDetail(data);
                }
                else
                {
                    // With an action, rows go to the caller.
                    action(data);
                }
            }

            // The server-shaped package is returned.
            return result;
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="tid"></param>
        /// <returns></returns>
        public Models.MbInfoData GetMbInfoData(int tid)
        {
            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // Looks up one member by id and returns the parsed body. A null result, or a null
            // Entity, is not guarded before deserializing.
            var result = ServiceStatic.GetMbInfoById($"Tid={tid}", _authorizedService.Token);
            // For tid 42 the query is Tid=42. A 401 repeats it once after a refresh.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetMbInfoById($"Tid={tid}", _authorizedService.Token);
            }

            // Entity holds JSON text, which is parsed here into MbInfoData. The caller receives
            // the parsed object rather than the ServiceResult, so IsSucceed and ErrorCode are not
            // passed on.
            return JsonConvert.DeserializeObject<Models.MbInfoData>(result.Entity);
        }

        /// <summary>
        /// Sends the name-to-value map as one JSON object and retries once after any failure.
        /// </summary>
        public ServiceResult<string> EditScInfoByPName(Dictionary<string, string> data)
        {
            // The token is fetched lazily before the edit post.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();

            // The dictionary serializes to a flat JSON object, so for keys K1 and K2 with values
            // V1 and V2 the body is {"K1":"V1","K2":"V2"}.
            var result = ServiceStatic.EditScInfoByPName(JsonConvert.SerializeObject(data), _authorizedService.Token);
            // Any failure refreshes the token and posts the map once more.
            if (!result.IsSucceed)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.EditScInfoByPName(JsonConvert.SerializeObject(data), _authorizedService.Token);
            }

            // The last result is returned.
            return result;
        }

        /// <summary>
        /// 获取用户组信息
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.TsGroups>>> GetTsGroupsPackage(decimal? tid = null, Action<List<CookbookOrder.Models.TsGroups>> action = null)
        {
            // User groups page from the local store's id unless a tid is given.
            var lastId = tid ?? _tsGroupsService.GetTsGroupsPackageId();

            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // User groups use table ts_groups.
            var result = ServiceStatic.GetTsGroupsPackage($"tableName=ts_groups&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetTsGroupsPackage($"tableName=ts_groups&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // The group permission fields PosGrpAuth, ScGrpAuth and CostAuth and the discount
                // limits PosDiscAmt and PosSpDiscAmt are copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.TsGroups()
                {
                    Account = p.TAccount,
                    CostAuth = p.CostAuth,
                    CreateTime = p.TCreateTime,
                    GroupID = p.GroupID,
                    GroupName = p.GroupName,
                    GroupStatus = p.GroupStatus,
                    GroupType = p.GroupType,
                    GrpTcStyle = p.GrpTcStyle,
                    PosDiscAmt = p.PosDiscAmt,
                    PosGrpAuth = p.PosGrpAuth,
                    PosSpDiscAmt = p.PosSpDiscAmt,
                    PromotFlag = p.PromotFlag,
                    ScGrpAuth = p.ScGrpAuth,
                    ServiceFlag = p.ServiceFlag,
                    TId = p.TId
                }).ToList();
                if (action == null)
                {
                    // AddTsGroups writes the mapped groups.
                    _tsGroupsService.AddTsGroups(data);
                }
                else
                {
                    // With an action, groups go to the caller.
                    action(data);
                }
            }

            // The server-shaped group package is returned.
            return result;
        }

        /// <summary>
        /// 菜品套餐表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.FoodSuit>>> GetFoodSuitPackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodSuit>> action = null)
        {
            // Set-menu rows page from the local store's id unless a tid is given.
            var lastId = tid ?? _foodSuitService.GetFoodSuitPackageId();

            // The token is fetched lazily before the set-menu request.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Set-menu rows use table tbl_foodSuit.
            var result = ServiceStatic.GetFoodSuitPackage($"tableName=tbl_foodSuit&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // Only a 401 triggers the retry.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodSuitPackage($"tableName=tbl_foodSuit&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Each row places one dish (foodno, itemsize, foodQty) in a set menu (suitno),
                // with forceChange copied as sent.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.FoodSuit()
                {
                    Account = p.TAccount,
                    CreateDate = p.CreateDate,
                    CreateMan = p.CreateMan,
                    CreateTime = p.TCreateTime,
                    FIndex = p.fIndex,
                    FoodNo = p.foodno,
                    FoodQty = p.foodQty,
                    ForceChange = p.forceChange,
                    ItemSize = p.itemsize,
                    ModifyDate = p.ModifyDate,
                    ModifyMan = p.ModifyMan,
                    Suitno = p.suitno,
                    TId_local = p.TId_local,
                    YSWarehouseNo = p.YSWarehouseNo,
                    TId = p.TId
                }).ToList();
                if (action == null)
                {
                    // AddFoodSuits writes the mapped set-menu rows.
                    _foodSuitService.AddFoodSuits(data);
                }
                else
                {
                    // With an action, the rows go to the caller.
                    action(data);
                }
            }

            // The server-shaped package is returned.
            return result;

        }

        /// <summary>
        /// 菜品套餐扩展表
        /// </summary>
        /// <returns></returns>
        public ServiceResult<Package<IEnumerable<Models.FoodSuitExt>>> GetFoodSuitExtPackage(decimal? tid = null, Action<List<CookbookOrder.Models.FoodSuitExt>> action = null)
        {
            var lastId = tid ?? _foodSuitExtService.GetFoodSuitPackageId();

            // The token is fetched only when none is held.
            if (_authorizedService.Token == null)
                _authorizedService.RefreshToken();
            // Extension rows use table tbl_foodsuitExt.
            var result = ServiceStatic.GetFoodSuitExtPackage($"tableName=tbl_foodsuitExt&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            // A 401 refreshes the token and retries once.
            if (result != null && result.ErrorCode == 401)
            {
                _authorizedService.RefreshToken();
                result = ServiceStatic.GetFoodSuitExtPackage($"tableName=tbl_foodsuitExt&pageSize=1000&lastId={lastId}", _authorizedService.Token);
            }

            if (result != null && result.IsSucceed)
            {
                // Each extension row links a set menu (SuitNo), a dish (FoodNo) and the dish it
                // can be swapped for (ChangeFoodNo), together with ChangeAmt.
                var data = result.Entity.Data.Select(p => new CookbookOrder.Models.FoodSuitExt()
                {
                    Account = p.TAccount,
                    ChangeAmt = p.ChangeAmt,
                    ChangeFoodNo = p.changeFoodNo,
                    FoodNo = p.foodno,
                    SuitNo = p.suitno,
                    TId = p.TId,
                    TId_local = p.TId_local,
                    YSWarehouseNo = p.YSWarehouseNo
                }).ToList();
                if (action == null)
                {
                    // AddFoodSuitExt writes the mapped extension rows.
                    _foodSuitExtService.AddFoodSuitExt(data);
                }
                else
                {
                    // With an action, the rows go to the caller instead.
                    action(data);
                }
            }

            // The server-shaped extension package is returned.
            return result;

        }
    }

}
