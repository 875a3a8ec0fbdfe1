/*
 * Builds the till's print jobs and hands them to PosPrint's PrintSetting as JSON. posPrintCore
 * prints a settled bill on this terminal's bill printer, whose settings prtRead takes from
 * TsPosInfo rows. payListRead turns the payments into pay lines with member details for that bill.
 * KitPrintCore sends order lines to the kitchen printers named in each dish's record and stores
 * every kitchen ticket it builds. To do this, it uses Sorts to group lines by printer and Compare
 * to fold groups that end on the same printer. Services are fetched from ServiceBase on each use,
 * some by the store key passed in.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using PosPrint;
using PosPrint.model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SocketClient.Internal.Implementation
{
    using Core = TorveTor.Core; // inside the namespace: SocketClient has a top-level namespace Core (Core.Util)
    /// <summary>
    /// Holds no state; every method fetches its data and services afresh on each call.
    /// </summary>
    public class PrintCommon
    {
        /// <summary>
        /// 取基本参数
        /// </summary>
        /// <returns></returns>
        public List<tblkitPrtInfo> prtRead(List<TorveTor.IModuleServices.CookbookOrder.Models.TsPosInfo> tsPosInfos, string posNo)
        {
            // Each setting here is read for this terminal (posNo) under scope YwPrint, and each
            // row must exist, because the ParaValue of the first match is read directly.
            string prtType = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat== "YwPrint" && p.ParaName== "PrinterType").FirstOrDefault().ParaValue;
            string prtPort = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPort").FirstOrDefault().ParaValue;
            string OrdField = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrintBillSortType").FirstOrDefault().ParaValue;
            tblkitPrtInfo tblkitPrtInfo = new tblkitPrtInfo();
            tblkitPrtInfo.KitName = posNo;//打印机名称;
            // Interface is DRV for a Windows driver printer; otherwise it comes from the port
            // text: LPT, COM, and NET for anything else. For example, "COM3" gives COM, while
            // "NETPORT" or an empty port both give NET.
            tblkitPrtInfo.kitInter = prtType=="Windows驱动打印机"?"DRV":prtPort.Contains("LPT")?"LPT": prtPort.Contains("COM")?"COM": prtPort.Contains("NETPORT")?"NET":"NET";//打印机类型 DRV窗口 LPT 并行 COM串行NET网络
            // Convert.ToInt32 turns a null value into 0 but not other non-numeric text, so
            // BillPrintCount must be a whole number or null.
            tblkitPrtInfo.billCount = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "BillPrintCount").FirstOrDefault().ParaValue); //打印份数
            tblkitPrtInfo.drvName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue; //打印驱动Windows驱动打印机使用
            tblkitPrtInfo.prtType = prtType;//打印机端口方式
            tblkitPrtInfo.prtPort = prtPort; //打印机端口位
            tblkitPrtInfo.portRate = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "ComPrtRate").FirstOrDefault().ParaValue; // 波特率 2400  串口打印机使用
            tblkitPrtInfo.prtIpAddr = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "NetPrinterIP").FirstOrDefault().ParaValue; // IP地址 192.168.1.11 网络打印机使用
            tblkitPrtInfo.autoCut = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterAutoCut").FirstOrDefault().ParaValue; // 自动切纸'
            tblkitPrtInfo.beepFlag = string.Empty; // 是否提示
            tblkitPrtInfo.KitStatus = string.Empty; // 打印机状态
            tblkitPrtInfo.CnStatus = string.Empty; // 联系类型
            tblkitPrtInfo.PaperStyle = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperSize").FirstOrDefault().ParaValue; //'纸张类型'
            // The custom paper width is the only value read from scope dmDev instead of YwPrint.
            tblkitPrtInfo.PaperSize = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "dmDev" && p.ParaName == "PrinterPaperCustSize").FirstOrDefault().ParaValue); //纸张大小
            tblkitPrtInfo.PluLineCnt = 0; //  起始行数（品牌数）  清零
            tblkitPrtInfo.KitBillName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PosBillName").FirstOrDefault().ParaValue; //结账单模板名称 
            tblkitPrtInfo.KitKcBillName = string.Empty;//库存查询模板
            tblkitPrtInfo.BkKitName= string.Empty;//备份底卡模板Windows驱动打印机使用
            // Secondary grouping code: B maps to bcatno, S to scatno, P to pluno, and any other
            // value, null included, to N (no grouping).
            tblkitPrtInfo.OrdField = OrdField == "B" ? "bcatno" : OrdField == "S" ? "scatno" : OrdField == "P" ? "pluno" : "N";//二次分组字段  BcatNo B ScatNo S PluNo P 不分组N
            tblkitPrtInfo.PaperHeightStyle= tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperHeight").FirstOrDefault().ParaValue;//纸大小（高度）
            tblkitPrtInfo.PaperHeight = Convert.ToInt32(tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PrinterPaperCustHeight").FirstOrDefault().ParaValue);//纸大小（高度）
            // A single printer: the bill only ever goes to this terminal's own bill printer.
            return new List<tblkitPrtInfo>() { tblkitPrtInfo };
        }

        /// <summary>
        /// 结账打印
        /// </summary>
        /// <returns></returns>
        public string posPrintCore(List<PosTranflow> foodInfoList, List<PosTranPay> tanPayList, string key, User LoginUser, List<TsPosInfo> tsPosInfos, string posNo,bool isString=false,bool isQuick=false)
        {
            // 仓库信息
            WareHouse wareHouse = Core.Common.ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();
            //获取流水
            string flowNo = tanPayList.Count == 0 ?foodInfoList.FirstOrDefault().Flowno: tanPayList[0].Flowno;
            //门市信息
            PosDeskInfo posDeskInfo = Core.Common.ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetPosDeskInfoByFlowNo(flowNo);
            //首单信息
            PosBillModel posBillModel = new PosBillModel()
            {
                BillPrintCount = string.Empty,
                HeaderEnterCount = "1",
                FooterEnterCount = "1",
                PosBill = string.Empty,
                PosBillTips = string.Empty,
                PosBillType = string.Empty,
                PosBillTitle = "结账单",
                PosBillPaiHao = tanPayList.Count == 0 ? "" : tanPayList[0].PaiHao,//牌号
                PosBillCompanyName = string.Empty,
                PosBillStoreName = string.Empty,
                PosBillComAddr = string.Empty,
                PosBillTKSenderName = string.Empty,
                PosBillTKSpTime = string.Empty,
                PosBillTKFlowNo = string.Empty,
                PosBillTKCustName = string.Empty,
                PosBillTKCustTel = string.Empty,
                PosBillTKCustAddr = string.Empty,
                PosBillTKCustRemark = string.Empty,
                PosBillBKCustName = string.Empty,
                PosBillBKCustTel = string.Empty,
                PosBillBKCustAddr = string.Empty,
                PosBillBKOperTime = string.Empty,
                PosBillBKBookTime = string.Empty,
                PosBillCloseDeskTime = tanPayList.Count == 0 ? null : tanPayList[0].OperDate?.ToString("yyyy-MM-dd hh:mm"),//收银时间
                PosBillFlowNo = flowNo, //'流水号',
                PosBillCustNumber = tanPayList.Count == 0 ? "0" : (tanPayList[0].CustNumber ?? 0).ToString(),//'客数',
                PosBillSalesManName = tanPayList.Count == 0 ? null : tanPayList[0].SaleMan,//服务员
                PosBillDeskName = posDeskInfo?.DeskNo,//门市名
                PosBillCashierName = LoginUser.UserName, //'收银员',
                PosBillPosNo = posNo,
                PosBillOpenDeskTime = tanPayList.Count == 0 ? DateTime.Now.ToString() : (tanPayList[0].OpenDeskDate ?? DateTime.Now).ToString(), //'开台时间',
                PosBillDeskRemark = tanPayList.Count == 0 ? "":tanPayList[0].Remark, //执台备注
                PosBillEatTime = string.Empty,
                PosBillRelateDesk = tanPayList.Count == 0 ? null : tanPayList[0]?.DeskProperty,//关联台 属性Y有N没有
                PosBillTopStr1 = string.Empty,
                PosBillGrosalAmt = string.Empty,
                PosBillBtmStr1 = string.Empty,
                PosBillDiscPayInfo = string.Empty,
                PosBillTotalAmt = tanPayList.Count == 0 ? "0" : tanPayList[0].PayAmt.ToString(),//现付合计
                PosBillLowAmt = string.Empty,
                PosBillServiceAmt = string.Empty,
                PosBillGiveAmt = tanPayList.FirstOrDefault(p => p.Itemseq == 1)?.GiveAmt.ToString(),
                PosBillAfterDiscCn = tanPayList.Count == 0 ? "" : tanPayList[0].DiscStrCn,//折后金额
                PosBillAfterDiscAmt = tanPayList.Count == 0 ? null : tanPayList[0].AfterDiscAmt?.ToString(),//折后金额
                PosBillSpDiscAmt = tanPayList.Count == 0 ? null : tanPayList[0].SpDiscAmt?.ToString(), //'整单折扣',
                PosBillSmallAmt = tanPayList.Where(p => p.PayWay == "0").Sum(p => p.PayAmt).ToString(),//'现金',
                PosBillShouldAmt = tanPayList.Count == 0 ? "0" : tanPayList[0].SaleAmt.ToString(),//'应收合计',
                PosBillTotalDisc = tanPayList.Count == 0 ? "0" : tanPayList[0].DiscAmt.ToString(),//'优惠合计',
                PosBillPayInfo = string.Empty,
                PosBillChangeAmt = tanPayList.Where(p => p.SellWay == "D").Sum(p => p.PayAmt).ToString(),//找零
                PosBillOverAmt = tanPayList.Count == 0 ? null : tanPayList[0].OverAmt.ToString(),
                PosBillMbInfo = string.Empty,
                PosBillFlowHdNo = tanPayList.Count == 0 ? null : tanPayList[0].VoucherNo,//凭证号
                PosBillPayRemark = tanPayList.Count == 0 ? null : tanPayList[0].PayRemark,//折扣备注
                PosBillOrgFlowNo = string.Empty, //电子发票二维码
                PosBillComTel = wareHouse.WareHouseTel,//'商家电话',
                PosBillFooterStr = tsPosInfos.Where(p => p.ParaName == "BillFooter1").FirstOrDefault().ParaValue,//底部自定义内容-POS设置
                PosBillUniqueBarCode = string.Empty, //条码 电子发票二维码
                PosBillVenderInfo = string.Empty,
                CenterList = new List<PosBillCenter>(),
            };
            //获取支付信息用来判断结账单支付类型
            List<PosBillPayInfo> lstPay = payListRead(tanPayList);
            // The header above takes the flow number from the first payment, or from the first
            // line when there are no payments, and most amounts from the first payment. Cash sums
            // payments with PayWay "0", change sums those with SellWay "D", and the given amount
            // comes from the payment with Itemseq 1.
            foreach (var item in foodInfoList)
            {
                // Each line's dish is looked up by its Pluno, and its name is read for the bill,
                // so every line's dish must be found.
                FoodInfo food = Core.Common.ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(new List<string>() { item.Pluno }).FirstOrDefault();
                // The name gets "(赠)" for SellWay C, otherwise "(特价)" when SpDiscType is set.
                // PosBillSubAmtExt recomputes price × quantity (e.g. 12.5 × 2 = 25) next to the
                // stored SaleAmt, and SaleQty must have a value.
                PosBillCenter posBillCenter = new PosBillCenter()
                {
                    PosBillItemSeq = item.Itemseq?.ToString(),//单号
                    PosBillFoodName = item.SellWay=="C"?"(赠)"+ food.FoodName: string.IsNullOrEmpty(item.SpDiscType) ?food.FoodName:"(特价)"+ food.FoodName,//商品名称
                    PosBillFoodQty = item.SaleQty.Value ,//数量
                    PosBillFoodUnit = Core.Common.ServiceBase.StaticGetService<IUnitService>().GetUnitByNo(food?.UnitNo)?.Unitname,//单位
                    PosBillSalePrice=item.SalePrice,
                    PosBillFoodPrice = item.UnitPrice,//单价=折后价
                    PosBillSubAmt = item.SaleAmt,
                    PosBillSubAmtExt = item.UnitPrice * item.SaleQty.Value,//小计=折后价*数量
                    PosBillSpOrgPrice = item.orgUnitPrice ?? 0,//原单价
                    PosBillFoodDiscAmt = item.DiscAmt ?? 0,//折后金额=优惠*数量
                    PosBillFoodDiscRate = string.Empty,
                    PosBillFoodNo = item.Pluno,//菜肴编号
                    PosBillFoodSubName = food.FoodSubName //菜肴子名称
                };
                // Lines keep the order of foodInfoList; this bill does no grouping of its own.
                posBillModel.CenterList.Add(posBillCenter);
            }


            // The job carries the header with its lines, the pay lines from payListRead, and every
            // bill template IKitDetailService holds for the store key. PosBill, set below, picks
            // the template used.
            TblPosBillModel pos = new TblPosBillModel()
            {
                Model = posBillModel,
               tranPayList= lstPay,
                BillList = Core.Common.ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll(),
            };

            // The printer list is this terminal's bill printer from prtRead, so posNo must have
            // its YwPrint settings.
            List<tblkitPrtInfo> kits = prtRead(tsPosInfos, posNo);
            // PrinterName and PosBill come from the same rows prtRead reads: the Windows printer
            // name and the bill template name.
            pos.Model.PrinterName = tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "WindowsPrinterName").FirstOrDefault().ParaValue;
            pos.Model.PosBill =  tsPosInfos.Where(p => p.PosNo == posNo && p.ParaScat == "YwPrint" && p.ParaName == "PosBillName").FirstOrDefault().ParaValue;//模板名称
            // The whole job goes as one JSON text, and isString is passed through to
            // PrintSetting.Print unchanged.
            string result = PrintSetting.Print(Newtonsoft.Json.JsonConvert.SerializeObject(pos), kits, null, isString);//打印

            // Only the answer "ok" counts as printed, and then the caller gets an empty string;
            // any other answer is returned as the error text.
            if (result != "ok")
            {
                return result;
            }
            return string.Empty;
        }

        /// <summary>
        /// 取支付和折扣类型
        /// </summary>
        /// <param name="tanPayList"></param>
        /// <returns></returns>
        public List<PosBillPayInfo> payListRead(List<PosTranPay> tanPayList)
        {
            // i never changes, so the check below always picks the payment with itemseq 1.
            int i = 1;
            // The payments are copied into PosBillPayInfo by a JSON round trip, which matches
            // properties by name (Json.NET ignores case). The copies are new objects, so the
            // fields set below leave tanPayList as it was.
            List<PosBillPayInfo> lstPay = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PosBillPayInfo>>(Newtonsoft.Json.JsonConvert.SerializeObject(tanPayList));
            foreach (var item in lstPay)
            {
                // Every pay way must be known to IPaymentService, because the PayName of its first
                // match is read.
                item.payName = Core.Common.ServiceBase.StaticGetService<IPaymentService>().GetPaymentsByPayNos(new string[] { item.payWay }).FirstOrDefault().PayName;
                // Member details are added only for pay ways D and E; all other payments carry
                // just their pay name.
                if (item.payWay == "D" || item.payWay == "E")
                {
                    // The first payment finds its member by vipNo, or by mbNo when vipNo is empty.
                    // When both are empty, nothing is looked up and the fields stay as copied.
                    if (item.itemseq ==i)
                    {
                        if (!string.IsNullOrEmpty(item.vipNo) || !string.IsNullOrEmpty(item.mbNo))
                        {
                            string vipno = string.IsNullOrEmpty(item.vipNo) ? item.mbNo : item.vipNo;
                            MbTypeInfo mbTypeInfo = Core.Common.ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeInfoByVipNo(vipno);
                            // mbNo is overwritten with the number of the member found; when no
                            // member is found, it and the five fields below become null.
                            item.mbNo = mbTypeInfo?.MbNo;
                            item.mbName = mbTypeInfo?.MbName;
                            item.cardCurrAmt = mbTypeInfo?.CardCurrAmt;
                            item.cardCurrScore = mbTypeInfo?.CardCurrScore; ;
                            item.cardCostAmt = mbTypeInfo?.CardCostAmt; ;
                            item.mbMobile = mbTypeInfo?.MbMobile;
                        }
                    }
                    else if(!string.IsNullOrEmpty(item.cardNo))
                    {
                        // Other D or E payments find the member by cardNo instead. The payment
                        // with itemseq 1 never uses cardNo, and one without a card number gets no
                        // member details.
                        MbTypeInfo mbTypeInfo = Core.Common.ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeInfoByVipNo(item.cardNo);
                        item.mbNo = mbTypeInfo?.MbNo;
                        item.mbName = mbTypeInfo?.MbName;
                        item.cardCurrAmt = mbTypeInfo?.CardCurrAmt;
                        item.cardCurrScore = mbTypeInfo?.CardCurrScore; ;
                        item.cardCostAmt = mbTypeInfo?.CardCostAmt; ;
                        item.mbMobile = mbTypeInfo?.MbMobile;
                    }
                }
            }
            // Same count and order as tanPayList, with pay names and member details filled in.
            return lstPay;
        }

        /// <summary>
        /// 厨房打印
        /// </summary>
        /// <param name="foodInfoList">本次点到菜的列表</param>
        /// <param name="key">当前门市key</param>
        /// <param name="flowNo">流水号</param>
        /// <param name="LoginUser">当前登陆用户</param>
        /// <param name="isWM">区分是否外卖单</param>
        /// <param name="isRtn">是否退菜单</param>
        public void KitPrintCore(List<PosTranFlowHD> foodInfoList,string key,string flowNo,User LoginUser, bool isWM, bool isRtn = false,string rtnReasons="",string printTypeName="")
        {
            // The SiteNo value that marks a waiting line; such a line gets the *（待） prefix below.
            int waitSiteNo = 1;
            List<PosTranFlowHD> data = new List<PosTranFlowHD>();
            // A return ticket takes the lines of status 1 or 2, and any other ticket takes only
            // the lines of status 0.
            if (isRtn)
            {
                data = foodInfoList.Where(p => p.Status == 1 || p.Status == 2).ToList();
            }
            else
            {
                data = foodInfoList.Where(p => p.Status == 0).ToList();
            }
            // The desk and the return log are found by the flow number. With no desk, the desk
            // fields on the ticket stay empty; the first log entry supplies the return reason.
            PosDeskInfo posDeskInfo = Core.Common.ServiceBase.StaticGetServiceByKey<IPosDeskFenviZa>(key).GetDeskInfoByFlowNo(flowNo);
            List<TranLog> lstLog = Core.Common.ServiceBase.StaticGetService<ITranLogService>().GetUpTranLogByFlowNos(new string[] { flowNo });
            List<kitFood> list2 = new List<kitFood>();
            // Each line is paired with its dish record by PluNo, and Sorts reads that dish's
            // printer fields, so every line's dish must be found.
            foreach (var item in data)
            {
                FoodInfo food = Core.Common.ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNo(item.PluNo);
                list2.Add(new kitFood()
                {
                    tranFlow = item,
                    foodInfo = food,
                });
            }

            // Groups from the three regular printer fields: PrinterName (0), PrinterNameExt1 (1)
            // and PrintKitAndKC (2), in that order.
            List<List<kitFood>> _tranFlowHD = new List<List<kitFood>>();
            var kind = Sorts(list2, 0);
            _tranFlowHD.AddRange(kind);
            var kind1 = Sorts(list2, 1);
            _tranFlowHD.AddRange(kind1);
            var kind2 = Sorts(list2, 2);
            _tranFlowHD.AddRange(kind2);
            List<List<kitFood>> kind3 = new List<List<kitFood>>();
            // Groups that end on the same printer are merged. Example: dish A with PrinterName K1
            // and dish B with PrinterNameExt1 K1 give one list [A, B] for K1. A line whose dish
            // names K1 in two of these fields appears twice in that list.
            foreach (var item in _tranFlowHD)
            {
                List<kitFood> lst = new List<kitFood>();
                foreach (var item2 in _tranFlowHD.Where(p => p[0].PosName == item[0].PosName).ToList())
                {
                    lst.AddRange(item2);
                }
                kind3.Add(lst);
            }
            // A merged list is built once per source group, so Distinct with Compare keeps one
            // list per printer name, the first in the order above.
            kind3 = kind3.Distinct(new Compare()).ToList();
            // PrinterNameExt2 groups are added without merging and are flagged isKC. They get the
            // stock caption and template even when they share a printer with a group above.
            var kind4 = Sorts(list2, 3);
            kind3.AddRange(kind4);
            // Caption is KitCaptionAdd when any line in the whole foodInfoList has status 1,
            // otherwise KitCaptionNew. A return uses KitCaptionReturn with type Food-, and a
            // non-empty printTypeName replaces the caption in every case.
            bool ifIsAdd = foodInfoList.Exists(p => p.Status == 1);
            string caption = "";
            string printType = "";
            if (ifIsAdd)
            {
                caption = Core.Common.ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionAdd");
                printType = "Food+";
            }
            else
            {
                caption = Core.Common.ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionNew");
                printType = "Food+";
            }
            if (isRtn)
            {
                caption= Core.Common.ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionReturn");
                printType = "Food-";
            }
            caption = string.IsNullOrEmpty(printTypeName) ? caption : printTypeName;
            // The stock caption and the settings list are read once for all groups. scInfos must
            // hold KitPrintOneByOne and, for returns, KitPrtRtnFood.
            string captionKc = Core.Common.ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitCaptionKc");
            List<ScInfo> scInfos = Core.Common.ServiceBase.StaticGetService<IScFenviZa>().GetScInfoAll();//取配置信息
            WareHouse wareHouse = Core.Common.ServiceBase.StaticGetService<IWareHouseService>().GetWareHouseById();//仓库信息
            // One ticket per printer group; every group is non-empty because it comes from a
            // GroupBy, so item[0] always exists.
            foreach (var item in kind3)
            {
                List<KitMaster> kitList = new List<KitMaster>();
                // The kitchen printers whose KitName equals the group's printer name. Only the
                // first one supplies options and templates, and the whole list is passed to
                // printing.
                List<tblkitPrtInfo> lstPrt = Core.Common.ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetKitPrintAll().Where(p => p.KitName == item[0].PosName).ToList();//查打印机信息 item[0].PosName
                if (item[0].isKC && lstPrt.Count != 0)
                {
                    // A stock group prints with the stock template, which is kept in
                    // KitKcBillName.
                    lstPrt[0].KitBillName = lstPrt[0].KitKcBillName; //厨打模板名称和库存盘点模板共用字段
                }
                if (lstPrt.Count != 0)
                {
                    List<KitBillCenter> centers = new List<KitBillCenter>();
                    List<KitDetail> list = new List<KitDetail>();
                    decimal subAmt = 0;
                    // Each line of the group becomes one ticket line, and subAmt adds up the
                    // ticket total.
                    foreach (var data2 in item)
                    {


                        //加单 SiteNO=1 标志
                        //加单加菜单菜肴名称前缀-无
                        string AddPSign = "";
                        // Prefix by precedence: a waiting line (SiteNo 1) first, then given (C),
                        // returned (B) and special price (T); any other line gets no prefix.
                        if (data2.tranFlow.SiteNo == waitSiteNo)
                        {
                            AddPSign = "*（待）";
                        }
                        else if (data2.tranFlow.SellWay == "C")
                        {
                            AddPSign = "*（赠）";
                        }
                        else if (data2.tranFlow.SellWay == "B")
                        {
                            AddPSign = "*（退）";
                        }
                        else if (data2.tranFlow.SellWay == "T")
                        {
                            AddPSign = "*（特）";
                        }

                        //合计
                        subAmt += data2.tranFlow.UnitPrice * data2.tranFlow.SaleQty ?? 1;

                        // The ?? above applies to the whole product price × quantity, so 12 × 2
                        // adds 24 and a line with no quantity adds 1. The taste text joins Remark,
                        // Feeds and Temps with commas and is null only when all three are null.
                        // For example, Remark "", Feeds "A" and Temps null give ",A".
                        KitBillCenter center = new KitBillCenter()
                        {
                            KitSuitPluName = "",//套餐菜肴名称
                            KitStoreName = wareHouse.WareHouseName,//仓库名称
                            KitStoreTel = wareHouse.WareHouseTel,//仓库电话
                            KitItemSeq = data2.tranFlow.ItemSeq.ToString(),//商品序号
                            KitFoodName = AddPSign + data2.tranFlow.PluName, //菜肴名称
                            KitQtyMark = "",//量米标识
                            KitFoodQty = data2.tranFlow.SaleQty.ToString(),//数量
                            KitFoodUnit = data2.tranFlow.UnitName,//单位
                            KitFoodTasteStr = data2.tranFlow.Remark == null && data2.tranFlow.Feeds == null && data2.tranFlow.Temps == null
                             ? null : (string.IsNullOrEmpty(data2.tranFlow.Remark) ? "" : data2.tranFlow.Remark) +
                             (string.IsNullOrEmpty(data2.tranFlow.Feeds) ? "" : ("," + data2.tranFlow.Feeds))
                              +( string.IsNullOrEmpty(data2.tranFlow.Temps) ? "" : ("," + data2.tranFlow.Temps)),
                            KitFoodRtnReason = "",//退菜原因
                            KitFoodSubName = data2.tranFlow.Plusubname,//菜肴子名称
                            KitFoodNo = data2.tranFlow.PluNo,//菜肴编号
                            KitFoodItemSize = data2.tranFlow.Itemsize,//规格编号
                            KitFoodPrice = data2.tranFlow.UnitPrice.ToString(),//单价
                            BcatNo = data2.tranFlow.BcatNo,//大类编号
                            ScatNo = data2.tranFlow.ScatNo,//小类编号
                            KitFoodCanSellDay = data2.tranFlow.CanSellDay.ToString(),//CanSellDay
                            KitFoodMKDate = DateTime.Now.ToString("yyyy-MM-dd"),//建档日期
                        };
                        // Category names are looked up only for the options that print per
                        // category: the big category for KitOption 4 and the small one for 5. That
                        // category must exist.
                        if (lstPrt[0].KitOption == 4)
                        {
                            center.BcatName = Core.Common.ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(data2.tranFlow.BcatNo).BCatName;//大类名称
                        }
                        else if (lstPrt[0].KitOption == 5)
                        {
                            center.ScatName = Core.Common.ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(data2.tranFlow.ScatNo).SCatName;//小类名称
                        }
                        centers.Add(center);
                    }
                    KitBillModel kitModel = new KitBillModel()
                    {
                        KitJumpMsg = "",
                        KitBillTypeName = item[0].isKC ? captionKc : caption,//单据类型
                        KitDeskName = posDeskInfo?.DeskName,//餐桌名称
                        KitHoldFlowNo = flowNo,//挂单号
                        KitOperMan = LoginUser?.Name,//经办人
                        KitSalesMan = LoginUser?.Name,//服务员
                        KitTimeStr = DateTime.Now.ToString("t"),//当前时间
                        KitCustNumber = posDeskInfo?.CustNumber.ToString()?? "0", //客数
                        KitBillRemark = posDeskInfo?.Remark?.ToString(), //备注

                        KitBillCatName = "",//类别名称
                        KitCenterList = centers,
                        KitSubAmt = subAmt.ToString(),//合计
                        KitPrinterName = item[0].PosName//打印机名称用来判断显示什么头部 反控使用
                    };
                    // Only the first log entry of the flow sets the ticket's return reason.
                    if (lstLog.Count != 0)
                    {
                        kitModel.KitBillRtnReason = lstLog[0].TranReason; //退订单原因
                    }
                    KitPosBillModel kitPosBillModel = new KitPosBillModel()
                    {
                        BillList = Core.Common.ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).GetPosBillAll(),
                    };
                    // Each comma piece of the taste text is cut down before printing. Without '-',
                    // the text after a full-width colon '：' is kept, or the whole piece if there
                    // is none. With '-' but no colon, the text before the last '-' is kept. With
                    // both, the run after the colon up to the last '-' is kept. So "Size：Large-2"
                    // gives "Large", and ",A" stays ",A".
                    foreach (var model in kitModel.KitCenterList)
                    {
                        if (!string.IsNullOrEmpty(model.KitFoodTasteStr))
                        {
                            string[] foodTaste = model.KitFoodTasteStr.Split(',');
                            List<string> foodTasteList = new List<string>();
                            foreach (string _foodTaste in foodTaste)
                            {
                                if (_foodTaste.IndexOf("-") == -1)
                                {
                                    string[] __foodTaste = _foodTaste.Split('：');
                                    foodTasteList.Add(__foodTaste.Length > 1 ? __foodTaste[1] : __foodTaste[0]);
                                }
                                else if (_foodTaste.IndexOf("：") == -1)
                                {
                                    System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@".*(?=\-)");
                                    foodTasteList.Add(rg.Match(_foodTaste).Value);
                                }
                                else
                                {
                                    System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"(?<=\：)\S+(?=\-)");
                                    foodTasteList.Add(rg.Match(_foodTaste).Value);//打印原因
                                }
                            }
                            model.KitFoodTasteStr = string.Join(",", foodTasteList);
                        }
                    }
                    kitPosBillModel.Model = kitModel;
                    // The master is a template reused by the cases below. Each stored master is a
                    // JSON copy taken after its flowno (and CatName) is set; without the copy,
                    // every entry already added would change along with kitMaster.
                    KitMaster kitMaster = new KitMaster()
                    {
                        WarehouseID = wareHouse.WareHouseID,
                        flowno = "",//流水号
                        printName = item[0].PosName,//打印机名称
                        tranFlowNo = item[0].tranFlow.FlowNo,//流水号
                        Caption = item[0].isKC ? captionKc : caption,//大标题
                        printType = item[0].isKC ? "Total-" : printType,//财务调用类型
                        deskno = posDeskInfo?.DeskNo,//门市编号
                        deskName = posDeskInfo?.DeskName,//门市名称
                        salesMan = LoginUser?.Name,//服务员名称
                        DCMan = LoginUser?.Name,//经办人名称
                        operID = LoginUser?.Id.ToString(),//操作人编号
                        operName = LoginUser?.Name,//操作人名称
                        custNumber = posDeskInfo?.CustNumber?? 0,//客数
                        PaiHao = "",//牌号
                        printFlag = "",//打印标志
                        tableManage = "",//餐桌台位管理
                        OperDate = Convert.ToDateTime(kitModel.KitTimeStr),//操作时间

                        printTime = "",//打印时间

                        CaptionCn = Core.Common.ServiceBase.StaticGetService<IScFenviZa>().GetPvalueByName("KitOption"+ lstPrt[0].KitOption), //厨打中文名称
                        TakeOutFlowNo = item[0].tranFlow.FlowNo,//外卖流水号
                        InRoomFlag = isWM ? "N":"Y",//宾客单标志
                        DetailErrIndex = "",//数据流水表故障序号
                        CancelReason = lstLog.Count > 0 ? lstLog[0]?.TranReason:"",//退单原因
                        JumpMsg = "",//不过单原因
                        deskRemark = posDeskInfo?.Remark,//执台备注
                        kitType = "",
                    };
                    // The first printer's KitOption decides the split: 2 gives one master per
                    // line, and 3 gives one master for the group plus one per line. 4 and 5 give
                    // one master per big or small category. Anything else, null counting as 0,
                    // stores a single master with an empty flowno and no details.
                    switch (lstPrt[0].KitOption ?? 0)
                    {
                        case 2://2：无单头逐项打印
                            foreach (var item2 in item)
                            {
                                // Every line gets a new kitchen flow number and its own copy of
                                // the master.
                                kitMaster.flowno = Core.Common.ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();//流水号
                                kitList.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitMaster>(Newtonsoft.Json.JsonConvert.SerializeObject(kitMaster)));


                                // In this case the detail is stored only through the per-unit
                                // copies below, that is, only when KitPrintOneByOne is Y.
                                KitDetail kitDetail = new KitDetail()
                                {
                                    WarehouseID = wareHouse.WareHouseID,
                                    flowno = kitMaster.flowno,//流水号
                                    itemseq = item2.tranFlow.ItemSeq ?? 0,//单号
                                    siteno = "0",//站点
                                    foodType = item2.tranFlow.FoodType,//菜肴类型
                                    pluName = item2.tranFlow.PluName,//菜肴名称
                                    Qty = item2.tranFlow.SaleQty ?? 0,//数量
                                    unitPrice = item2.tranFlow.UnitPrice,//单价
                                    tasteStr = item2.tranFlow.Remark,//口味
                                    CanSellDay = item2.tranFlow.CanSellDay ?? 0,//CanSellDay
                                    unitName = item2.tranFlow.UnitName,//单位
                                    bcatno = item2.tranFlow.BcatNo,//大类编号
                                    scatno = item2.tranFlow.ScatNo,//小类编号
                                    itemsize = item2.tranFlow.Itemsize,//规格
                                    Remark = item2.tranFlow.Remark,//备注
                                    pluno = item2.tranFlow.PluNo,//菜肴编号
                                    plusubName = item2.tranFlow.Plusubname,//菜肴子名称
                                    suitPluName = "",//赠送细项所属套餐 赠送菜显示左侧小字是菜名L1置0
                                    RtnReason = rtnReasons,//退菜原因
                                    MainPrtName = "",//内部分单名
                                    HcFlag = "",//合菜标志 1
                                    HcQty = "",//合菜数量
                                    QtyMark = "",//量米标记可为空
                                };

                                // With KitPrintOneByOne Y, a line is split into one detail per
                                // unit, each with Qty 1 and QtyMark n/total. total is the quantity
                                // of the whole group, and n restarts at 1 on each line: lines of 2
                                // and 1 give 1/3, 2/3 and 1/3. A fractional quantity rounds up, so
                                // 1.5 gives two copies.
                                if (scInfos.FirstOrDefault(p => p.PName == "KitPrintOneByOne").PValue == "Y")
                                {
                                    //逐项打印的话数量拆分你，多个打印机就多次，单个打印机一次
                                    decimal? _qty = item.Sum(p => p.tranFlow.SaleQty);
                                    int iqty = 1;//串号使用为1
                                    for (int i = 0; i < item2.tranFlow.SaleQty; i++)
                                    {

                                        kitDetail.QtyMark = iqty.ToString() + "/" + ((int)_qty.Value).ToString();//量米
                                        kitDetail.Qty =1.0m;//串号 1/3 2/3 3/3
                                        list.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitDetail>(Newtonsoft.Json.JsonConvert.SerializeObject(kitDetail)));
                                        iqty++;
                                    }
                                }
                            }
                            break;
                        // One master holds all of the group's lines under a single flow number.
                        // Its copy is stored before the per-line masters below change
                        // kitMaster.flowno.
                        case 3:
                            kitMaster.flowno = Core.Common.ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();//流水号
                            kitList.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitMaster>(Newtonsoft.Json.JsonConvert.SerializeObject(kitMaster)));
                            // Every line is stored once under the group master, whatever
                            // KitPrintOneByOne says.
                            foreach (var item2 in item)
                            {
                                KitDetail kitDetail = new KitDetail();
                                kitDetail.WarehouseID = wareHouse.WareHouseID;
                                kitDetail.flowno = kitMaster.flowno;//流水号
                                kitDetail.itemseq = item2.tranFlow.ItemSeq ?? 0;//单号
                                kitDetail.siteno = "0";//站点
                                kitDetail.foodType = item2.tranFlow.FoodType;//菜肴类型
                                kitDetail.pluName = item2.tranFlow.PluName;//菜肴名称
                                kitDetail.Qty = item2.tranFlow.SaleQty ?? 0;//数量
                                kitDetail.unitPrice = item2.tranFlow.UnitPrice;//单价
                                kitDetail.tasteStr = item2.tranFlow.Remark;//口味
                                kitDetail.CanSellDay = item2.tranFlow.CanSellDay ?? 0;//CanSellDay
                                kitDetail.unitName = item2.tranFlow.UnitName;//单位
                                kitDetail.bcatno = item2.tranFlow.BcatNo;//大类编号
                                kitDetail.scatno = item2.tranFlow.ScatNo;//小类编号
                                kitDetail.itemsize = item2.tranFlow.Itemsize;//规格
                                kitDetail.Remark = item2.tranFlow.Remark;//备注
                                kitDetail.pluno = item2.tranFlow.PluNo;//菜肴编号
                                kitDetail.plusubName = item2.tranFlow.Plusubname;//菜肴子名称
                                kitDetail.suitPluName = "";//赠送细项所属套餐 赠送菜显示左侧小字是菜名L1置0
                                kitDetail.RtnReason = rtnReasons;//退菜原因
                                kitDetail.MainPrtName = "";//内部分单名
                                kitDetail.HcFlag = "";//合菜标志 1
                                kitDetail.HcQty = "";//合菜数量
                                kitDetail.QtyMark = "";//量米标记可为空
                                list.Add(kitDetail);
                            }
                            // Each line then also gets its own master and, when KitPrintOneByOne
                            // is Y, per-unit details as in case 2.
                            foreach (var item2 in item)
                            {
                                kitMaster.flowno = Core.Common.ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();//流水号
                                kitList.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitMaster>(Newtonsoft.Json.JsonConvert.SerializeObject(kitMaster)));

                                KitDetail kitDetail = new KitDetail()
                                {
                                    WarehouseID = wareHouse.WareHouseID,
                                    flowno = kitMaster.flowno,//流水号
                                    itemseq = item2.tranFlow.ItemSeq ?? 0,//单号
                                    siteno = "0",//站点
                                    foodType = item2.tranFlow.FoodType,//菜肴类型
                                    pluName = item2.tranFlow.PluName,//菜肴名称
                                    Qty = item2.tranFlow.SaleQty ?? 0,//数量
                                    unitPrice = item2.tranFlow.UnitPrice,//单价
                                    tasteStr = item2.tranFlow.Remark,//口味
                                    CanSellDay = item2.tranFlow.CanSellDay ?? 0,//CanSellDay
                                    unitName = item2.tranFlow.UnitName,//单位
                                    bcatno = item2.tranFlow.BcatNo,//大类编号
                                    scatno = item2.tranFlow.ScatNo,//小类编号
                                    itemsize = item2.tranFlow.Itemsize,//规格
                                    Remark = item2.tranFlow.Remark,//备注
                                    pluno = item2.tranFlow.PluNo,//菜肴编号
                                    plusubName = item2.tranFlow.Plusubname,//菜肴子名称
                                    suitPluName = "",//赠送细项所属套餐 赠送菜显示左侧小字是菜名L1置0
                                    RtnReason = rtnReasons,//退菜原因
                                    MainPrtName = "",//内部分单名
                                    HcFlag = "",//合菜标志 1
                                    HcQty = "",//合菜数量
                                    QtyMark = "",//量米标记可为空
                                };
                                if (scInfos.FirstOrDefault(p => p.PName == "KitPrintOneByOne").PValue == "Y")
                                {
                                    //逐项打印的话数量拆分你，多个打印机就多次，单个打印机一次
                                    decimal? _qty = item.Sum(p => p.tranFlow.SaleQty);
                                    int iqty = 1;//串号使用为1
                                    for (int i = 0; i < item2.tranFlow.SaleQty; i++)
                                    {

                                        kitDetail.QtyMark = iqty.ToString() + "/" + ((int)_qty.Value).ToString();//量米
                                        kitDetail.Qty = 1.0m;//串号 1/3 2/3 3/3
                                        list.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitDetail>(Newtonsoft.Json.JsonConvert.SerializeObject(kitDetail)));
                                        iqty++;
                                    }
                                }
                            }
                            break;
                        case 4:
                            // One master per big category in the group, titled with the category
                            // name in 【】, with its details under the same new flow number. The
                            // category must exist.
                            foreach (List<kitFood> kitFoods in item.GroupBy(e => e.tranFlow.BcatNo).Select(g => g.ToList()).ToList())
                            {
                                kitMaster.flowno=Core.Common.ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();//流水号
                                                                                                                                   //大类分项打前面项标
                                FoodBCat foodBCat = Core.Common.ServiceBase.StaticGetService<IFoodBCatService>().GetFoodBCatByNo(kitFoods[0].tranFlow.BcatNo);
                                kitMaster.CatName = "【" + foodBCat.BCatName + "】";
                                foreach (var item2 in kitFoods)
                                {
                                    KitDetail kitDetail = new KitDetail()
                                    {
                                        WarehouseID = wareHouse.WareHouseID,
                                        flowno = kitMaster.flowno,//流水号
                                        itemseq = item2.tranFlow.ItemSeq ?? 0,//单号
                                        siteno = "0",//站点
                                        foodType = item2.tranFlow.FoodType,//菜肴类型
                                        pluName = item2.tranFlow.PluName,//菜肴名称
                                        Qty = item2.tranFlow.SaleQty ?? 0,//数量
                                        unitPrice = item2.tranFlow.UnitPrice,//单价
                                        tasteStr = item2.tranFlow.Remark,//口味
                                        CanSellDay = item2.tranFlow.CanSellDay ?? 0,//CanSellDay
                                        unitName = item2.tranFlow.UnitName,//单位
                                        bcatno = item2.tranFlow.BcatNo,//大类编号
                                        scatno = item2.tranFlow.ScatNo,//小类编号
                                        itemsize = item2.tranFlow.Itemsize,//规格
                                        Remark = item2.tranFlow.Remark,//备注
                                        pluno = item2.tranFlow.PluNo,//菜肴编号
                                        plusubName = item2.tranFlow.Plusubname,//菜肴子名称
                                        suitPluName = "",//赠送细项所属套餐 赠送菜显示左侧小字是菜名L1置0
                                        RtnReason = rtnReasons,//退菜原因
                                        MainPrtName = "",//内部分单名
                                        HcFlag = "",//合菜标志 1
                                        HcQty = "",//合菜数量
                                        QtyMark = "",//量米标记可为空
                                    };
                                    list.Add(kitDetail);
                                }
                                // The copy is taken after the details, and its CatName and flowno
                                // are this category's; the next category overwrites both on
                                // kitMaster.
                                kitList.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitMaster>(Newtonsoft.Json.JsonConvert.SerializeObject(kitMaster)));
                            }
                            break;
                        case 5:
                            // Same as case 4, but grouped by small category.
                            foreach (List<kitFood> kitFoods in item.GroupBy(e => e.tranFlow.ScatNo).Select(g => g.ToList()).ToList())
                            {
                                kitMaster.flowno = Core.Common.ServiceBase.StaticGetService<IBasicFenviZa>().GetKitMasterFlowNo();//流水号
                                                                                                                                     //小类分项打前面项标
                                FoodSCat foodSCat = Core.Common.ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNo(kitFoods[0].tranFlow.ScatNo);
                                kitMaster.CatName = "【" + foodSCat.SCatName + "】";
                                foreach (var item2 in kitFoods)
                                {
                                    KitDetail kitDetail = new KitDetail()
                                    {
                                        WarehouseID = wareHouse.WareHouseID,
                                        flowno = kitMaster.flowno,//流水号
                                        itemseq = item2.tranFlow.ItemSeq ?? 0,//单号
                                        siteno = "0",//站点
                                        foodType = item2.tranFlow.FoodType,//菜肴类型
                                        pluName = item2.tranFlow.PluName,//菜肴名称
                                        Qty = item2.tranFlow.SaleQty ?? 0,//数量
                                        unitPrice = item2.tranFlow.UnitPrice,//单价
                                        tasteStr = item2.tranFlow.Remark,//口味
                                        CanSellDay = item2.tranFlow.CanSellDay ?? 0,//CanSellDay
                                        unitName = item2.tranFlow.UnitName,//单位
                                        bcatno = item2.tranFlow.BcatNo,//大类编号
                                        scatno = item2.tranFlow.ScatNo,//小类编号
                                        itemsize = item2.tranFlow.Itemsize,//规格
                                        Remark = item2.tranFlow.Remark,//备注
                                        pluno = item2.tranFlow.PluNo,//菜肴编号
                                        plusubName = item2.tranFlow.Plusubname,//菜肴子名称
                                        suitPluName = "",//赠送细项所属套餐 赠送菜显示左侧小字是菜名L1置0
                                        RtnReason = rtnReasons,//退菜原因
                                        MainPrtName = "",//内部分单名
                                        HcFlag = "",//合菜标志 1
                                        HcQty = "",//合菜数量
                                        QtyMark = "",//量米标记可为空
                                    };
                                    list.Add(kitDetail);
                                }
                                kitList.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<KitMaster>(Newtonsoft.Json.JsonConvert.SerializeObject(kitMaster)));
                            }
                            break;
                        default:
                            // With no split option, kitMaster itself is stored with flowno "" and
                            // no details.
                            kitList.Add(kitMaster);
                            break;
                    }
                    // Masters are stored before their details, and then the ticket is printed. A
                    // return ticket is printed only when KitPrtRtnFood is Y.
                    if (lstPrt.Count != 0)
                    {
                        //保存厨打单
                        Core.Common.ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitMaster(kitList);
                        Core.Common.ServiceBase.StaticGetServiceByKey<IKitDetailService>(key).AddKitDetails(list);
                        //打印
                        string result = string.Empty;
                        if ( isRtn) //退菜不打印判断
                        {
                            if (scInfos.FirstOrDefault(p => p.PName == "KitPrtRtnFood").PValue == "Y")
                            {
                                result = PrintSetting.KitPrint(Newtonsoft.Json.JsonConvert.SerializeObject(kitPosBillModel), lstPrt, Newtonsoft.Json.JsonConvert.SerializeObject(scInfos));//打印
                            }
                        }
                        else
                        {
                            result = PrintSetting.KitPrint(Newtonsoft.Json.JsonConvert.SerializeObject(kitPosBillModel), lstPrt, Newtonsoft.Json.JsonConvert.SerializeObject(scInfos));//打印
                        }

                        // Any printer answer other than ok is shown in a message box, and the loop
                        // goes on with the next group.
                        if (result != "ok")
                        {
                            System.Windows.Forms.MessageBox.Show(result);
                        }
                    }
                }
                else
                {
                    // A group whose printer name matches no kitchen printer is skipped after
                    // telling the user, and nothing is stored for it.
                    System.Windows.Forms.MessageBox.Show("打印机:" + item[0].PosName + "不存在");
                }
            }
        }

        /// <summary>
        /// Groups lines by one printer field of their dish: 0 is PrinterName, 1 is PrinterNameExt1,
        /// 2 is PrintKitAndKC, and any other value is PrinterNameExt2. Lines whose field is null or
        /// "NONE" are left out. Each group becomes new kitFood entries whose PosName is the group's
        /// printer, with isKC true only for the PrinterNameExt2 field. For example, dishes with K1,
        /// K1, K2 and NONE give [K1: 2 lines] and [K2: 1 line].
        /// </summary>
        public static List<List<kitFood>> Sorts(List<kitFood> kitFood, int name)
        {
            List<List<kitFood>> _kitFood3 = new List<List<kitFood>>();//最终结果
            List<List<kitFood>> lstKitFood = new List<List<kitFood>>();//转换结果
            if (name == 0)
            {
                // GroupBy keeps printers in order of first appearance and lines in their input
                // order within each group.
                lstKitFood = kitFood.Where(p => p.foodInfo.PrinterName != "NONE" && p.foodInfo.PrinterName != null).GroupBy(c => new { c.foodInfo.PrinterName }).Select(g => g.ToList()).ToList();
            }
            else if (name == 1)
            {
                lstKitFood = kitFood.Where(p => p.foodInfo.PrinterNameExt1 != "NONE" && p.foodInfo.PrinterNameExt1 != null).GroupBy(c => new { c.foodInfo.PrinterNameExt1 }).Select(g => g.ToList()).ToList();
            }
            else if (name == 2)
            {
                lstKitFood = kitFood.Where(p => p.foodInfo.PrintKitAndKC != "NONE" && p.foodInfo.PrintKitAndKC != null).GroupBy(c => new { c.foodInfo.PrintKitAndKC }).Select(g => g.ToList()).ToList();

            }
            else
            {
                lstKitFood = kitFood.Where(p => p.foodInfo.PrinterNameExt2 != "NONE" && p.foodInfo.PrinterNameExt2 != null).GroupBy(c => new { c.foodInfo.PrinterNameExt2 }).Select(g => g.ToList()).ToList();
            }

            foreach (var item in lstKitFood)
            {
                // New entries let the same line carry a different PosName in each field's groups
                // while the kitFood items passed in stay unchanged.
                List<TorveTor.IModuleServices.CookbookOrder.Models.kitFood> list = new List<TorveTor.IModuleServices.CookbookOrder.Models.kitFood>();
                foreach (var food in item)
                {
                    if (name == 0)
                    {
                        TorveTor.IModuleServices.CookbookOrder.Models.kitFood kitFood2 = new TorveTor.IModuleServices.CookbookOrder.Models.kitFood()
                        {
                            foodInfo = food.foodInfo,
                            tranFlow = food.tranFlow,
                            PosName = item[0].foodInfo.PrinterName,
                            isKC = false,
                        };
                        list.Add(kitFood2);
                    }
                    else if (name == 1)
                    {
                        TorveTor.IModuleServices.CookbookOrder.Models.kitFood kitFood2 = new TorveTor.IModuleServices.CookbookOrder.Models.kitFood()
                        {
                            foodInfo = food.foodInfo,
                            tranFlow = food.tranFlow,
                            PosName = item[0].foodInfo.PrinterNameExt1,
                            isKC = false,
                        };
                        list.Add(kitFood2);
                    }
                    else if (name == 2)
                    {
                        TorveTor.IModuleServices.CookbookOrder.Models.kitFood kitFood2 = new TorveTor.IModuleServices.CookbookOrder.Models.kitFood()
                        {
                            foodInfo = food.foodInfo,
                            tranFlow = food.tranFlow,
                            PosName = item[0].foodInfo.PrintKitAndKC,
                            isKC = false,
                        };
                        list.Add(kitFood2);
                    }
                    else
                    {
                        TorveTor.IModuleServices.CookbookOrder.Models.kitFood kitFood2 = new TorveTor.IModuleServices.CookbookOrder.Models.kitFood()
                        {
                            foodInfo = food.foodInfo,
                            tranFlow = food.tranFlow,
                            PosName = item[0].foodInfo.PrinterNameExt2,
                            isKC = true,
                        };
                        list.Add(kitFood2);
                    }
                }
                _kitFood3.Add(list);
            }
            return _kitFood3;
        }

        /// <summary>
        /// Two groups are equal when their first entries name the same printer. Each list must be
        /// non-empty with a non-null PosName, as the lists from Sorts are.
        /// </summary>
        public class Compare : IEqualityComparer<List<kitFood>>
        {
            public bool Equals(List<kitFood> x, List<kitFood> y)
            {
                return x[0].PosName == y[0].PosName;
            }

            public int GetHashCode(List<kitFood> obj)
            {
                return obj[0].PosName.GetHashCode();
            }
        }
    }
}
