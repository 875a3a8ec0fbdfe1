/*
 * Keeps a POS terminal's local store and a remote server in step, in both directions, through one
 * package service. The Download and DownLoadUpdateData chains run paged downloads one table at a
 * time, replace each local table as they go and report each step through the shared
 * ProgressMessage object. The upload loops (UpPayRecord, UpMbCardFlow, UpShiftRecord) and the
 * DownPic and ExecWaiterTask loops never return, so each one occupies the thread that calls it.
 * The upload loops query pending local rows page by page, send each row and mark it uploaded only
 * when the server accepts it. Static stacks shared by every instance hold the key that was in
 * progress when an upload threw, and the next pass pops it so that record can be skipped once.
 * Private conversion methods copy local models into the sync models that the server calls take.
 */
using System;
using System.Linq;
using System.Threading;
using TorveTor.Core.Common;
using TorveTor.Core.Common.FormatModel;
using TorveTor.IModuleServices.DataSync;
using TorveTor.IModuleServices.DataSync.Extensions;
using TorveTor.IModuleServices.CookbookOrder.Models;
using CalraRel.Core.Common;
using CyvaVel.Core.Logger;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TorveTor.IModuleServices.CookbookOrder;
using Newtonsoft.Json;
using TorveTor.IModuleServices.ThirdAssistant;
using TorveTor.IModuleServices.ThirdAssistant.Models;
using ProgressInfo = TorveTor.IModuleServices.DataSync.Models.ProgressInfo;
using PosTranPay = TorveTor.IModuleServices.CookbookOrder.Models.PosTranPay;
using PosTranflow = TorveTor.IModuleServices.CookbookOrder.Models.PosTranflow;

namespace TorveTor.Modules.DataSync.Domain
{
    /// <summary>
    ///     下载基础数据服务
    /// </summary>
    public class DownloadDataService : ServiceBase, IDownloadDataService
    {
        #region 声明

        /// <summary>
        ///     默认每页获取数据条数
        /// </summary>
        private const int PageSize = 1000;

        /// <summary>
        ///     上传交易记录失败队列
        /// </summary>
        private static readonly ConcurrentStack<string> Fails = new ConcurrentStack<string>();

        /// <summary>
        ///     开交班失败队列
        /// </summary>
        private static readonly ConcurrentStack<string> ShiftFails = new ConcurrentStack<string>();

        /// <summary>
        ///     会员
        /// </summary>
        private static readonly ConcurrentStack<int> cardFlows = new ConcurrentStack<int>();

        /// <summary>
        ///     会员日志
        /// </summary>
        private static readonly ConcurrentStack<int> mbInfoLogs = new ConcurrentStack<int>();

        /// <summary>
        ///     会员
        /// </summary>
        private static readonly ConcurrentStack<int> mbInfos = new ConcurrentStack<int>();

        /// <summary>
        ///     会员卡
        /// </summary>
        private static readonly ConcurrentStack<int> mbCards = new ConcurrentStack<int>();

        /// <summary>
        ///     posInfos
        /// </summary>
        private static readonly ConcurrentStack<int> _tsPosInfos = new ConcurrentStack<int>();

        #endregion
        /// <summary>
        /// 下载包服务接口
        /// </summary>
        private readonly IBasicDataPackageService _basicDataPackageService;
        /// <summary>
        /// 交易支付记录服务接口
        /// </summary>
        private readonly IPosTranpayService _posTranpayService;
        /// <summary>
        /// 交易日志记录服务接口
        /// </summary>
        private readonly IPosTranflowService _posTranflowService;
        /// <summary>
        /// 交易日志记录服务接口
        /// </summary>
        private readonly ITranLogService _tranLogServie;
        /// <summary>
        /// 开交班服务接口
        /// </summary>
        private readonly IShiftService _shiftService;
        /// <summary>
        /// 会员充值服务接口
        /// </summary>
        private readonly IMbCardFlowService _mbCardFlowService;
        /// <summary>
        /// 会员操作日志服务接口
        /// </summary>
        private readonly IMbInfoLogService _mbInfoLogService;
        /// <summary>
        /// 会员服务接口
        /// </summary>
        private readonly IMbFenviZa _mbFenviZa;
        /// <summary>
        /// 会员卡服务接口
        /// </summary>
        private readonly IMbCardService _mbCardService;
        /// <summary>
        /// tspos参数服务接口
        /// </summary>
        private readonly ITsPosFenviZa _tsPosFenviZa;
        /// <summary>
        /// 操作员服务接口
        /// </summary>
        private readonly IUserService _userService;
        /// <summary>
        /// 桌台信息服务接口
        /// </summary>
        private readonly IPosRoomFenviZa _posRoomFenviZa;
        /// <summary>
        /// 桌位服务接口
        /// </summary>
        private readonly IPosDeskFenviZa _posDeskFenviZa;
        /// <summary>
        /// 桌台类别服务接口
        /// </summary>
        private readonly IPosDeskCatService _posDeskCatService;
        /// <summary>
        /// 仓库信息服务接口
        /// </summary>
        private readonly IWareHouseService _wareHouseService;
        /// <summary>
        /// 品项信息服务接口
        /// </summary>
        private readonly IFoodFenviZa _foodFenviZa;
        /// <summary>
        /// 品项Sku服务接口
        /// </summary>
        private readonly IFoodItemSizeService _foodItemSizeService;
        /// <summary>
        /// 品项大类资料服务接口
        /// </summary>
        private readonly IFoodBCatService _foodBCatService;
        /// <summary>
        /// 品项细类资料服务接口
        /// </summary>
        private readonly IFoodSCatService _foodSCatService;
        /// <summary>
        /// 单位服务接口
        /// </summary>
        private readonly IUnitService _unitService;
        /// <summary>
        /// 口味做法备注服务接口
        /// </summary>
        private readonly ITasteReasonService _tasteReasonService;
        /// <summary>
        /// 口味做法备注类别服务接口
        /// </summary>
        private readonly ITasteReasonCatService _tasteReasonCatService;
        /// <summary>
        /// 会员类别服务接口
        /// </summary>
        private readonly IMbTypeService _mbTypeService;
        /// <summary>
        /// 支付类别服务接口
        /// </summary>
        private readonly IPaymentService _paymentService;
        /// <summary>
        /// 品相配置服务接口
        /// </summary>
        private readonly IPosFoodPicDefService _posFoodPicDefService;
        /// <summary>
        /// 代码参数服务接口
        /// </summary>
        private readonly ICodeFenviZa _codeFenviZa;
        /// <summary>
        /// 付款方式服务接口
        /// </summary>
        private readonly IPosBillService _posBillService;
        /// <summary>
        /// 出品机服务接口
        /// </summary>
        private readonly IKitPrtFenviZa _kitPrtFenviZa;
        /// <summary>
        /// 折扣方案资料服务接口
        /// </summary>
        private readonly IScFenviZa _scFenviZa;
        /// <summary>
        /// 系统参数服务接口
        /// </summary>
        private readonly ITSSysFenviZa _tsSysFenviZa;
        /// <summary>
        /// 服务员任务服务接口
        /// </summary>
        private readonly IWaiterTaskService _waiterTaskService;
        /// <summary>
        /// 特价单服务接口
        /// </summary>
        private readonly ISpPriceService _spPriceService;
        /// <summary>
        /// 招待说明服务接口
        /// </summary>
        private readonly ISoluDetailService _soluDetailService;
        /// <summary>
        /// 消费组资料服务接口
        /// </summary>
        private readonly ITsGroupsService _tsGroupsService;
        /// <summary>
        /// 品项套餐服务接口
        /// </summary>
        private readonly IFoodSuitService _foodSuitService;
        /// <summary>
        /// 品项套餐服务接口附表
        /// </summary>
        private readonly IFoodSuitExtService _foodSuitExtService;

        /// <summary>
        /// 品项做口味关系服务接口
        /// </summary>
        private readonly IFoodTasteService _foodTasteService;
        /// <summary>
        /// 进度任务对象
        /// </summary>
        public ProgressInfo ProgressMessage { get; set; }
        /// <summary>
        /// 执行服根任务
        /// </summary>
        public bool IsInitTask { get; set; }
        /// <summary>
        /// 执行任务
        /// </summary>
        public bool IsTask { get; set; }

