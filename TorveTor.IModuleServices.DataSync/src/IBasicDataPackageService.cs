/*
 * Declares how basic data is fetched and records are sent for data sync. Most getters return a
 * ServiceResult around a Package of an enumerable whose element type comes from the DataSync
 * models through the Models. prefix. Their optional callback takes a list of the CookbookOrder
 * model from the aliases above, so the two types can differ under one name. Alongside sit coupon
 * calls, upload and update calls returning ServiceResult<string>, and waiter task calls. The using
 * aliases decide which namespace each unqualified model name resolves to, so changing one can
 * change a signature.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync.Extensions;
using TorveTor.IModuleServices.DataSync.Models;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using System;
using System.Collections.Generic;
using CodeInfo = TorveTor.IModuleServices.CookbookOrder.Models.CodeInfo;
using FoodBCat = TorveTor.IModuleServices.CookbookOrder.Models.FoodBCat;
using FoodInfo = TorveTor.IModuleServices.CookbookOrder.Models.FoodInfo;
using FoodItemSize = TorveTor.IModuleServices.CookbookOrder.Models.FoodItemSize;
using FoodSCat = TorveTor.IModuleServices.CookbookOrder.Models.FoodSCat;
using FoodSuit = TorveTor.IModuleServices.CookbookOrder.Models.FoodSuit;
using FoodSuitExt = TorveTor.IModuleServices.CookbookOrder.Models.FoodSuitExt;
using FoodTaste = TorveTor.IModuleServices.CookbookOrder.Models.FoodTaste;
using KitPrtInfo = TorveTor.IModuleServices.CookbookOrder.Models.KitPrtInfo;
using MbCardFlow = TorveTor.IModuleServices.DataSync.Models.MbCardFlow;
using MbInfoLog = TorveTor.IModuleServices.DataSync.Models.MbInfoLog;
using MbCard = TorveTor.IModuleServices.CookbookOrder.Models.MbCard;
using MbType = TorveTor.IModuleServices.CookbookOrder.Models.MbType;
using Payment = TorveTor.IModuleServices.CookbookOrder.Models.Payment;
using PosBill = TorveTor.IModuleServices.CookbookOrder.Models.PosBill;
using PosDeskCat = TorveTor.IModuleServices.CookbookOrder.Models.PosDeskCat;
using PosDeskInfo = TorveTor.IModuleServices.CookbookOrder.Models.PosDeskInfo;
using PosFoodPicDef = TorveTor.IModuleServices.CookbookOrder.Models.PosFoodPicDef;
using PosMbInfo = TorveTor.IModuleServices.CookbookOrder.Models.PosMbInfo;
using PosRoomInfo = TorveTor.IModuleServices.CookbookOrder.Models.PosRoomInfo;
using PosTranflow = TorveTor.IModuleServices.DataSync.Models.PosTranflow;
using PosTranPay = TorveTor.IModuleServices.DataSync.Models.PosTranPay;
using ScInfo = TorveTor.IModuleServices.CookbookOrder.Models.ScInfo;
using SoluDetail = TorveTor.IModuleServices.CookbookOrder.Models.SoluDetail;
using SpPrice = TorveTor.IModuleServices.CookbookOrder.Models.SpPrice;
using TasteReason = TorveTor.IModuleServices.CookbookOrder.Models.TasteReason;
using TasteReasonCat = TorveTor.IModuleServices.CookbookOrder.Models.TasteReasonCat;
using TSSysInfo = TorveTor.IModuleServices.CookbookOrder.Models.TSSysInfo;
using TsGroups = TorveTor.IModuleServices.CookbookOrder.Models.TsGroups;
using TsPosInfo = TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo;
using Unit = TorveTor.IModuleServices.CookbookOrder.Models.Unit;
using User = TorveTor.IModuleServices.CookbookOrder.Models.User;
using WareHouse = TorveTor.IModuleServices.CookbookOrder.Models.WareHouse;

namespace TorveTor.IModuleServices.DataSync
{
    public interface IBasicDataPackageService
    {
        /// <summary>
        /// Inside this namespace Models.FoodBCat resolves to the DataSync model, while the FoodBCat
        /// alias in the callback is the CookbookOrder model; tid and action both default to null.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.FoodBCat>>> GetFoodBCatPackage(decimal? tid = null, Action<List<FoodBCat>> action = null);
        ServiceResult<Package<IEnumerable<Models.FoodSCat>>> GetFoodSCatPackage(decimal? tid = null, Action<List<FoodSCat>> action = null);
        ServiceResult<Package<IEnumerable<Models.User>>> GetUserPackage(decimal? tid = null, Action<List<User>> action = null);
        ServiceResult<Package<IEnumerable<Models.PosRoomInfo>>> GetPosRoomInfoPackage(decimal? tid = null, Action<List<PosRoomInfo>> action = null);
        ServiceResult<Package<IEnumerable<Models.PosDeskInfo>>> GetPosDeskInfoPackage(decimal? tid = null, Action<List<PosDeskInfo>> action = null);
        ServiceResult<Package<IEnumerable<Models.PosDeskCat>>> GetPosDeskCatPackage(decimal? tid = null, Action<List<PosDeskCat>> action = null);

        /// <summary>
        /// These two getters take no arguments, unlike the tid-and-callback getters around them.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.PosTranFlowHD>>> GetPosTranFlowHDPackage();
        ServiceResult<Package<IEnumerable<Models.PosTranPayHD>>> GetPosTranPayHDPackage();

        ServiceResult<Package<IEnumerable<Models.TasteReason>>> GetTasteReasonPackage(decimal? tid = null, Action<List<TasteReason>> action = null);
        ServiceResult<Package<IEnumerable<Models.TasteReasonCat>>> GetTasteReasonCatPackage(decimal? tid = null, Action<List<TasteReasonCat>> action = null);
        ServiceResult<Package<IEnumerable<Models.FoodInfo>>> GetFoodInfoPackage(decimal? tid = null, Action<List<FoodInfo>> action = null);
        /// <summary>
        /// FoodItemSize and FoodTaste lack the Models. prefix, so here the package and the callback
        /// both use the CookbookOrder types from the aliases.
        /// </summary>
        ServiceResult<Package<IEnumerable<FoodItemSize>>> GetFoodItemSizePackage(decimal? tid = null, Action<List<FoodItemSize>> action = null);
        ServiceResult<Package<IEnumerable<FoodTaste>>> GetFoodTastePackage(decimal? tid = null, Action<List<FoodTaste>> action = null);
        ServiceResult<Package<IEnumerable<Models.SoluDetail>>> GetSoluDetailPackage(decimal? tid = null, Action<List<SoluDetail>> action = null);

        ServiceResult<Package<IEnumerable<Models.Payment>>> GetPaymentPackage(decimal? tid = null, Action<List<Payment>> action = null);
        ServiceResult<Package<IEnumerable<Models.ScInfo>>> GetScInfoPackage(decimal? tid = null, Action<List<ScInfo>> action = null);
        /// <summary>
        /// PosTranflow and PosTranPay alias the DataSync models, so these packages carry the same
        /// types UpLoadPayRecord accepts.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.PosTranflow>>> GetPosTranflowPackage();
        ServiceResult<Package<IEnumerable<Models.PosTranPay>>> GetPosTranPayPackage();

        /// <summary>
        /// Returns one WareHouse rather than a Package, and its callback takes a single
        /// CookbookOrder WareHouse instead of a list.
        /// </summary>
        ServiceResult<Models.WareHouse> GetWareHousePackage(decimal? tid=null, Action<WareHouse> action = null);
        ServiceResult<Package<IEnumerable<Models.PosMbInfo>>> GetPosMbInfoPackage(decimal? tid = null, Action<List<PosMbInfo>> action = null);
        ServiceResult<Package<IEnumerable<Models.PosFoodPicDef>>> GetPosFoodPicDefPackage(decimal? tid= null, Action<List<PosFoodPicDef>> action = null);
        ServiceResult<Package<IEnumerable<Models.TsGroups>>> GetTsGroupsPackage(decimal? tid= null, Action<List<TsGroups>> action = null);
        ServiceResult<Package<IEnumerable<Models.CodeInfo>>> GetCodeInfoPackage(decimal? tid = null, Action<List<CodeInfo>> action = null);
        ServiceResult<Package<IEnumerable<Models.Unit>>> GetUnitPackage(decimal? tid = null, Action<List<Unit>> action = null);
        ServiceResult<Package<IEnumerable<Models.KitPrtInfo>>> GetKitPrtInfoPackage(decimal? tid = null, Action<List<KitPrtInfo>> action = null);
        ServiceResult<Package<IEnumerable<Models.PosBill>>> GetPosBillPackage(decimal? tid= null, Action<List<PosBill>> action = null);

        /// <summary>
        /// MbInfoLog here is the DataSync model, the same type UpMbInfoLog takes.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.MbInfoLog>>> GetPosMbInfoLogPackage();
        /// <summary>
        /// The MbType and MbCard callbacks use the CookbookOrder aliases, while the packages hold
        /// DataSync models.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.MbType>>> GetPosMbTypePackage(decimal? tid = null,Action<List<MbType>> action = null);
        ServiceResult<Package<IEnumerable<Models.MbCard>>> GetPosMbCardPackage(decimal? tid = null,Action<List<MbCard>> action = null);

        /// <summary>
        /// Takes a required int tid, not the nullable decimal of the package getters, and returns
        /// MbInfoData with no ServiceResult wrapper.
        /// </summary>
        MbInfoData GetMbInfoData(int tid);

        ServiceResult<Package<IEnumerable<Models.TsPosInfo>>> GetTsPosInfoPackage(decimal? tid = null,Action<List<TsPosInfo>> action = null);

        ServiceResult<Package<IEnumerable<Models.TSSysInfo>>> GetTSSysInfoPackage(decimal? tid = null,Action<List<TSSysInfo>> action = null);
        /// <summary>
        /// Returns the DataSync MbCardFlow type that UpMbCardFlow also takes.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.MbCardFlow>>> GetPosMbCardFlowPackage();

        ServiceResult<Package<IEnumerable<Models.SpPrice>>> GetSpPricePackage(decimal? tid=null,Action<List<SpPrice>> action = null);
        /// <summary>
        /// Takes a member number and an int usedState filter and returns the matching coupons.
        /// </summary>
        ServiceResult<IEnumerable<Coupon>> GetCouponsListByMbNo(string mbNo,int usedState);
        /// <summary>
        /// checkDev defaults to 1 here, but ReturnCoupon needs it passed explicitly.
        /// </summary>
        ServiceResult<string> UseCoupon(string cpBarcode,string tranFlowNo,int checkDev = 1);
        ServiceResult<string> ReturnCoupon(string cpBarcode, string tranFlowNo, int checkDev);

        /// <summary>
        /// Takes payment lines and transaction flows as two separate lists of the DataSync models
        /// that GetPosTranPayPackage and GetPosTranflowPackage return.
        /// </summary>
        ServiceResult<string> UpLoadPayRecord(List<PosTranPay> posTranPaies,List<PosTranflow> posTranflows);
        ServiceResult<string> UpLoadTranLog(List<Models.TranLog> posTranLogs);

        /// <summary>
        /// This and UpMbCardFlow each send one record rather than a list.
        /// </summary>
        ServiceResult<string> UpMbInfoLog(MbInfoLog mbInfoLog);
        ServiceResult<string> UpMbCardFlow(MbCardFlow mbCardFlow);

        ServiceResult<string> UpLoadShift(Models.Shift posShift);

        /// <summary>
        /// Takes one DataSync PosMbInfo, the type GetPosMbInfoPackage returns.
        /// </summary>
        ServiceResult<string> UpMbInfo(Models.PosMbInfo posShift);

        /// <summary>
        /// Models.MbCard is the DataSync card, not the CookbookOrder MbCard used by the
        /// GetPosMbCardPackage callback.
        /// </summary>
        ServiceResult<string> UpMbCard(Models.MbCard mbCard);

        /// <summary>
        /// Sends a whole list of DataSync TsPosInfo in one call.
        /// </summary>
        ServiceResult<string> UpTsPosInfo(List<Models.TsPosInfo> tsPosInfo);

        /// <summary>
        /// AddMbCard and MbUp both take MbCardData and return a string result.
        /// </summary>
        ServiceResult<string> AddMbCard(MbCardData data);
        /// <summary>
        /// Returns a plain list of PosTask inside the ServiceResult, not a Package.
        /// </summary>
        ServiceResult<List<PosTask>> GetWaiterTasks();
        /// <summary>
        /// FoodSuit packages keep the same split between DataSync package types and CookbookOrder
        /// callback types.
        /// </summary>
        ServiceResult<Package<IEnumerable<Models.FoodSuit>>> GetFoodSuitPackage(decimal? tid = null, Action<List<FoodSuit>> action = null);
        ServiceResult<Package<IEnumerable<Models.FoodSuitExt>>> GetFoodSuitExtPackage(decimal? tid = null, Action<List<FoodSuitExt>> action = null);
        /// <summary>
        /// Both task calls report a bool; the status update accepts any object, so its shape is not
        /// checked at compile time.
        /// </summary>
        ServiceResult<bool> AddClientTasks(PosTask task);
        ServiceResult<bool> UpdateWaiterTaskStatus(object obj);
        ServiceResult<string> MbUp(MbCardData data);
        ServiceResult<string> MbTranFlow(MbTranFlowData data);
        /// <summary>
        /// Takes a string-to-string dictionary and returns a string result.
        /// </summary>
        ServiceResult<string> EditScInfoByPName(Dictionary<string, string> data);
    }
}