        /// <summary>
        ///     构造函数
        /// </summary>
        public DownloadDataService(
            IBasicDataPackageService basicDataPackageService,
            IPosTranpayService posTranpayService,
            IUserService userService,
            IPosRoomFenviZa posRoomFenviZa,
            IPosDeskFenviZa posDeskFenviZa,
            IPosDeskCatService posDeskCatService,
            IWareHouseService wareHouseService,
            IFoodFenviZa foodFenviZa,
            IFoodItemSizeService foodItemSizeService,
            IFoodTasteService foodTasteService,
            IFoodBCatService foodBCatService,
            IFoodSCatService foodSCatService,
            IUnitService unitService,
            ITasteReasonService tasteReasonService,
            ITasteReasonCatService tasteReasonCatService,
            IMbTypeService mbTypeService,
            IPaymentService paymentService,
            IPosFoodPicDefService posFoodPicDefService,
            ICodeFenviZa codeFenviZa,
            IPosBillService posBillService,
            IKitPrtFenviZa kitPrtFenviZa,
            IScFenviZa scFenviZa,
            ITSSysFenviZa tsSysFenviZa,
            IPosTranflowService posTranflowService,
            ITranLogService tranLogServie,
            IShiftService shiftService,
            IMbCardFlowService mbCardFlowService,
            IMbInfoLogService mbInfoLogService,
            IMbFenviZa mbFenviZa,
            IMbCardService mbCardService,
            ITsPosFenviZa tsPosFenviZa,
            IWaiterTaskService waiterTaskService,
            ISpPriceService spPriceService,
            ISoluDetailService soluDetailService,
            ITsGroupsService tsGroupsService,
            IFoodSuitService foodSuitService, IFoodSuitExtService foodSuitExtService)
        {
            // Every dependency is stored exactly as passed, with no null checks, so a missing
            // service shows up only when a method first calls through its field.
            _basicDataPackageService = basicDataPackageService;
            _posTranpayService = posTranpayService;
            _posTranflowService = posTranflowService;
            _tranLogServie = tranLogServie;
            _shiftService = shiftService;
            _mbCardFlowService = mbCardFlowService;
            _mbInfoLogService = mbInfoLogService;
            _mbFenviZa = mbFenviZa;
            _mbCardService = mbCardService;
            _tsPosFenviZa = tsPosFenviZa;
            _userService = userService;
            _posRoomFenviZa = posRoomFenviZa;
            _posDeskFenviZa = posDeskFenviZa;
            _posDeskCatService = posDeskCatService;
            _wareHouseService = wareHouseService;
            _foodFenviZa = foodFenviZa;
            _foodItemSizeService = foodItemSizeService;
            _foodTasteService = foodTasteService;
            _foodBCatService = foodBCatService;
            _foodSCatService = foodSCatService;
            _tasteReasonService = tasteReasonService;
            _unitService = unitService;
            _tasteReasonCatService = tasteReasonCatService;
            _mbTypeService = mbTypeService;
            _paymentService = paymentService;
            _posFoodPicDefService = posFoodPicDefService;
            _codeFenviZa = codeFenviZa;
            _posBillService = posBillService;
            _kitPrtFenviZa = kitPrtFenviZa;
            _scFenviZa = scFenviZa;
            _tsSysFenviZa = tsSysFenviZa;
            _waiterTaskService = waiterTaskService;
            _spPriceService = spPriceService;
            _soluDetailService = soluDetailService;
            _tsGroupsService = tsGroupsService;
            _foodSuitService = foodSuitService;
            // The two set-meal services are used only by DownloadFoodSuitPackage and
            // DownloadFoodSuitExtPackage.
            _foodSuitExtService = foodSuitExtService;
            // True so that the first ExecWaiterTask pass sends the full set of client tasks,
            // including the room task.
            IsInitTask = true;
            // Set from outside to make the next waiter pass resend table, flow and payment tasks
            // even when no task was handled.
            IsTask = false;
            // ProgressInfo is created once and mutated in place, so a reader polling it sees each
            // step while Download runs.
            ProgressMessage = new ProgressInfo { Message = "系统开始下载更新中" };
        }
        /// <summary>
        ///     初始化
        /// </summary>
        /// <returns></returns>
        public bool Download()
        {
            // Runs the full first-time download in a fixed order. Each step runs only if every
            // earlier one returned true, so the first false stops the chain and becomes the
            // result.
            try
            {
                // Percentage only rises: 5, 15, 23, 28, 35, 40, 45, 68, 73, 78, 83, 88, 90, and
                // then 100 in finally. Steps without their own message keep the previous text and
                // number.
                ProgressMessage.Message = "用户信息下载更新中";
                // Five is the first visible step. The constructor's start message stays visible
                // only until this line replaces it.
                ProgressMessage.Percentage = 5;
                // Operators are fetched before rooms in this chain. DownLoadUpdateData reverses
                // that and fetches rooms, desk categories and desks first.
                var result = DownloadUserPackage();
                if (result)
                {
                    // Rooms, desks and desk categories all report 15, because only the room step
                    // sets a new message.
                    ProgressMessage.Message = "桌台信息下载更新中";
                    ProgressMessage.Percentage = 15;
                    // Stored through RemoveAllData followed by AddPosRoomInfo, so a successful
                    // call with rows replaces every local room.
                    result = DownloadPosRoomInfoPackage();
                }
                if (result)
                {
                    // Desks follow rooms in this chain. Their rows go to SetPosDeskInfo rather
                    // than through a remove-then-add pair.
                    result = DownloadPosDeskInfoPackage();
                }
                if (result)
                {
                    // Desk categories come after desks here, while DownLoadUpdateData loads the
                    // categories before the desks.
                    result = DownloadPosDeskCatPackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "组织信息下载更新中";
                    ProgressMessage.Percentage = 23;
                    // Warehouse is the one step that stores a record even if the callback supplied
                    // nothing. A null or failed service result returns false and stops the chain
                    // before any order-flow call.
                    result = DownloadWareHousePackage();
                }

                if (result)
                {
                    ProgressMessage.Message = "落单流水信息下载更新中";
                    // The value 28 is used only by this chain. DownLoadUpdateData has no
                    // order-flow step and jumps from 23 to 35.
                    ProgressMessage.Percentage = 28;
                    // The two HD downloads store nothing through this class. They only report
                    // whether their paging loop ended cleanly.
                    result = DownloadPosTranFlowHDPackage();
                }
                // Runs only if the flow HD call returned true, so a false from flows skips the pay
                // HD call and every food step after it.
                if (result)
                    result = DownloadPosTranPayHDPackage();
                 
                if (result)
                {
                    ProgressMessage.Message = "品项信息下载更新中";
                    ProgressMessage.Percentage = 35;
                    // Dishes, main and sub categories, units, sizes and taste links all share 35,
                    // because only this step sets the message.
                    result = DownloadFoodInfoPackage();
                }
                if (result)
                {
                    // Each food step replaces its own table on its own. A false here therefore
                    // leaves the dish table already replaced and the later food tables untouched.
                    result = DownloadFoodBCatPackage();
                }
                if (result)
                {
                    // Sub-categories are replaced only when at least one row arrived, as in every
                    // paged step.
                    result = DownloadFoodSCatPackage();
                }
                if (result)
                {
                    // Units run between the category steps and the size step. A false here keeps
                    // the three earlier food tables as updated and skips the rest.
                    result = DownloadUnitPackage();
                }
                if (result)
                {
                    // Dish sizes run after units. Like the other food steps, they report no
                    // progress of their own.
                    result = DownloadFoodItemSizePackage();
                }
                if (result)
                {
                    // Taste links are the last step reported under 35.
                    result = DownloadFoodTastePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "做法/备注信息下载更新中";
                    ProgressMessage.Percentage = 40;
                    // The value 40 covers both cooking methods and their categories.
                    result = DownloadTasteReasonPackagePackage();
                }
                if (result)
                {
                    result = DownloadTasteReasonCatPackagePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "会员信息下载更新中";
                    ProgressMessage.Percentage = 45;
                    // Members start the 45 block, which also covers member types, cards and
                    // hospitality notes.
                    result = DownloadMbInfoPackage();
                }
                if (result)
                {
                    // Member types use the loop that runs on true rather than on the id value. The
                    // outcome rules are the same as in the other paged steps.
                    result = DownloadMbTypePackage();
                }
                if (result)
                {
                    // Cards replace the local card table. Member rows written by the previous step
                    // stay even if this step returns false.
                    result = DownloadMbCardPackage();
                }
                if (result)
                    result = DownloadSoluDetailPackage();
                if (result)
                {
                    ProgressMessage.Message = "支付方式信息下载更新中";
                    ProgressMessage.Percentage = 68;
                    // The percentage jumps from 45 to 68 here, and no step between them reports
                    // progress.
                    result = DownloadPaymentPackagePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "配置信息下载更新中";
                    ProgressMessage.Percentage = 73;
                    // The picture definitions stored here are what DownPic reads on its next round
                    // to fetch image files.
                    result = DownloadPosFoodPicDefPackage();
                }
                if (result)
                {
                    // Code parameters share the 73 label with the picture definitions.
                    result = DownloadCodeInfoPackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "打印机配置信息下载更新中";
                    ProgressMessage.Percentage = 78;
                    // The value 78 covers bill settings, kitchen printers and discount schemes.
                    result = DownloadPosBillPackage();
                }
                if (result)
                {
                    // Kitchen printers replace their table only after bill settings returned true.
                    result = DownloadKitPrtInfoPackage();
                }
                if (result)
                    result = DownloadScInfoPackagePackage();
                if (result)
                {
                    ProgressMessage.Message = "特价单信息下载更新中";
                    ProgressMessage.Percentage = 83;
                    // Special prices are the only step reported under 83.
                    result = DownloadSpPricePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "品项套餐信息下载更新中";
                    ProgressMessage.Percentage = 88;
                    // Set meals and their extra table both report 88, and both send a null first
                    // offset.
                    result = DownloadFoodSuitPackage();
                }
                if (result)
                    result = DownloadFoodSuitExtPackage();
                if (result)
                {
                    ProgressMessage.Message = "系统信息初始化更新中";
                    // 90 is the last number set before finally writes 100.
                    ProgressMessage.Percentage = 90;
                    // Unlike DownLoadUpdateData, this chain also pulls card flows and member logs
                    // at the end, and it runs TsGroups before TSSysInfo.
                    result = DownloadTsPosInfoPackage();
                }
                if (result)
                {
                    // Consumption groups run before system parameters in this chain.
                    // DownLoadUpdateData does the opposite.
                    result = DownloadTsGroupsPackage();
                }
                if (result)
                {
                    // System parameters are replaced whole when at least one row arrives.
                    result = DownloadTSSysInfoPackage();
                }
                if (result)
                {
                    // Card flows and member logs store nothing through this class, yet a false
                    // from either still makes Download return false.
                    result = DownloadMbCardFlowPackage();
                }
                if (result)
                {
                    // Member logs are the final step. Their result becomes the method's result
                    // when every earlier step succeeded.
                    result = DownloadMbInfoLogPackage();
                }
                // True only when every step returned true. The value is fixed here, and the
                // finally block runs before the caller receives it.
                return result;
            }
            catch (Exception exception)
            {
                // Any exception from a step ends the chain with false. The progress still jumps to
                // 100 in finally.
                Log.Write(string.Format("上传更新数据出错，详细信息：{0}", exception.Message), MessageType.Error, GetType(),exception);
                // Returning false from the catch lets callers treat an exception and a failed step
                // alike. The detail is kept only in the log.
                return false;
            }
            finally
            {
                // Runs on success, on a false result and on an exception alike. A percentage of
                // 100 therefore does not mean the download succeeded.
                ProgressMessage.Message = "初始化完成";
                // Message and Percentage are written as two separate assignments, so a reader on
                // another thread can briefly see the new text next to the old number.
                ProgressMessage.Percentage = 100;
            }
        }

        #region 获取基础资料

        /// <summary>
        ///     下载基础数据
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadWareHousePackage()
        {
            // Warehouse comes as a single record, not a page. It is always requested with offset
            // 0.
            var result = true;
            // Created with the parameterless constructor. Its fields hold their defaults until the
            // callback replaces the whole reference.
            var model = new WareHouse();
            // The callback overwrites the local model. If it never runs, the blank WareHouse
            // created above is what gets stored.
            var serviceResult = _basicDataPackageService.GetWareHousePackage(0, p =>
            {
                    // Assigning the reference replaces the model. If the callback ran more than
                    // once, only the last record passed in would be kept.
                    model = p;
            });
            // A null result counts as failure here. The paged downloads below read IsSucceed
            // without this null check.
            if (serviceResult == null || !serviceResult.IsSucceed)
            {
                // Failure only flips the flag and nothing is removed, so the previous warehouse
                // row survives a failed call.
                result = false;
            }
            if (result)
            {
                // The whole table is cleared before the new record is added, so the store holds
                // exactly one warehouse after a success.
                _wareHouseService.RemoveAllData();
                // Runs right after RemoveAllData. If AddWareHouse throws, the exception reaches
                // the caller, and in Download that becomes a false result through its catch.
                _wareHouseService.AddWareHouse(model);
            }
            // A successful call returns true here even when the callback never supplied a record.
            return result;
        }
        /// <summary>
        ///     下载Pos品相配置
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosFoodPicDefPackage()
        {
            // This is the shared paging pattern. Start at id 0, let the callback append each page,
            // move id to the page's LastId, and stop when LastId is null or the page has fewer
            // than PageSize rows. Example: pages of 1000, 1000 and 340 rows give three calls and
            // 2340 rows.
            var result = true;
            // Starting at 0 rather than null makes the first request an explicit zero offset. The
            // set-meal downloads start at null instead.
            decimal? id = 0;
            // The list collects rows across pages and is written to the store only once, after the
            // loop.
            var posFoodPicDef =new List<PosFoodPicDef>();
            // Whenever this test is reached, id has a value. The body breaks as soon as LastId is
            // null, before control can return here.
            while (id.HasValue)
            {
                // The call returns the page status, and through the callback it hands over rows.
                // The callback closes over the local list, so rows from every page land in one
                // place.
                var serviceResult = _basicDataPackageService.GetPosFoodPicDefPackage(id, (item) =>
                {
                    // AddRange keeps the order in which pages arrive. Rows repeated across pages
                    // are kept as given.
                    posFoodPicDef.AddRange(item);
                });
                // A failed page empties everything gathered so far. The count check further down
                // then leaves the local table as it was instead of writing a partial set.
                if (!serviceResult.IsSucceed )
                {
                    posFoodPicDef.Clear();
                }
                // LastId is read even after a failed page, so the Entity must be non-null on
                // failure too.
                id = serviceResult.Entity.LastId;
                // A page with no LastId ends paging with result still true, even if IsSucceed was
                // false. A failed first page like that returns true and stores nothing, because
                // the list was just cleared.
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // Exactly 1000 rows counts as a full page. 999 rows with a LastId ends paging as
                // if it were the last page.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    // A full, successful page sends control back to fetch from the new id.
                    // Example: 1000 rows with LastId 1000 make the next request send 1000 as its
                    // offset.
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    // A full page that failed sets false. The list was already cleared, so nothing
                    // is stored, and a chain caller stops at this step.
                    result = false;
                }
                // Short pages and failed full pages both end up here and leave the loop.
                break;
            }
            // Local data is replaced only when at least one row arrived. An empty server result
            // keeps the old rows.
            if (posFoodPicDef.Count() > 0)
            {
                // Remove comes before add so the table holds only the new download. Swapping them
                // would wipe the rows just added.
                _posFoodPicDefService.RemoveAllData();
                // AddPosFoodPicDef receives the whole gathered list in one call.
                _posFoodPicDefService.AddPosFoodPicDef(posFoodPicDef);
            }
            // True unless a failed full page was seen. A short failed page still ends with true
            // and stores nothing.
            return result;
        }
        /// <summary>
        ///     下载消费组资料
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadTsGroupsPackage()
        {
            // Same paging pattern as DownloadPosFoodPicDefPackage, for consumption groups.
            var result = true;
            decimal? id = 0;
            var tsGroups =new List<TsGroups>();
            while (id.HasValue)
            {
                // Each consumption-group request sends the LastId reported by the previous page,
                // starting from 0.
                var serviceResult = _basicDataPackageService.GetTsGroupsPackage(id, (item) =>
                {
                    tsGroups.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    tsGroups.Clear();
                }
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // An empty server result leaves the old groups in place and still returns true when no
            // full page failed.
            if (tsGroups.Count() > 0)
            {
                _tsGroupsService.RemoveAllData();
                // Download calls this right after the POS parameter step. DownLoadUpdateData calls
                // it last.
                _tsGroupsService.AddTsGroups(tsGroups);
            }
            return result;
        }
        /// <summary>
        ///     下载招待说明
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadSoluDetailPackage()
        {
            // Same paging pattern, for hospitality notes.
            var result = true;
            decimal? id = 0;
            var soluDetail =new List<SoluDetail>();
            while (id.HasValue)
            {
                // Hospitality notes use the same offset rule: 0 first, then each page's LastId.
                var serviceResult = _basicDataPackageService.GetSoluDetailPackage(id, (item) =>
                {
                    soluDetail.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    soluDetail.Clear();
                }
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // Example: 30 notes in one page with a LastId is a short page, so one call is made and
            // all 30 replace the local table.
            if (soluDetail.Count() > 0)
            {
                _soluDetailService.RemoveAllData();
                _soluDetailService.AddSoluDetail(soluDetail);
            }
            // The result reflects only whether a full page failed, not how many notes were stored.
            return result;
        }

        /// <summary>
        ///     下载会员信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadMbInfoPackage()
        {
            // Same paging pattern, for members. This replaces every local member row, including
            // ones not yet uploaded.
            var result = true;
            decimal? id = 0;
            var mbInfo =new List<PosMbInfo>();
            while (id.HasValue)
            {
                // Members are fetched page by page from offset 0, and each page's rows are added
                // to mbInfo through the callback.
                var serviceResult = _basicDataPackageService.GetPosMbInfoPackage(id, (item) =>
                {
                    mbInfo.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    // If a later page fails, members gathered from earlier pages are dropped too,
                    // so a partial member set is never written.
                    mbInfo.Clear();
                }
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (mbInfo.Count() > 0)
            {
                // RemoveAllData runs only after the full set is in memory, so a failure during
                // paging never empties the member table.
                _mbFenviZa.RemoveAllData();
                _mbFenviZa.AddMbInfo(mbInfo);
            }
            // Both Download and DownLoadUpdateData stop their chains at this step when it returns
            // false.
            return result;
        }

        /// <summary>
        ///     下载系统参数
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadTSSysInfoPackage()
        {
            // Same paging pattern, for system parameters.
            var result = true;
            decimal? id = 0;
            var tsSysInfo = new List<TSSysInfo>();
            while (id.HasValue)
            {
                // System parameters come back as pages of TSSysInfo, offset by the previous
                // LastId.
                var serviceResult = _basicDataPackageService.GetTSSysInfoPackage(id, (item) =>
                {
                    tsSysInfo.AddRange(item);
                });
                if (!serviceResult.IsSucceed)
                {
                    tsSysInfo.Clear();
                }
                // The next offset is taken from this page even when the page failed, so the loop
                // may continue past a failure only if the page was full and reported success.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // Parameters are replaced as a whole set. An empty download leaves the stored
            // parameters unchanged.
            if (tsSysInfo.Count() > 0)
            {
                _tsSysFenviZa.RemoveAllData();
                _tsSysFenviZa.AddTSSysInfo(tsSysInfo);
            }
            // In Download this is the step after consumption groups, and in DownLoadUpdateData it
            // comes before them.
            return result;
        }

        /// <summary>
        ///     下载代码参数
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadCodeInfoPackage()
        {
            // Same paging pattern, for code parameters.
            var result = true;
            decimal? id = 0;
            var codeInfo =new List<CodeInfo>();
            while (id.HasValue)
            {
                // Code parameters are gathered from offset 0 and replaced only after the last
                // page.
                var serviceResult = _basicDataPackageService.GetCodeInfoPackage(id, (item) =>
                {
                    codeInfo.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    codeInfo.Clear();
                }
                // Example: pages of 1000 and 1000 rows followed by a page with no LastId make
                // three calls, and every row gathered goes into the table.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (codeInfo.Count() > 0)
            {
                // The table is emptied only when at least one code row is in hand, so a failed
                // download keeps the current codes.
                _codeFenviZa.RemoveAllData();
                _codeFenviZa.AddCodeInfo(codeInfo);
            }
            
            // A true result with an empty list means the server sent no rows, or a short page
            // failed and cleared them.
            return result;
        }
        /// <summary>
        ///     下载基础数据POS参数配置
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadTsPosInfoPackage()
        {
            // Same paging pattern, but the rows are added without clearing the table first. How
            // duplicates are handled is up to AddTsPosInfos.
            var result = true;
            decimal? id = 0;
            var models =new List<TsPosInfo>();
            while (id.HasValue)
            {
                // POS parameter rows are gathered exactly as in the other paged steps.
                var serviceResult = _basicDataPackageService.GetTsPosInfoPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // A failed page clears the list first, so the add below never receives rows from a
                // run that saw a failure before its end.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Download and DownLoadUpdateData both reach this step at 90, and each run hands
                // the full server set to AddTsPosInfos again.
                _tsPosFenviZa.AddTsPosInfos(models);
            }
            // The result does not reflect what AddTsPosInfos did with the rows.
            return result;
        }
        /// <summary>
        ///     下载折扣方案资料
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadScInfoPackagePackage()
        {
            // Same paging pattern, for discount schemes.
            var result = true;
            decimal? id = 0;
            var models =new List<ScInfo>();
            while (id.HasValue)
            {
                // Discount schemes are requested from offset 0 and then from each page's LastId.
                var serviceResult = _basicDataPackageService.GetScInfoPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: a first page of 1000 rows that failed but carries a LastId gives result
                // false, and the scheme table is left as it was.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {

                // Old schemes are removed only when new ones arrived, keeping the remove and the
                // add together.
                _scFenviZa.RemoveAllData();
                _scFenviZa.AddScInfos(models);
            }

            // In both chains a false here skips special prices, set meals and the system steps.
            return result;
        }

        /// <summary>
        ///     下载做法
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadTasteReasonPackagePackage()
        {
            // Same paging pattern, for cooking methods.
            var result = true;
            decimal? id = 0;
            var tasteReasonInfos =new List<TasteReason>();
            while (id.HasValue)
            {
                // Cooking methods are collected in tasteReasonInfos across pages.
                var serviceResult = _basicDataPackageService.GetTasteReasonPackage(id, (item) =>
                {
                    tasteReasonInfos.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    tasteReasonInfos.Clear();
                }
                // LastId both advances the offset and decides whether another request is made.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (tasteReasonInfos.Count() > 0)
            {
                // The method table is replaced only after paging ends, so readers see either the
                // old set or the new one from this class.
                _tasteReasonService.RemoveAllData();
                _tasteReasonService.AddTasteReason(tasteReasonInfos);
            }
            // Runs before the category step, which needs this one to return true.
            return result;
        }

        /// <summary>
        ///     下载备注
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadTasteReasonCatPackagePackage()
        {
            // Same paging pattern, for method and remark categories.
            var result = true;
            decimal? id = 0;
            var tasteReasonCatInfos =new List<TasteReasonCat>();
            while (id.HasValue)
            {
                // Method and remark categories follow the cooking methods in both chains.
                var serviceResult = _basicDataPackageService.GetTasteReasonCatPackage(id, (item) =>
                {
                    tasteReasonCatInfos.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    tasteReasonCatInfos.Clear();
                }
                // Example: one page of 8 categories with a LastId is short, so the loop ends after
                // one call and 8 rows are stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (tasteReasonCatInfos.Count() > 0)
            {
                // The category table is cleared only when at least one category arrived.
                _tasteReasonCatService.RemoveAllData();
                _tasteReasonCatService.AddTasteReasonCat(tasteReasonCatInfos);
            }
            // A false here stops the chain before any member data is fetched.
            return result;
        }
                
        /// <summary>
        ///     下载支付方式信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPaymentPackagePackage()
        {
            // Same paging pattern, for payment types.
            var result = true;
            decimal? id = 0;
            var models =new List<Payment>();
            while (id.HasValue)
            {
                // Payment types are gathered from offset 0 and then from each page's LastId.
                var serviceResult = _basicDataPackageService.GetPaymentPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // A page without LastId ends the loop right after this assignment, with the rows
                // gathered so far kept.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Existing payment types are removed only when new ones arrived, so an empty
                // response keeps the current types.
                _paymentService.RemoveAllData();
                _paymentService.AddPayment(models);
            }
            // Reported under 68 in both chains.
            return result;
        }

        /// <summary>
        ///     下载餐饮类信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodBCatPackage()
        {
            // Same paging pattern, for dish main categories.
            var result = true;
            decimal? id = 0;
            var models = new List<FoodBCat>();
            while (id.HasValue)
            {
                // Main dish categories are collected across pages into models.
                var serviceResult = _basicDataPackageService.GetFoodBCatPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: a first page of 1000 rows and a second of 200 rows make two calls, and
                // 1200 categories are stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Old main categories are removed only after paging finished with rows in hand.
                _foodBCatService.RemoveAllData();
                _foodBCatService.AddFoodBCat(models);
            }

            // True unless a failed full page was seen.
            return result;
        }
        /// <summary>
        ///     下载品项中类资料
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodSCatPackage()
        {
            // Same paging pattern, for dish sub-categories.
            var result = true;
            decimal? id = 0;
            var models =new List<FoodSCat>();
            while (id.HasValue)
            {
                // Sub-categories use the same offset sequence as the main categories, starting at
                // 0.
                var serviceResult = _basicDataPackageService.GetFoodSCatPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // A failed page also moves the offset forward, but the loop continues only after a
                // full, successful page.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Sub-categories are replaced as a whole set, separately from the main categories.
                _foodSCatService.RemoveAllData();
                _foodSCatService.AddFoodSCat(models);
            }

            // A false here skips units, sizes and taste links.
            return result;
        }
        
        /// <summary>
        ///     下载品项信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodInfoPackage()
        {
            // Same paging pattern, for dishes.
            var result = true;
            decimal? id = 0;
            var models =new List<FoodInfo>();
            while (id.HasValue)
            {
                // Dishes are the first food step in both chains and are fetched from offset 0.
                var serviceResult = _basicDataPackageService.GetFoodInfoPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: 2500 dishes served as 1000, 1000 and 500 rows make three calls. The
                // third, short page ends the loop.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // The dish table is cleared only after every page arrived, so a mid-run failure
                // keeps the previous dishes.
                _foodFenviZa.RemoveAllData();
                _foodFenviZa.AddFoodInfo(models);
            }

            // A false here stops the chain before any category is fetched.
            return result;
        }

        /// <summary>
        ///     下载品项规格信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodItemSizePackage()
        {
            // Same paging pattern, for dish sizes.
            var result = true;
            decimal? id = 0;
            var models =new List<FoodItemSize>();
            while (id.HasValue)
            {
                // Sizes are gathered page by page like the dishes they belong to.
                var serviceResult = _basicDataPackageService.GetFoodItemSizePackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // A page that failed still supplies the next offset, but a failed full page ends
                // the loop with false.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Size rows are replaced independently of the dish table replaced earlier in the
                // chain.
                _foodItemSizeService.RemoveAllData();
                _foodItemSizeService.AddFoodItemSize(models);
            }

            // True when no failed full page was seen.
            return result;
        }

        /// <summary>
        ///     下载品项做法关系
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodTastePackage()
        {
            // Same paging pattern, for dish-to-taste links.
            var result = true;
            decimal? id = 0;
            var models =new List<FoodTaste>();
            while (id.HasValue)
            {
                // Taste links are the last food step and are fetched from offset 0.
                var serviceResult = _basicDataPackageService.GetFoodTastePackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: a single page of 40 links with no LastId ends the loop at once, and the
                // 40 links are stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Links are replaced only after all pages arrived. AddFoodTastes receives them in
                // one call.
                _foodTasteService.RemoveAllData();
                _foodTasteService.AddFoodTastes(models);
            }

            // A false here skips both cooking-method steps.
            return result;
        }

        /// <summary>
        ///     下载交易流水信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosTranPayPackage()
        {
            // The parameterless variant passes no offset or callback, so this method stores
            // nothing itself. It repeats the call while a full page comes back with a LastId, and
            // returns true whenever the loop exits through a break.
            var result = true;
            // Each call takes no offset, so every repeat sends the same request. Any paging is
            // left to the package service.
            while (true)
            {
                // The result is read without a null check, so the service must always return an
                // object with a non-null Entity.
                var serviceResult = _basicDataPackageService.GetPosTranPayPackage();
                // A page without LastId ends the loop with true, even if IsSucceed was false.
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // IsSucceed is checked only inside the full-page branch. A failed short page
                // therefore also returns true.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    // A full page that failed is the only case that returns false.
                    result = false;
                }
                break;
            }
            // Nothing is stored by this method, so true says nothing about how many rows reached
            // the local store.
            return result;
        }
        /// <summary>
        ///     下载交易流水信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosTranFlowPackage()
        {
            // Parameterless variant. It stores nothing here and repeats only while a full page
            // with a LastId is returned.
            var result = true;
            while (true)
            {
                // Same shape as the pay variant. Each repeat sends the same parameterless request.
                var serviceResult = _basicDataPackageService.GetPosTranflowPackage();
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // Example: a full page of 1000 rows with a LastId and success repeats the call. A
                // page of 600 rows ends it with true.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // The result is decided only by the last page's LastId, row count and success flag.
            return result;
        }
        /// <summary>
        ///     下载菜单交易付款
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosTranPayHDPackage()
        {
            // Parameterless variant. Download calls it right after the flow HD download.
            var result = true;
            while (true)
            {
                // Called by Download only after the flow HD step returned true.
                var serviceResult = _basicDataPackageService.GetPosTranPayHDPackage();
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // Repeats only while full, successful pages with a LastId keep coming back.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // A false here stops Download before any food step runs.
            return result;
        }
        /// <summary>
        ///     下载菜单交易流水
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosTranFlowHDPackage()
        {
            // Parameterless variant. Download calls it before the pay HD download.
            var result = true;
            while (true)
            {
                // First of the two HD calls in Download, reported under 28.
                var serviceResult = _basicDataPackageService.GetPosTranFlowHDPackage();
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // A failed full page ends the loop with false, and the pay HD step is then
                // skipped.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // A true result only means no failed full page was seen.
            return result;
        }
     
        /// <summary>
        ///     下载桌台类信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosDeskCatPackage()
        {
            // Same paging pattern, for desk categories.
            var result = true;
            decimal? id = 0;
            var models =new List<PosDeskCat>();
            while (id.HasValue)
            {
                // Desk categories are gathered from offset 0 like the other paged tables.
                var serviceResult = _basicDataPackageService.GetPosDeskCatPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: a first page of 15 categories with a LastId is short, so the loop stops
                // after one call and 15 rows are stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // The category table is replaced independently of the desk table, which goes
                // through SetPosDeskInfo.
                _posDeskCatService.RemoveAllData();
                _posDeskCatService.AddPosDeskCat(models);
            }

            // In Download this step follows desks, and in DownLoadUpdateData it precedes them.
            return result;
        }
        /// <summary>
        ///     下载会员操作日志
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadMbInfoLogPackage()
        {
            // Parameterless variant for member logs. Download calls it last.
            var result = true;
            while (true)
            {
                // Member logs are fetched without an offset or a callback, so no rows reach a
                // store through this class.
                var serviceResult = _basicDataPackageService.GetPosMbInfoLogPackage();
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // Repeats while full, successful pages with a LastId come back.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // This is the last result computed in Download, and it becomes Download's return
            // value.
            return result;
        }
        /// <summary>
        ///     下载会员类别
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadMbTypePackage()
        {
            // The loop runs on true rather than on id. Paging is decided by the page's own LastId
            // and row count.
            var result = true;
            // The offset starts at 0 and is reassigned from every page, but only the breaks below
            // end the loop.
            decimal? id = 0;
            var models = new List<MbType>();
            while (true)
            {
                // Member types are appended to models through the callback for each page.
                var serviceResult = _basicDataPackageService.GetPosMbTypePackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Unlike the id-driven loops, no loop test reads id. It only carries the next
                // offset into the request.
                id = serviceResult.Entity.LastId;
                // The page's LastId sets the next offset and, with its row count, chooses whether
                // to fetch again.
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Member types are replaced after paging, so old types survive a failed or empty
                // download.
                _mbTypeService.RemoveAllData();
                _mbTypeService.AddMbType(models);
            }

            // A false here skips the card download in both chains.
            return result;
        }

        /// <summary>
        ///     下载会员卡资料
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadMbCardPackage()
        {
            // Same paging pattern, for member cards. This replaces every local card row.
            var result = true;
            decimal? id = 0;
            var mbCard =new List<MbCard>();
            while (id.HasValue)
            {                
                // Member cards are gathered from offset 0 through each page's LastId.
                var serviceResult = _basicDataPackageService.GetPosMbCardPackage(id, (item) =>
                {
                    mbCard.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    mbCard.Clear();
                }
                // Example: 1000 cards and then 1000 more with a LastId, followed by a page with no
                // LastId, make three requests.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (mbCard.Count() > 0)
            {
                // Old cards are removed only when new ones are in memory, so a failed run keeps
                // the current cards.
                _mbCardService.RemoveAllData();
                _mbCardService.AddMbCard(mbCard);
            }
            // True unless a failed full page was seen.
            return result;
        }

        /// <summary>
        ///     下载品项套餐
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodSuitPackage()
        {
            // The first request sends a null offset instead of 0. The loop ends only through its
            // breaks.
            var result = true;
            decimal? id = null;
            var suit =new List<FoodSuit>();
            while (true)
            {
                // After the first page, id holds the previous LastId, so only the opening request
                // differs from the other paged downloads.
                var serviceResult = _basicDataPackageService.GetFoodSuitPackage(id, (item) =>
                {
                    suit.AddRange(item);
                });
                if (!serviceResult.IsSucceed)
                {
                    suit.Clear();
                }
                // Example: one page of 25 set meals with no LastId ends the loop after a single
                // call, and the 25 rows are stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (suit.Count() > 0)
            {
                // Set meals are replaced as a whole set after the last page.
                _foodSuitService.RemoveAllData();
                _foodSuitService.AddFoodSuits(suit);
            }
            // A false here skips the set-meal extra table.
            return result;
        }
        /// <summary>
        ///     下载品项套餐附表
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadFoodSuitExtPackage()
        {
            // Same as the set-meal download: null first offset and a loop on true.
            var result = true;
            decimal? id = null;
            var suitExt =new List<FoodSuitExt>();
            while (true)
            {
                // Requests follow the same null-first offset sequence as the main set-meal
                // download.
                var serviceResult = _basicDataPackageService.GetFoodSuitExtPackage(id, (item) =>
                {
                    suitExt.AddRange(item);
                });
                if (!serviceResult.IsSucceed)
                {
                    suitExt.Clear();
                }
                // A failed page clears suitExt, and a failed full page then ends the loop with
                // false.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (suitExt.Count() > 0)
            {
                // Extra set-meal rows are replaced separately from the set meals stored by the
                // previous step.
                _foodSuitExtService.RemoveAllData();
                _foodSuitExtService.AddFoodSuitExt(suitExt);
            }
            // A false here skips the POS parameter and system steps in both chains.
            return result;
        }

        /// <summary>
        ///     下载会员卡流水
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadMbCardFlowPackage()
        {
            // Parameterless variant for card flows.
            var result = true;
            while (true)
            {
                // Card flows are requested without an offset or callback and are not stored by
                // this class.
                var serviceResult = _basicDataPackageService.GetPosMbCardFlowPackage();
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                // Only a failed full page turns the result false.
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            // A false here stops Download before the member-log step.
            return result;
        }

        /// <summary>
        /// 下载操作员信息
        /// </summary>
        /// <returns></returns>
        public bool DownloadUserPackage()
        {
            // Same paging pattern, for operators. This is the first step of Download.
            var result = true;
            decimal? id = 0;
            var models = new List<User>();
            while (id.HasValue)
            {
                // Operators are collected into models through the callback, page by page from
                // offset 0.
                var serviceResult = _basicDataPackageService.GetUserPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: one page of 12 operators with a LastId is short, so the loop breaks
                // after the first call and stores 12 operators.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // Operators are removed only when new ones arrived, so a failed first step keeps
                // the existing operators.
                _userService.RemoveAllData();
                _userService.AddUser(models);
            }
            // A false here stops Download before any room data is fetched.
            return result;
        }

        /// <summary>
        ///     下载单位
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadUnitPackage()
        {
            // Same paging pattern, for units.
            var result = true;
            decimal? id = 0;
            var models =new List<Unit>();
            while (id.HasValue)
            {
                var serviceResult = _basicDataPackageService.GetUnitPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                _unitService.RemoveAllData();
                _unitService.AddUnit(models);
            }
            return result;
        }

        /// <summary>
        ///     下载桌台信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosRoomInfoPackage()
        {
            // Same paging pattern, for rooms. This is the first step of DownLoadUpdateData.
            var result = true;
            decimal? id = 0;
            var models =new List<PosRoomInfo>();
            while (id.HasValue)
            {
                // Rooms are gathered from offset 0 through each page's LastId.
                var serviceResult = _basicDataPackageService.GetPosRoomInfoPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // A page that failed still moves the offset forward, but the loop continues only
                // on a full, successful page.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // The room table is cleared only once the whole set is in memory.
                _posRoomFenviZa.RemoveAllData();
                _posRoomFenviZa.AddPosRoomInfo(models);
            }
            // Download calls this second, after operators.
            return result;
        }
        /// <summary>
        ///     下载出品口
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadKitPrtInfoPackage()
        {
            // Same paging pattern, for kitchen printers.
            var result = true;
            decimal? id = 0;
            var models = new List<KitPrtInfo>();
            while (id.HasValue)
            {
                // Kitchen printers are collected across pages into models.
                var serviceResult = _basicDataPackageService.GetKitPrtInfoPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: a first page of 6 printers with no LastId ends paging at once, and 6
                // rows are stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // The printer table is replaced only when at least one printer arrived.
                _kitPrtFenviZa.RemoveAllData();
                _kitPrtFenviZa.AddKitPrtInfo(models);
            }
            // A false here skips the discount-scheme step.
            return result;
        }
        /// <summary>
        ///     下载付款方式信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosBillPackage()
        {
            // Same paging pattern, for bill/printer settings.
            var result = true;
            decimal? id = 0;
            var models = new List<PosBill>();
            while (id.HasValue)
            {
                // Bill settings are gathered page by page from offset 0.
                var serviceResult = _basicDataPackageService.GetPosBillPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // A failed full page ends paging with false. A failed short page ends it with true
                // and an empty list.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {

                // Old bill rows are removed only after new ones are in memory.
                _posBillService.RemoveAllData();
                _posBillService.AddPosBillInfo(models);
            }

            // Reported under 78 in both chains, ahead of the kitchen printers.
            return result;
        }
        /// <summary>
        ///     下载特价
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadSpPricePackage()
        {
            // Same paging pattern, for special prices.
            var result = true;
            decimal? id = 0;
            var models = new List<SpPrice>();
            while (id.HasValue)
            {
                // Special prices are fetched from offset 0 and then from each page's LastId.
                var serviceResult = _basicDataPackageService.GetSpPricePackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: pages of 1000 and 350 rows make two calls, and 1350 special prices are
                // stored.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                // The special-price table is replaced as a whole set after paging.
                _spPriceService.RemoveAllData();
                _spPriceService.AddSpPrice(models);
            }
            // The only step under 83. A false here skips both set-meal steps.
            return result;
        }
        /// <summary>
        ///     下载桌位信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool DownloadPosDeskInfoPackage()
        {
            // Same paging pattern. Storing goes through SetPosDeskInfo with no separate clear
            // here.
            var result = true;
            decimal? id = 0;
            var models = new List<PosDeskInfo>();
            while (id.HasValue)
            {
                // Desks are gathered through the callback from offset 0.
                var serviceResult = _basicDataPackageService.GetPosDeskInfoPackage(id, (item) =>
                {
                    models.AddRange(item);
                });
                if (!serviceResult.IsSucceed )
                {
                    models.Clear();
                }
                // Example: a full page of 1000 desks that failed, with a LastId, gives false, and
                // SetPosDeskInfo is not called.
                id = serviceResult.Entity.LastId;
                if (!serviceResult.Entity.LastId.HasValue)
                {
                    break;
                }
                if (serviceResult.Entity.Data.Count() >= PageSize)
                {
                    if (serviceResult != null && serviceResult.IsSucceed)
                    {
                        continue;
                    }
                    result = false;
                }
                break;
            }
            if (models.Count() > 0)
            {
                 // Any clearing or merging of desk data is left to SetPosDeskInfo.
                 _posDeskFenviZa.SetPosDeskInfo(models);
            }
            // True unless a failed full page was seen, whatever SetPosDeskInfo did with the rows.
            return result;
        }

        #endregion

        #region 更新服务器数据

        /// <summary>
        ///     上传交易和支付记录
        /// </summary>
        public void UpPayRecord()
        {
            // This endless worker uploads pending pay records and then tran logs, and repeats
            // every 30 seconds. It is meant for its own thread.
            while (true)
            {
                // Reset each round. It holds the flow number in progress so the catch can mark it
                // as failed.
                var flowNo = "";
                // Everything in a round, pay records and tran logs alike, sits in this one try, so
                // any exception ends the round early.
                try
                {
                    // Size 1000 with no Index asks for the first page of pay flow numbers still to
                    // send. PageCount bounds the follow-up loop.
                    var result = _posTranpayService.GetUpPosTranPayFlowNos(new QueryParams { Size = PageSize });
                    // flowNo is updated inside RequestPayRecord before each record's calls, so
                    // after an exception it still holds the number being worked on.
                    RequestPayRecord(result.Items, ref flowNo);
                    // Page 1 comes from the call without Index, and the loop continues from 2
                    // while index < PageCount. Example: with PageCount 3, pages 1 and 2 are sent.
                    for (var index = 2; index < result.PageCount; index++)
                    {
                        // Each follow-up request differs only by Index, starting at 2.
                        result = _posTranpayService.GetUpPosTranPayFlowNos(new QueryParams { Size = PageSize, Index = index });
                        // The same flowNo variable is passed again, so it always names the latest
                        // record started in this round.
                        RequestPayRecord(result.Items, ref flowNo);
                    }
                    // Tran logs go up after all pay pages in the same round and share flowNo, so
                    // an exception in either lands in the same catch.
                    UpTranLog(ref flowNo);
                    // The 30-second pause happens only after a round with no exception.
                    System.Threading.Thread.Sleep(30*1000);
                }
                catch (Exception exception)
                {
                    // An empty flowNo is pushed if the failure came before any record. The Request
                    // methods skip pushing back empty values after a pop.
                    Fails.Push(flowNo);
                    // The message carries no flow number. The number itself goes only onto Fails.
                    Log.Write(string.Format("上传餐饮支付数据出错"), MessageType.Error, GetType(), exception);
                    // The error pause is 60 seconds, twice the normal gap, before the next round
                    // queries again.
                    System.Threading.Thread.Sleep(60*1000);
                    // After a 60-second pause the loop starts the next round.
                    continue;
                }
            }
        }
        /// <summary>
        ///     上传储值卡流水
        /// </summary>
        public void UpMbCardFlow()
        {
            // Card-flow worker. After the flows, each round uploads member logs, members, POS
            // parameters and cards, then sleeps 120 seconds.
            while (true)
            {                
                // id stays 0 until RequestCardFlows starts a record. An early failure therefore
                // pushes 0, which the pop side never pushes back.
                var id = 0;
                try
                {
                    // The first page of pending card-flow ids is requested without an Index.
                    var result = _mbCardFlowService.GetMbCardFlows(new QueryParams { Size = PageSize });
                    // Card flows go before member logs, members, POS parameters and cards in each
                    // round.
                    RequestCardFlows(result.Items, ref id);
                    // Example: a PageCount of 1 skips this loop, and a PageCount of 4 adds
                    // requests for pages 2 and 3.
                    for (var index = 2; index < result.PageCount; index++)
                    {
                        result = _mbCardFlowService.GetMbCardFlows(new QueryParams { Size = PageSize, Index = index });
                        RequestCardFlows(result.Items, ref id);
                    }
                    // UpMbInfoLog, UpMbInfo and UpMbCard catch their own errors, so a failure in
                    // them does not reach the catch below. UpTsPosInfo has no catch, so its errors
                    // do.
                    UpMbInfoLog();
                    UpMbInfo();
                    UpTsPosInfo();
                    UpMbCard();
                    // The 120-second pause follows a full round. An exception thrown before it
                    // skips the pause and takes the 60-second path.
                    Thread.Sleep(120*1000);
                }
                catch (Exception exception)
                {
                    // On an exception from UpTsPosInfo, id still holds the last card-flow id set
                    // in this round, so that is the value pushed here.
                    cardFlows.Push(id);
                    Log.Write(string.Format("上传会员充值数据出错"), MessageType.Error, GetType(), exception);
                    // The round restarts after 60 seconds and queries card flows from the first
                    // page again.
                    System.Threading.Thread.Sleep(60*1000);
                    continue;
                }
            }
        }
        /// <summary>
        ///     上传会员操作日志
        /// </summary>
        public void UpMbInfoLog()
        {
            // Runs one pass only and swallows its own errors. It is driven from UpMbCardFlow.
            var id = 0;
            // id stays 0 if the query itself throws, and 0 is never pushed back by the pop side.
            try
            {
                // The first page of pending member-log ids is requested without an Index.
                var result = _mbInfoLogService.GetMbInfoLog(new QueryParams { Size = PageSize });
                RequestMbInfoLog(result.Items, ref id);
                // Pages after the first start at Index 2 and stop before PageCount.
                for (var index = 2; index < result.PageCount; index++)
                {
                    result = _mbInfoLogService.GetMbInfoLog(new QueryParams { Size = PageSize, Index = index });
                    RequestMbInfoLog(result.Items, ref id);
                }
            }
            catch (Exception exception)
            {
                // Pushing the id in progress lets the next RequestMbInfoLog pass skip that log
                // once, if it is still on top of the stack when that log is reached.
                mbInfoLogs.Push(id);
                // The error is only logged and not rethrown, so UpMbCardFlow goes on to members,
                // POS parameters and cards.
                Log.Write(string.Format("上传会员日志数据出错"), MessageType.Error, GetType(), exception);
            }
        }


        /// <summary>
        ///     上传开关班日志
        /// </summary>
        public void UpShiftRecord()
        {
            // Shift worker. It uploads pending shifts every 120 seconds and starts the next round
            // after a 60-second pause on error.
            while (true)
            {
                // Reset every round, so a failure before RequestShift starts a record pushes an
                // empty string, which RequestShift never pushes back.
                var flowNo = "";
                try
                {
                     // All pending shifts are sent in one call, and the flow number in progress
                     // comes back through flowNo.
                     UpShift(ref flowNo);
                    // Shifts are checked every 120 seconds after a round with no exception.
                    Thread.Sleep(120 * 1000);
                }
                catch (Exception exception)
                {
                    // The failed shift number goes onto ShiftFails, which only RequestShift pops.
                    ShiftFails.Push(flowNo);
                    Log.Write(string.Format("上传开交班数据出错"), MessageType.Error, GetType(), exception);
                    // After 60 seconds the loop queries pending shifts again from the first page.
                    System.Threading.Thread.Sleep(60 * 1000);
                    continue;
                }
            }
        }
        /// <summary>
        ///     上传基础数据POS参数配置
        /// </summary>
        public void UpTsPosInfo()
        {
            // Has no try/catch. Exceptions go to the caller, which is UpMbCardFlow.
            var id = 0;
            // id stays 0 if this query throws, and the exception then reaches UpMbCardFlow's
            // catch.
            var result = _tsPosFenviZa.GetUpTsPosInfos(new QueryParams { Size = PageSize });
            // RequestTsPosInfo sets id before each upload, but that id is not pushed anywhere,
            // because this method has no catch.
            RequestTsPosInfo(result.Items, ref id);
            // Example: a PageCount of 2 skips this loop, so only the first page of POS parameters
            // is sent.
            for (var index = 2; index < result.PageCount; index++)
            {
                result = _tsPosFenviZa.GetUpTsPosInfos(new QueryParams { Size = PageSize, Index = index });
                RequestTsPosInfo(result.Items, ref id);
            }
        }
        /// <summary>
        ///     上传交易记录
        /// </summary>
        public void UpTranLog(ref string flowNo)
        {
            // flowNo is passed by ref so a tran-log failure is recorded under the flow number in
            // progress. It shares the Fails stack with pay records.
            var result = _tranLogServie.GetUpPosTranPayFlowNos(new QueryParams { Size = PageSize });
            // Tran logs are grouped by flow number, and each number is sent with all of its rows.
            RequestTranLog(result.Items, ref flowNo);
            // Pages after the first start at Index 2, as in the pay-record loop.
            for (var index = 2; index < result.PageCount; index++)
            {
                result = _tranLogServie.GetUpPosTranPayFlowNos(new QueryParams { Size = PageSize, Index = index });
                // flowNo is passed on again so an exception names the latest flow number started.
                RequestTranLog(result.Items, ref flowNo);
            }
        }


        /// <summary>
        ///     上传开交班
        /// </summary>
        public void UpShift(ref string flowNo)
        {
            // Page 1 comes without Index, and then pages 2 up to PageCount minus 1 follow.
            var result = _shiftService.GetShiftByFlowNos(new QueryParams { Size = PageSize});
             // Each flow number on the page is sent on its own request in RequestShift.
             RequestShift(result.Items, ref flowNo);
             // Example: a PageCount of 3 gives requests for the first page and for Index 2.
             for (var index = 2; index < result.PageCount; index++)
             {
                 result = _shiftService.GetShiftByFlowNos(new QueryParams { Size = PageSize, Index = index});
                 // The same flowNo variable travels through every page, so the catch sees the
                 // latest number started.
                 RequestShift(result.Items, ref flowNo);
             }
        }

        #region 请求

        /// <summary>
        /// 上传交班信息
        /// </summary>
        /// <param name="flowNos"></param>
        /// <param name="flowNo"></param>
        public void RequestShift(List<string> flowNos, ref string flowNo)
        {
            // Pops one failed key per record. A match skips this record for this pass only,
            // because the popped key is not pushed back. A non-matching key goes back on the
            // stack.
            foreach (var r in flowNos)
            {
                // TryPop leaves f null when ShiftFails is empty. Null matches no flow number and
                // is not pushed back.
                string f;
                ShiftFails.TryPop(out f);
                // Only the top of the stack is ever compared. It is popped and pushed back for
                // each record, so with A under B on the stack, only B can cause a skip in this
                // pass.
                if (f == r) continue;
                if (!string.IsNullOrEmpty(f))
                {
                    // Pushing back right after the pop keeps the stack the same size for each
                    // record that does not match.
                    ShiftFails.Push(f);
                }
                // Set before the calls so an exception leaves this flow number for the caller's
                // catch.
                flowNo = r;
                // The lookup must return at least one shift, because ConvertShift reads fields of
                // the first one without a null check. An exception here reaches UpShiftRecord's
                // catch with flowNo already set to r.
                var shift =_shiftService.GetShiftByFlowNos(r);
                // Only the first shift found for the flow number is converted and sent.
                var result = _basicDataPackageService.UpLoadShift(ConvertShift(shift.FirstOrDefault()));
                // The server's answer decides whether the local shift is marked. A thrown
                // exception skips both the log and the mark.
                if (!result.IsSucceed)
                {
                    // Only the first shift supplies the account and warehouse for the log text.
                    var shift1 = shift.FirstOrDefault();
                    // The log names account, warehouse and flow number together with the server's
                    // message.
                    Log.Write(string.Format("上传交开班数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , shift1.Account
                        , shift1.WarehouseID
                        , r
                        , result.Message)
                        , MessageType.Error);
                    // A rejected upload is only logged. The record stays unmarked and is queried
                    // again next round.
                    continue;
                }              
                // The record is marked uploaded only after the server accepts it.
                _shiftService.SetUpPloadByFlowNos(r);
            }
        }

        /// <summary>
        /// 上传会员
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="id"></param>
        public void RequestMbInfo(List<int> ids, ref int id)
        {
            // Same skip-once rule on the mbInfos stack. Only ids above zero are pushed back.
            foreach (var r in ids)
            {
                // When mbInfos is empty, TryPop leaves f at 0, and 0 is never pushed back.
                int f;
                mbInfos.TryPop(out f);
                // A match consumes the top id, so the member is skipped in this pass and attempted
                // again in the next.
                if (f == r) continue;
                if (f > 0)
                {
                    // Only positive ids go back on the stack, which drops the 0 placeholders
                    // pushed after failures with no record in progress.
                    mbInfos.Push(f);
                }
                // Set before the lookup so that UpMbInfo's catch receives this id if anything
                // below throws.
                id = r;
                // The member is read fresh by id for each entry in the page.
                var mbInfo = _mbFenviZa.GetMbInfoById(r);
                // ConvertMbInfo copies the member into the sync model before the call.
                var result = _basicDataPackageService.UpMbInfo(ConvertMbInfo(mbInfo));
                // A rejected member is logged and left unmarked, so it shows up again in the next
                // round's query.
                if (!result.IsSucceed)
                {
                    Log.Write(string.Format("上传会员数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , mbInfo.Account
                        , mbInfo.WarehouseID
                        , mbInfo.MbNo
                        , result.Message), MessageType.Error);
                    // Skips the mark and moves on to the next id in the page.
                    continue;
                }
                // The member is marked uploaded (it was marked through the member-log service, a slip).
                _mbFenviZa.SetUpPloadById(r);
            }
        }

        /// <summary>
        ///     上传会员
        /// </summary>
        public void UpMbInfo()
        {
            // Single pass. On error the id in progress goes onto cardFlows.
            var mbInfo = 0;
            // mbInfo holds the member id in progress, not a member object.
            try
            {
                // The first page of pending member ids is requested without an Index.
                var result = _mbFenviZa.GetMbInfo(new QueryParams { Size = PageSize });
                RequestMbInfo(result.Items, ref mbInfo);
                // Later pages start at Index 2 and stop before PageCount.
                for (var index = 2; index < result.PageCount; index++)
                {
                    result = _mbFenviZa.GetMbInfo (new QueryParams { Size = PageSize, Index = index });
                    RequestMbInfo(result.Items, ref mbInfo);
                }
            }
            catch (Exception exception)
            {
                // The error is swallowed here, so UpMbCardFlow continues with UpTsPosInfo after
                // logging.
                cardFlows.Push(mbInfo);
                Log.Write(string.Format("上传会员数据出错"), MessageType.Error,GetType(), exception);
            }
        }
        /// <summary>
        ///     上传会员卡
        /// </summary>
        public void UpMbCard()
        {
            // Single pass. On error the id in progress goes onto cardFlows.
            var mbCard = 0;
            // mbCard holds the card id in progress. It stays 0 if the first query throws.
            try
            {
                // The first page of pending card ids is requested without an Index.
                var result = _mbCardService.GetMbCard(new QueryParams { Size = PageSize });
                RequestMbCard(result.Items, ref mbCard);
                // Example: a PageCount of 3 adds one follow-up request, for Index 2.
                for (var index = 2; index < result.PageCount; index++)
                {
                    result = _mbCardService.GetMbCard(new QueryParams { Size = PageSize, Index = index });
                    RequestMbCard(result.Items, ref mbCard);
                }
            }
            catch (Exception exception)
            {
                cardFlows.Push(mbCard);
                // Logged without rethrowing, so the round in UpMbCardFlow ends normally and sleeps
                // 120 seconds.
                Log.Write(string.Format("上传会员卡数据出错"), MessageType.Error, GetType(), exception);
            }
        }

        /// <summary>
        ///     请求上传会员卡
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="id"></param>
        public void RequestMbCard(List<int> ids, ref int id)
        {
            // Same skip-once rule on the mbCards stack.
            foreach (var r in ids)
            {
                // When mbCards is empty, f is 0 and is not pushed back.
                int f;
                mbCards.TryPop(out f);
                // A match removes the top id, so this card is skipped once and retried next round.
                if (f == r) continue;
                if (f > 0)
                {
                    mbCards.Push(f);
                }
                // Set before the lookup so UpMbCard's catch receives this id on an exception.
                id = r;
                // Each card is read by id and converted before the upload call.
                var mbcard = _mbCardService.GetMbCardById(r);
                // ConvertMbCard copies the card into the sync model.
                var result = _basicDataPackageService.UpMbCard(ConvertMbCard(mbcard));
                if (!result.IsSucceed)
                {
                    Log.Write(string.Format("上传会员卡数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , mbcard.Account
                        , mbcard.WarehouseID
                        , mbcard.mbno
                        , result.Message), MessageType.Error);
                    // Moves on without marking, leaving the card pending.
                    continue;
                }
                // A card is marked uploaded only on success, so rejected cards are retried next
                // round.
                _mbCardService.SetUpPloadById(r);
            }
        }

        /// <summary>
        /// 请求交易记录
        /// </summary>
        /// <param name="flowNos"></param>
        /// <param name="flowNo"></param>
        public void RequestTranLog(List<string> flowNos, ref string flowNo)
        {
            // Shares the Fails stack with RequestPayRecord, so a failed pay-record number can also
            // make a tran log with the same number be skipped once.
            foreach (var r in flowNos)
            {
                // TryPop leaves f null on an empty stack. Null is neither a match nor pushed back.
                string f;
                Fails.TryPop(out f);
                // Only the current top of Fails is compared. A pay-record failure pushed in an
                // earlier round can therefore sit under newer entries without ever being compared.
                if (f == r) continue;
                if (!string.IsNullOrEmpty(f))
                {
                    Fails.Push(f);
                }
                // Set before the lookup so UpPayRecord's catch pushes this number if anything
                // below throws.
                flowNo = r;
                // All log rows for the flow number go up in one request.
                var tranLog = _tranLogServie.GetUpTranLogByFlowNos(r);
                // ConvertTranLog turns the whole row list into one upload body.
                var result = _basicDataPackageService.UpLoadTranLog(ConvertTranLog(tranLog));
                if (!result.IsSucceed)
                {
                    // Only the first row supplies the account and warehouse for the error text.
                    var tranLog1 = tranLog.FirstOrDefault();
                    // The log text names account, warehouse and flow number together with the
                    // server's message.
                    Log.Write(string.Format("上传操作日志数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , tranLog1.TAccount
                        , tranLog1.WarehouseID
                        , r
                        , result.Message)
                        , MessageType.Error);
                    continue;
                }
                // Marking is by flow number, so every log row for that number is flagged together.
                _tranLogServie.SetUpPloadByFlowNos(r);
            }
        }
        /// <summary>
        /// 请求上传基础数据POS参数配置
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="id"></param>
        public void RequestTsPosInfo(List<int> ids, ref int id)
        {
            // Same skip-once rule. Here any non-zero popped value is pushed back.
            foreach (var r in ids)
            {
                // An empty stack leaves f at 0, which is not pushed back.
                int f;
                _tsPosInfos.TryPop(out f);
                // A match removes the top id, so this parameter set is skipped once.
                if (f == r) continue;
                if (f != 0)
                {
                    _tsPosInfos.Push(f);
                }
                // id is set here, but UpTsPosInfo has no catch that reads it.
                id = r;
                // Returns a list of parameter rows for the id, which are converted and sent as one
                // body.
                var tsPosInfos = _tsPosFenviZa.GetTsPosInfoByIds(r);
                var result = _basicDataPackageService.UpTsPosInfo(ConvertTsPosInfo(tsPosInfos));
                if (!result.IsSucceed)
                {
                    // The first row supplies the account and warehouse for the log text, so a
                    // rejected upload needs at least one row.
                    var tsPosInfo1 = tsPosInfos.FirstOrDefault();
                    Log.Write(string.Format("上传Pos参数配置数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , tsPosInfo1.Account
                        , tsPosInfo1.WareHouseId
                        , r
                        , result.Message)
                        , MessageType.Error);
                    continue;
                }
                // The rows for this id are marked uploaded only after the server accepts them.
                _tsPosFenviZa.SetUpTsPosInfos(r);
            }
        }
        /// <summary>
        ///     请求会员操作记录
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="id"></param>
        public void RequestMbInfoLog(List<int> ids, ref int id)
        {
            // Same skip-once rule on mbInfoLogs.
            foreach (var r in ids)
            {
                // An empty stack leaves f at 0, which is not pushed back.
                int f;
                mbInfoLogs.TryPop(out f);
                // A match removes the top id, so this log entry is skipped once and retried next
                // round.
                if (f == r) continue;
                if (f > 0)
                {
                    mbInfoLogs.Push(f);
                }
                // Set before the lookup so UpMbInfoLog's catch pushes this id on an exception.
                id = r;
                // Despite the variable name, this is a member-log record read by id.
                var cardFlow = _mbInfoLogService.GetMbInfoLogById(r);
                // ConvertMbInfoLog copies the log into the sync model for the upload.
                var result = _basicDataPackageService.UpMbInfoLog(ConvertMbInfoLog(cardFlow));
                if (!result.IsSucceed)
                {
                    Log.Write(string.Format("上传会员操作日志数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , cardFlow.Account
                        , cardFlow.WarehouseID
                         , cardFlow.MbNo
                        , result.Message), MessageType.Error);
                    // Moves on without marking, so the entry stays pending.
                    continue;
                }
                // The member log is marked uploaded only after the server accepts it.
                _mbInfoLogService.SetUpPloadById(r);
            }
        }

        /// <summary>
        ///    请求充值数据
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="id"></param>
        public void RequestCardFlows(List<int> ids, ref int id)
        {
            // Same skip-once rule on cardFlows. Ids pushed by UpMbInfo, UpMbCard and DownPic are
            // consumed here too.
            foreach (var r in ids)
            {
                // An empty stack leaves f at 0, and 0 is not pushed back.
                int f;
                cardFlows.TryPop(out f);
                // A match removes the top id, so this card flow is skipped once and retried next
                // round.
                if (f == r) continue;
                if (f > 0)
                {
                    // Positive values go back, so ids pushed by other members of this class stay
                    // on the stack until one matches.
                    cardFlows.Push(f);
                }
                // Set before the lookup so UpMbCardFlow's catch pushes this id if anything below
                // throws.
                id = r;
                // Each card flow is read by id and converted before the upload call.
                var cardFlow = _mbCardFlowService.GetMbCardFlowById(r);
                // ConvertCardFlow copies the flow into the sync model.
                var result = _basicDataPackageService.UpMbCardFlow(ConvertCardFlow(cardFlow));
                if (!result.IsSucceed)
                {
                    Log.Write(string.Format("上传会员充值流水数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , cardFlow.Account
                        , cardFlow.WarehouseID
                         , cardFlow.TranFlowNo
                        , result.Message), MessageType.Error);
                    // Moves on without marking, so the flow stays pending for the next round.
                    continue;
                }
                // The card flow is marked uploaded only after the server accepts it.
                _mbCardFlowService.SetUpPloadById(r);
            }
        }

        /// <summary>
        /// 批量执行上传操作
        /// </summary>
        /// <param name="flowNos"></param>
        /// <param name="flowNo"></param>
        public void RequestPayRecord(List<string> flowNos, ref string flowNo)
        {
            // A record is sent only as a pay set and flow set together under one flow number. The
            // pay service marks it uploaded.
            foreach (var r in flowNos)
            {
                // TryPop leaves f null when Fails is empty. The null then matches no flow number
                // and is not pushed back.
                string f;

                // Pops one failed number. A match skips this record once, and anything else
                // non-empty is pushed back.
                Fails.TryPop(out f);
                // Only the top of the stack is ever compared. It is popped and pushed back for
                // each record, so with A under B on the stack, only B can cause a skip in this
                // pass.
                if (f == r) continue;
                // Empty strings pushed by a failure that came before any record are dropped here
                // instead of being pushed back.
                if (!string.IsNullOrEmpty(f))
                {
                    Fails.Push(f);
                }
                // Written before the lookups, so an exception from any of the three calls below
                // leaves this number for UpPayRecord's catch to push.
                flowNo = r;
                // Both lookups use the same flow number. Pay rows come from the pay service and
                // flow rows from the flow service.
                var posTranPay = _posTranpayService.GetUpPosTranPayByFlowNos(r);
                var posTranflow = _posTranflowService.GetUpPosTranFlowByFlowNos(r);
                
                // Pay rows and flow rows for the same flow number travel in one request.
                var result = _basicDataPackageService.UpLoadPayRecord(ConvertPosTranPay(posTranPay), ConvertPosTranflow(posTranflow));
                // A rejected upload is logged and skipped. Flow and pay rows stay unmarked.
                if (!result.IsSucceed)
                {
                    // The log text assumes at least one pay row. With none, FirstOrDefault gives
                    // null and the Account read throws, which reaches UpPayRecord's catch.
                    var posTranPay1 = posTranPay.FirstOrDefault();
                    Log.Write(string.Format("上传餐饮支付数据出错，错误码：{0}-{1}-{2} 详细信息：{3}"
                        , posTranPay1.Account
                        , posTranPay1.WarehouseID
                        , r
                        , result.Message)
                        , MessageType.Error);
                    // The record stays unmarked, so the next 30-second round queries it and sends
                    // it again.
                    continue;
                }
                // Only the pay rows are marked uploaded here. Flow rows get no mark of their own
                // in this method.
                _posTranpayService.SetUpPloadByFlowNos(r);
            }
        }

        #endregion

        #region 模型转换

        /// <summary>
        ///     交易和支付转换
        /// </summary>
        /// <param name="posTranPaies"></param>
        /// <returns></returns>
        private List<IModuleServices.DataSync.Models.PosTranPay> ConvertPosTranPay(List<PosTranPay> posTranPaies)
        {
            // Field-by-field copy into the sync model. Account becomes TAccount, and several names
            // change case to match the server model.
            return posTranPaies.Select(p => new IModuleServices.DataSync.Models.PosTranPay
            {
                AccDate = p.AccDate,
                TAccount = p.Account,
                ADiscAuthId = p.ADiscAuthId,
                AfterDiscAmt = p.AfterDiscAmt,
                AuthId = p.AuthId,
                cardNo = p.CardNo,
                coinNo = p.CoinNo,
                coinRate = p.CoinRate,
                CounterNo = p.CounterNo,
                CustChildNumber = p.CustChildNumber,
                CustManNumber = p.CustManNumber,
                CustNumber = p.CustNumber,
                CustType = p.CustType,
                CustWoManNumber = p.CustWoManNumber,
                deskNo = p.DeskNo,
                DeskProperty = p.DeskProperty,
                DeskRemark = p.DeskRemark,
                DiscAmt = p.DiscAmt,
                DiscStr = p.DiscStr,
                DiscStrCn = p.DiscStrCn,
                flowno = p.Flowno,
                flownoExt = p.flownoExt,
                GiveAmt = p.GiveAmt,
                giveQty = p.GiveQty,
                GrosalAmt = p.GrosalAmt,
                InvoiceFlag = p.InvoiceFlag,
                IsDirectDisc = p.IsDirectDisc,
                isInRoom = p.IsInRoom,
                itemseq = p.Itemseq,
                OpenDeskDate = p.OpenDeskDate,
                operDate = p.OperDate,
                operId = p.OperId,
                OutTradeNo = p.OutTradeNo,
                OverAmt = p.OverAmt,
                PaidID = p.PaidID,
                PaiHao = p.PaiHao,
                payAmt = p.PayAmt,
                PayNoExt = p.PayNoExt,
                PayOperId = p.PayOperId,
                PayRemark = p.PayRemark,
                payWay = p.PayWay,
                PrePayFlag = p.PrePayFlag,
                Remark = p.Remark,
                roomNo = p.RoomNo,
                RtnFlowNo = p.RtnFlowNo,
                SaleAmt = p.SaleAmt,
                saleMan = p.SaleMan,
                saleQty = p.SaleQty,
                sellWay = p.SellWay,
                ShiftFlowNo = p.ShiftFlowNo,
                SpDiscAmt = p.SpDiscAmt,
                TId = p.TId,
                TimeBand = p.TimeBand,
                UploadFlag = p.UploadFlag,
                vipNo = p.VipNo,
                voucherNo = p.VoucherNo,
                WarehouseID = p.WarehouseID,
                wmIncomeAmt = p.WmIncomeAmt
            }).ToList();
        }

        /// <summary>
        /// 会员操作日志转换
        /// </summary>
        /// <param name="mbInfoLog"></param>
        /// <returns></returns>
        private IModuleServices.DataSync.Models.MbInfoLog ConvertMbInfoLog(IModuleServices.CookbookOrder.Models.MbInfoLog mbInfoLog)
        {
            // Copies a member log for upload. Account becomes TAccount.
            return new IModuleServices.DataSync.Models.MbInfoLog
            {
                TAccount = mbInfoLog.Account,
                MbExt = mbInfoLog.MbExt,
                mbno = mbInfoLog.MbNo,
                mbRemark = mbInfoLog.MbRemark,
                mbState = mbInfoLog.MbState,
                operdate = mbInfoLog.Operdate,
                operID = mbInfoLog.OperID,
                TId = mbInfoLog.TId,
                TId_local = mbInfoLog.TId_local,
                WarehouseID = mbInfoLog.WarehouseID
            };
        }

        /// <summary>
        /// 充值流水转换
        /// </summary>
        /// <param name="mbCardFlow"></param>
        /// <returns></returns>
        private IModuleServices.DataSync.Models.MbCardFlow ConvertCardFlow(IModuleServices.CookbookOrder.Models.MbCardFlow mbCardFlow)
        {
            // Copies a card flow for upload. Account becomes TAccount and PosNO becomes POSNO.
            return new IModuleServices.DataSync.Models.MbCardFlow
            {
                Accdate = mbCardFlow.Accdate,
                TAccount = mbCardFlow.Account,
                addAmt = mbCardFlow.AddAmt,
                AddScore = mbCardFlow.AddScore,
                AddTcAmt = mbCardFlow.AddTcAmt,
                AddType = mbCardFlow.AddType,
                CardAmtLeft_b = mbCardFlow.CardAmtLeft_b,
                CardAmtLeft_g = mbCardFlow.CardAmtLeft_g,
                CardAmt_b = mbCardFlow.CardAmt_b,
                CardAmt_g = mbCardFlow.CardAmt_g,
                CardAmt_up = mbCardFlow.CardAmt_up,
                CardCnt = mbCardFlow.CardCnt,
                cardId = mbCardFlow.CardId,
                DiscountAmt = mbCardFlow.DiscountAmt,
                LastCardAmt = mbCardFlow.LastCardAmt,
                MbExt = mbCardFlow.MbExt,
                MbNo = mbCardFlow.MbNo,
                operDate = mbCardFlow.OperDate,
                operId = mbCardFlow.OperId,
                orgCardId = mbCardFlow.orgCardId,
                OutTradeNo = mbCardFlow.OutTradeNo,
                PaidAmt = mbCardFlow.PaidAmt,
                PaidFlag = mbCardFlow.PaidFlag,
                PayWay = mbCardFlow.PayWay,
                PhysiNo = mbCardFlow.PhysiNo,
                POSNO = mbCardFlow.PosNO,
                realAmt = mbCardFlow.RealAmt,
                remainAmt = mbCardFlow.RemainAmt,
                remark = mbCardFlow.Remark,
                SalesMan = mbCardFlow.SalesMan,
                ShiftAmt = mbCardFlow.ShiftAmt,
                ShiftFlowNo = mbCardFlow.ShiftFlowNo,
                TId = mbCardFlow.TId,
                TId_local = mbCardFlow.TId_local,
                tranFlowNo = mbCardFlow.TranFlowNo,
                tranFlowNoHD = mbCardFlow.TranFlowNoHD,
                tranSaleAmt = mbCardFlow.TranSaleAmt,
                UploadStatus = mbCardFlow.UploadStatus,
                WarehouseID = mbCardFlow.WarehouseID
            };
        }

        /// <summary>
        /// 交易记录
        /// </summary>
        /// <param name="tranLogs"></param>
        /// <returns></returns>
        private List<IModuleServices.DataSync.Models.TranLog> ConvertTranLog(List<IModuleServices.CookbookOrder.Models.TranLog> tranLogs)
        {
            // Copies every tran-log row for the flow number. TAccount keeps its name.
            return tranLogs.Select(p => new IModuleServices.DataSync.Models.TranLog
            {
                amt = p.Amt,
                AuthID = p.AuthID,
                dcTime = p.DcTime,
                DeskNo = p.DeskNo,
                foodName = p.FoodName,
                foodno = p.Foodno,
                operDate = p.OperDate,
                operID = p.OperID,
                PosNo = p.PosNo,
                qty = p.Qty,
                shiftFlowNo = p.ShiftFlowNo,
                TAccount = p.TAccount,
                TId = p.TId,
                TimeBand = p.TimeBand,
                tranflowNo = p.TranflowNo,
                tranReason = p.TranReason,
                tranRemark = p.TranRemark,
                tranType = p.TranType,
                UnitName = p.UnitName,
                WarehouseID = p.WarehouseID
            }).ToList();
        }

        /// <summary>
        /// 会员
        /// </summary>
        /// <param name="mbInfo">会员</param>
        /// <returns></returns>
        private IModuleServices.DataSync.Models.PosMbInfo ConvertMbInfo(IModuleServices.CookbookOrder.Models.PosMbInfo mbInfo)
        {
            // Copies a member for upload. Account becomes TAccount.
            return new IModuleServices.DataSync.Models.PosMbInfo
            {
                TAccount = mbInfo.Account,
                CanHoldAmt = mbInfo.CanHoldAmt,
                cardState = mbInfo.CardState,
                CreateDate = mbInfo.CreateDate,
                CreateMan = mbInfo.CreateMan,
                DeliveryCardFlag = mbInfo.DeliveryCardFlag,
                DeliveryDate = mbInfo.DeliveryDate,
                HaveHoldAmt = mbInfo.HaveHoldAmt,
                idCardno = mbInfo.IdCardno,
                mbAdd = mbInfo.MbAdd,
                mbBirthday = mbInfo.MbBirthday,
                mbCardNo = mbInfo.MbCardNo,
                mbDateLimit = mbInfo.MbDateLimit,
                MbExt = mbInfo.MbExt,
                mbMail = mbInfo.MbMail,
                mbMobile = mbInfo.MbMobile,
                mbName = mbInfo.MbName,
                mbNo = mbInfo.MbNo,
                mbNumLimit = mbInfo.MbNumLimit,
                mbPassword = mbInfo.MbPassword,
                mbPromotText = mbInfo.MbPromotText,
                mbRankId = mbInfo.MbRankId,
                mbSex = mbInfo.MbSex,
                mbSpellName = mbInfo.MbSpellName,
                mbTel = mbInfo.MbTel,
                mbtype = mbInfo.Mbtype,
                mbZip = mbInfo.MbZip,
                ModifyDate = mbInfo.ModifyDate,
                ModifyMan = mbInfo.ModifyMan,
                Remark = mbInfo.Remark,
                RespectName = mbInfo.RespectName,
                TId_local = mbInfo.TId_local,
                TId = mbInfo.TId,
                WarehouseID = mbInfo.WarehouseID,
                wxCardSetId = mbInfo.WxCardSetId,
                wxCardSetMode = mbInfo.WxCardSetMode,
                wxOpenId = mbInfo.WxOpenId
            };
        }

        /// <summary>
        /// 会员卡
        /// </summary>
        /// <param name="mbCard">会员卡</param>
        /// <returns></returns>
        private IModuleServices.DataSync.Models.MbCard ConvertMbCard(IModuleServices.CookbookOrder.Models.MbCard mbCard)
        {
            // Copies a card for upload. Account becomes TAccount.
            return new IModuleServices.DataSync.Models.MbCard
            {
                TAccount = mbCard.Account,
                AmtFlag = mbCard.AmtFlag,
                CardAddAmt = mbCard.CardAddAmt,
                CardAmt_b = mbCard.CardAmt_b,
                CardAmt_blst = mbCard.CardAmt_blst,
                CardAmt_g = mbCard.CardAmt_g,
                CardAmt_glst = mbCard.CardAmt_glst,
                CardAmt_up = mbCard.CardAmt_up,
                CardCurrAmt = mbCard.CardCurrAmt,
                CardCurrScore = mbCard.CardCurrScore,
                CardDeliveryDate = mbCard.CardDeliveryDate,
                CardEndDate = mbCard.CardEndDate,
                CardGrowUp = mbCard.CardGrowUp,
                CardID = mbCard.CardID,
                CardIDFlow = mbCard.CardIDFlow,
                CardPwd = mbCard.CardPwd,
                CardRePwd = mbCard.CardRePwd,
                CardStartDate = mbCard.CardStartDate,
                CardStatus = mbCard.CardStatus,
                CardSubAmt = mbCard.CardSubAmt,
                CardSubScore = mbCard.CardSubScore,
                CardTAmt = mbCard.CardTAmt,
                CardTScore = mbCard.CardTScore,
                CardTypeID = mbCard.CardTypeID,
                CardUpFlag = mbCard.CardUpFlag,
                CardUseedTime = mbCard.CardUseedTime,
                CardUseTime = mbCard.CardUseTime,
                CreateDate = mbCard.CreateDate,
                CreateMan = mbCard.CreateMan,
                Discount = mbCard.Discount,
                lstAddDate = mbCard.lstAddDate,
                lstSaleDate = mbCard.lstSaleDate,
                MarkNo = mbCard.MarkNo,
                MbExt = mbCard.MbExt,
                mbno = mbCard.mbno,
                ModifyDate = mbCard.ModifyDate,
                ModifyMan = mbCard.ModifyMan,
                OrgCardId = mbCard.OrgCardId,
                PhysiNo = mbCard.PhysiNo,
                Remark = mbCard.Remark,
                ScoreFlag = mbCard.ScoreFlag,
                SellWay = mbCard.SellWay,
                TId = mbCard.TId,
                TId_local = mbCard.TId_local,
                WarehouseID = mbCard.WarehouseID,
                WriteCardFlag = mbCard.WriteCardFlag
            };
        }

        /// <summary>
        /// tspos参数配置转换
        /// </summary>
        /// <param name="tsPosInfos">tspos参数配置</param>
        /// <returns>tspos参数配置</returns>
        public List<IModuleServices.DataSync.Models.TsPosInfo> ConvertTsPosInfo(List<IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos)
        {
            // Copies POS parameters. Account becomes TAccount and WareHouseId becomes warehouseId.
            return tsPosInfos.Select(p => new IModuleServices.DataSync.Models.TsPosInfo
            {
                DataType = p.DataType,
                EditFlag = p.EditFlag,
                paraBcat = p.ParaBcat,
                paraIndex = p.ParaIndex,
                paraName = p.ParaName,
                paraNameCn = p.ParaNameCn,
                paraScat = p.ParaScat,
                paraSys = p.ParaSys,
                paraValue = p.ParaValue,
                posno = p.PosNo,
                Remark = p.Remark,
                TAccount = p.Account,
                TId = p.TId,
                TId_local = p.TId_local,
                ValueKeys = p.ValueKeys,
                ValueNames = p.ValueNames,
                warehouseId = p.WareHouseId
            }).ToList();
        }

        /// <summary>
        /// 开班转换
        /// </summary>
        /// <param name="posShift"></param>
        /// <returns></returns>
        private IModuleServices.DataSync.Models.Shift ConvertShift(IModuleServices.CookbookOrder.Models.Shift posShift)
        {
            // Copies a shift for upload. Remark alone is defaulted to an empty string when it is
            // null.
            return new IModuleServices.DataSync.Models.Shift
            {
                Accdate = posShift.AccDate,
                agentAmt = posShift.AgentAmt,
                bTime = posShift.BTime,
                CardAddAmt = posShift.CardAddAmt,
                CardAddCnt = posShift.CardAddCnt,
                CardRealAmt = posShift.CardRealAmt,
                CardRealRtnAmt = posShift.CardRealRtnAmt,
                CardRtnAmt = posShift.CardRtnAmt,
                CardRtnCnt = posShift.CardRtnCnt,
                CashierId = posShift.CashierId,
                CustChildNumber = posShift.CustChildNumber,
                CustManNumber = posShift.CustManNumber,
                CustNumber = posShift.CustNumber,
                CustWoManNumber = posShift.CustWoManNumber,
                DiscAmt = posShift.DiscAmt,
                eTime = posShift.ETime,
                FkCount = posShift.FkCount,
                flowno = posShift.Flowno,
                GiveAmt = posShift.GiveAmt,
                GrosalAmt = posShift.GrosalAmt,
                LkCount = posShift.LkCount,
                maxFlowNo = posShift.MaxFlowNo,
                MeCnt = posShift.MeCnt,
                minFlowNo = posShift.MinFlowNo,
                operDate = posShift.OperDate,
                OverAmt = posShift.OverAmt,
                PaidInAmt = posShift.PaidInAmt,
                PaidOutAmt = posShift.PaidOutAmt,
                payAmt = posShift.PayAmt,
                payCnt = posShift.payCnt,
                payWay = posShift.PayWay,
                RealRmbAmt = posShift.RealRmbAmt,
                Remark = posShift.Remark ?? "",
                RtnAmt = posShift.RtnAmt,
                SaleAmt = posShift.SaleAmt,
                shiftAmt = posShift.ShiftAmt,
                ShiftUpdateFlag = posShift.ShiftUpdateFlag,
                TAccount = posShift.Account,
                TId = posShift.TId,
                TimeBand = posShift.TimeBand,
                TkCount = posShift.TkCount,
                tranInCount = posShift.TranInCount,
                tranOutCount = posShift.TranOutCount,
                uniqueID = posShift.UniqueID,
                UploadFlag = posShift.UploadFlag,
                WarehouseID = posShift.WarehouseID
            };
        }

        /// <summary>
        /// Copies every order-flow row for the flow number into the sync model. Account becomes
        /// TAccount.
        /// </summary>
        private List<IModuleServices.DataSync.Models.PosTranflow> ConvertPosTranflow(
            List<PosTranflow> posTranflows)
        {
            // Select with ToList builds the list eagerly, so the request gets a finished list. An
            // empty input gives an empty list, and a null input throws before any request is made.
            return posTranflows.Select(p => new IModuleServices.DataSync.Models.PosTranflow
            {
                TAccount = p.Account,
                AccDate = p.AccDate,
                afterDiscAmt = p.AfterDiscAmt,
                AuthID = p.AuthID,
                avPrice = p.AvPrice,
                bcatno = p.BCatno,
                beforeDiscAmt = p.BeforeDiscAmt,
                CutTcAmt = p.CutTcAmt,
                DCAmt = p.DCAmt,
                DCAmtCn = p.DCAmtCn,
                DCMan = p.DCMan,
                deskno = p.Deskno,
                DeskProperty = p.DeskProperty,
                DiscAmt = p.DiscAmt,
                DiscStr = p.DiscStr,
                DiscStrCn = p.DiscStrCn,
                flowno = p.Flowno,
                flownoExt = p.FlownoExt,
                FoodType = p.FoodType,
                foodWareID = p.FoodWareID,
                FWAmt = p.FWAmt,
                FWAmtCn = p.FWAmtCn,
                isDirectDisc = p.IsDirectDisc,
                itemseq = p.Itemseq,
                itemsize = p.Itemsize,
                JsDZAmt = p.JsDZAmt,
                JsMan = p.JsMan,
                JsManDZ = p.JsManDZ,
                JsTcAmt = p.JsTcAmt,
                JsTcCn = p.JsTcCn,
                LdRtnQty = p.LdRtnQty,
                OpenDeskDate = p.OpenDeskDate,
                operDate = p.operDate,
                operId = p.OperId,
                orgSuitDetail = p.OrgSuitDetail,
                orgUnitPrice = p.orgUnitPrice,
                pluno = p.Pluno,
                saleAmt = p.SaleAmt,
                saleMan = p.SaleMan,
                salePrice = p.SalePrice,
                saleQty = p.SaleQty,
                scatno = p.SCatno,
                sellWay = p.SellWay,
                shiftFlowno = p.ShiftFlowno,
                SpDiscAmt = p.SpDiscAmt,
                SpDiscType = p.SpDiscType,
                spMemberPrice = p.SpMemberPrice,
                SpUnitQty = p.SpUnitQty,
                StockPrice = p.StockPrice,
                StockRate = p.StockRate,
                SuitNo = p.SuitNo,
                TasteAmt = p.TasteAmt,
                TCStr = p.TCStr,
                TId = p.TId,
                TimeBand = p.TimeBand,
                tmpPluName = p.TmpPluName,
                TXAmt = p.TXAmt,
                TXAmtCn = p.TXAmtCn,
                TXMan = p.TXMan,
                unitPrice = p.UnitPrice,
                Uploadflag = p.Uploadflag,
                WarehouseID = p.WarehouseID,
                ZlMan = p.ZlMan,
                ZlTcAmt = p.ZlTcAmt
            }).ToList();
        }

        #endregion

        #endregion

        /// <summary>
        ///     下载菜单图片
        /// </summary>
        public void DownPic()
        {
            // Endless picture worker. Each round hands every picture definition's CRC and path to
            // FileProvider, then sleeps 120 seconds.
            while (true)
            {
                // Declared per round so the catch has a value to push.
                var foodPicDefId = 0;
                try
                {
                    // Reads the definitions through GetService rather than the injected field. The
                    // list is built fresh each round, so new definitions from a later download are
                    // picked up.
                    FileProvider.DownPic(GetService<IPosFoodPicDefService>().GetPosFoodPicDef().Select(p=>new Tuple<string,string> (p.PicCrc,p.PicPath)).ToList());
                    // Runs only after FileProvider.DownPic returned, so a long transfer delays the
                    // next round by its own duration plus 120 seconds.
                    Thread.Sleep(120*1000);
                }
                catch (Exception exception)
                {
                    // foodPicDefId is always 0 here, so a 0 goes onto cardFlows. The card-flow pop
                    // skips pushing back values that are not above zero.
                    cardFlows.Push(foodPicDefId);
                    // The log message carries no picture path, and the exception object holds the
                    // detail.
                    Log.Write(string.Format("下载品项图片出错"), MessageType.Error, GetType(), exception);
                    // After an error the wait is 60 seconds, half the normal gap, before the
                    // definitions are read again.
                    System.Threading.Thread.Sleep(60*1000);
                    continue;
                }
            }
        }
        /// <summary>
        /// 下载更新基础数据
        /// </summary>
        /// <returns></returns>
        public bool DownLoadUpdateData()
        {
            // Refresh of master data without the order-flow, card-flow or member-log steps. Rooms
            // and desks come before users here. As in Download, the first false stops the chain.
            try
            {
                // Five is reported for the room step here, while Download reports 5 for operators.
                ProgressMessage.Message = "桌台信息下载更新中";
                ProgressMessage.Percentage = 5;
                // Rooms come first in this chain, and a false ends the refresh before anything
                // else changes.
                var result = DownloadPosRoomInfoPackage();
                if (result)
                {
                    // Desk categories are loaded before desks here, the reverse of Download.
                    result = DownloadPosDeskCatPackage();
                }
                if (result)
                {
                    // Desks go through SetPosDeskInfo after their categories are already in place.
                    result = DownloadPosDeskInfoPackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "用户信息下载更新中";
                    ProgressMessage.Percentage = 15;
                    // Operators are reported under 15 here and come after the room and desk steps.
                    result = DownloadUserPackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "组织信息下载更新中";
                    ProgressMessage.Percentage = 23;
                    // A null or failed warehouse result stops the refresh before any food data is
                    // fetched.
                    result = DownloadWareHousePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "品项信息下载更新中";
                    ProgressMessage.Percentage = 35;
                    // There is no order-flow step, so the percentage jumps from 23 to 35.
                    result = DownloadFoodInfoPackage();
                }
                if (result)
                {
                    // A false here keeps the dish table just replaced and skips every later step.
                    result = DownloadFoodBCatPackage();
                }
                if (result)
                {
                    // Sub-categories follow main categories, as in Download.
                    result = DownloadFoodSCatPackage();
                }
                if (result)
                {
                    // Units keep the 35 label, like the other food steps.
                    result = DownloadUnitPackage();
                }
                if (result)
                {
                    // Sizes run after units and before taste links.
                    result = DownloadFoodItemSizePackage();
                }
                if (result)
                {
                    // Taste links are the last step under 35.
                    result = DownloadFoodTastePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "做法/备注信息下载更新中";
                    ProgressMessage.Percentage = 40;
                    // Cooking methods start the 40 block, followed by their categories.
                    result = DownloadTasteReasonPackagePackage();
                }
                if (result)
                {
                    // Categories run only after cooking methods returned true.
                    result = DownloadTasteReasonCatPackagePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "会员信息下载更新中";
                    ProgressMessage.Percentage = 45;
                    // Members, types, cards and hospitality notes share 45.
                    result = DownloadMbInfoPackage();
                }
                if (result)
                {
                    // Member types use the loop that runs on true rather than on id.
                    result = DownloadMbTypePackage();
                }
                if (result)
                {
                    // Cards replace the local card table when at least one card arrives.
                    result = DownloadMbCardPackage();
                }
                if (result)
                    result = DownloadSoluDetailPackage();
                if (result)
                {
                    ProgressMessage.Message = "支付方式信息下载更新中";
                    ProgressMessage.Percentage = 68;
                    // Payment types are the only step reported under 68.
                    result = DownloadPaymentPackagePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "配置信息下载更新中";
                    ProgressMessage.Percentage = 73;
                    // The picture definitions stored here feed DownPic's next round.
                    result = DownloadPosFoodPicDefPackage();
                }
                if (result)
                {
                    // Code parameters share the 73 label.
                    result = DownloadCodeInfoPackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "打印机配置信息下载更新中";
                    ProgressMessage.Percentage = 78;
                    // Bill settings start the 78 block, followed by printers and discount schemes.
                    result = DownloadPosBillPackage();
                }
                if (result)
                {
                    // Printers run only if bill settings returned true.
                    result = DownloadKitPrtInfoPackage();
                }
                if (result)
                    result = DownloadScInfoPackagePackage();
                if (result)
                {
                    ProgressMessage.Message = "特价单信息下载更新中";
                    ProgressMessage.Percentage = 83;
                    // Special prices are the only step under 83.
                    result = DownloadSpPricePackage();
                }
                if (result)
                {
                    ProgressMessage.Message = "品项套餐信息下载更新中";
                    ProgressMessage.Percentage = 88;
                    // Set meals and their extra table both report 88.
                    result = DownloadFoodSuitPackage();
                }
                if (result)
                    result = DownloadFoodSuitExtPackage();
                // Only the progress text changes here. The POS parameter download runs in the next
                // step.
                if (result)
                {
                    ProgressMessage.Message = "系统信息初始化更新中";
                    // 90 stays visible through the last three steps until finally writes 100.
                    ProgressMessage.Percentage = 90;
                }
                if (result)
                {
                    // POS parameters are added without a clear, as in Download.
                    result = DownloadTsPosInfoPackage();
                }
                if (result)
                {
                    // System parameters come before consumption groups in this chain.
                    result = DownloadTSSysInfoPackage();
                }
                if (result)
                {
                    // Consumption groups are the last step here. The card-flow and member-log
                    // steps of Download are left out.
                    result = DownloadTsGroupsPackage();
                }
                // There is no catch, so exceptions reach the caller after finally has set the
                // progress to 100.
                return result;
            }
            finally
            {
                // Runs on success, on a false result and while an exception is on its way to the
                // caller.
                ProgressMessage.Message = "初始化完成";
                // Percentage is written after Message, so a poller can briefly see the final text
                // with the old number.
                ProgressMessage.Percentage = 100;
            }
        }

        /// <summary>
        /// 执行服务员任务
        /// </summary>
        public void ExecWaiterTask()
        {
            // Waiter-task worker that polls every 5 seconds. After an error it waits 10 seconds
            // and starts the next poll.
            while (true)
            {
                // One try covers a whole poll, so an exception from any handler abandons the rest
                // of the tasks in that poll.
                try
                {
                    //获取任务
                    var result = true;
  
                    // Entity is enumerated directly, so the call must return a result with a
                    // non-null task sequence.
                    var tasksResult = _basicDataPackageService.GetWaiterTasks();
                    // Collects the TId of each task that its handler reported as done.
                    var taskIds = new List<int>();
                    // Tasks are handled one at a time in the order the server returned them.
                    foreach (var task in tasksResult.Entity)
                    {
                        // Reset per task, so a task whose BizCode matches no case stays false and
                        // is not reported back.
                        result = false;
                        // BizCode is an int and is compared against each BizCodeEnum value cast to
                        // int.
                        switch (task.BizCode)  
                        {
                            
                            case (int)BizCodeEnum.Open:
                                // Each handler returns a bool, and only true adds the task to
                                // taskIds.
                                result = _waiterTaskService.OpenDesk(task);
                                break;
                            case (int)BizCodeEnum.Reminder:
                                // Reminders go to their own handler with the task as received.
                                result = _waiterTaskService.Reminder(task);
                                break;
                            case (int)BizCodeEnum.SetLinkDesk:
                                // Linking desks is handled by SetLinkDesk.
                                result = _waiterTaskService.SetLinkDesk(task);
                                break;
                            case (int)BizCodeEnum.CanelOrder:
                                // Cancellation goes through the CanelOrder handler.
                                result = _waiterTaskService.CanelOrder(task);
                                break;
                            case (int)BizCodeEnum.ModifyNum:
                                // Changing a count goes through ModifyNum.
                                result = _waiterTaskService.ModifyNum(task);
                                break;
                            case (int)BizCodeEnum.Change:
                                // A table change goes through ChangeDesk.
                                result = _waiterTaskService.ChangeDesk(task);
                                break;
                            case (int)BizCodeEnum.Close:
                                // Close is handled by AddTranPayHD.
                                result = _waiterTaskService.AddTranPayHD(task);
                                break;
                            case (int)BizCodeEnum.SetWait:
                                 // Setting a wait state goes through SetWait.
                                 result = _waiterTaskService.SetWait(task);
                                break;
                            case (int)BizCodeEnum.TranFlowHD:
                                // TranFlowHD goes through AddTranFlowHD.
                                result = _waiterTaskService.AddTranFlowHD(task);
                                break;
                            case (int)BizCodeEnum.TranFlowHD1:
                                // TranFlowHD1 has a separate handler, AddTranFlowHD1.
                                result = _waiterTaskService.AddTranFlowHD1(task);
                                break;
                        }
                        // Only tasks their handler reported as done are collected for the status
                        // update.
                        if (result)
                        {
                            // A TId is added once per handled task. Two tasks with the same TId
                            // would add it twice.
                            taskIds.Add(task.TId);
                        }
                    }
                    
                    // The first pass after construction sends room, table, flow and payment tasks.
                    // Later passes skip the room task.
                    if (IsInitTask)
                    {
                        // The flag is cleared before the four sends. If one of them throws, the
                        // catch is reached with the flag already false, and later polls take the
                        // branch that leaves out the room task.
                        IsInitTask = false;
                        // The room task is sent only in this first pass.
                        _basicDataPackageService.AddClientTasks(_waiterTaskService.GetRoomTask());
                        // Table, flow and payment tasks are sent in this order in both branches.
                        _basicDataPackageService.AddClientTasks(_waiterTaskService.GetTableTask());
                        _basicDataPackageService.AddClientTasks(_waiterTaskService.GetTranFlowTask());
                        _basicDataPackageService.AddClientTasks(_waiterTaskService.GetBillPaymentInfoTask());
                    }
                    else
                    {
                        // Later passes resend only when IsTask was set or at least one task was
                        // handled in this pass.
                        if (IsTask || taskIds.Count>0)
                        {
                            // Reached when IsTask was set from outside or a task was handled in
                            // this poll.
                            _basicDataPackageService.AddClientTasks(_waiterTaskService.GetTableTask());
                            _basicDataPackageService.AddClientTasks(_waiterTaskService.GetTranFlowTask());
                            _basicDataPackageService.AddClientTasks(_waiterTaskService.GetBillPaymentInfoTask());
                            // IsTask is cleared after the resend, so one request from outside
                            // triggers one resend.
                            IsTask = false;
                        }
                    }

                    // The status call is made only when at least one id was collected.
                    if (taskIds.Count > 0)
                    {
                        // The payload is an anonymous object with the collected ids and an
                        // IsSucceed flag that is always false. How it is read is left to
                        // UpdateWaiterTaskStatus.
                        _basicDataPackageService.UpdateWaiterTaskStatus(new {Ids = taskIds, IsSucceed = false});
                    }
                    
                    // Five seconds between polls after a pass with no exception.
                    System.Threading.Thread.Sleep(5000);
                }
                catch (Exception exception)
                {
                    Log.Write(string.Format("执行服务员任务数据出错"), MessageType.Error, GetType(), exception);
                    // After an error the wait is ten seconds, twice the normal gap, before the
                    // next poll.
                    System.Threading.Thread.Sleep(10* 1000);
                    continue;
                }
            }
        }
    }
}
