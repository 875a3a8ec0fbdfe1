/*
 * Rounds a price string by editing its digits according to the RoundOptionExt POS parameter, and
 * builds the sale-row list returned for a desk. subTotal splits the amount at the decimal point
 * and edits the fraction digits for the chosen option. When rounding up reaches the integer part,
 * it hands the integer digits to CarryOne, which carries through trailing 9s. GetDeskSaleList
 * finds the desk's transaction flow, loads its sale rows and maps each to a DeskSaleRowData with
 * the quantity as a string. The two parts share no state, and subTotal reads the parameter again
 * on every call.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.ThirdAssistant;
using SocketClient.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TorveTor.Modules.ThirdAssistant.Domain
{

    /// <summary>
    /// 无线点餐菜单附加服务
    /// </summary>
    public partial class WxOrderSendService : IWxOrderSendService
    {
        /// <summary>
        /// 小计四舍五入
        /// </summary>
        public string subTotal(string amt)
        {
            // The option is read on each call before any parsing. An amount with no decimal point
            // is returned unchanged whatever the option, and an option other than 1 to 6 also
            // returns the input as it was.
            var roundOption = ServiceBase.StaticGetService<ITsPosFenviZa>().GetTsPosInfoByParaName("RoundOptionExt").ParaValue;
            var amts = amt.Split('.');
            var lens = amts[0].Length;
            if (amts.Length >= 2)
            {
                switch (roundOption)
                {
                    // Option 1 rounds on the second fraction digit to tenths, keeping two places:
                    // 12.34 becomes 12.30, 12.36 becomes 12.40 and 12.96 becomes 13.00. Amounts
                    // with a single fraction digit are returned as they are.
                    case "1":
                        if (amts[1].Length >= 2)
                        {
                            if (amts[1][1] < '5')
                            {
                                amts[1] = amts[1].Remove(1, 1);
                                amts[1] = amts[1].Insert(1, "0");
                            }
                            else
                            {
                                amts[1] = amts[1].Remove(1, 1);
                                amts[1] = amts[1].Insert(1, "0");
                                // The first fraction digit is bumped with wrap-around, and only a
                                // 9 wrapping to 0 carries into the integer part.
                                int num1 = Convert.ToInt32(amts[1][0].ToString());
                                amts[1] = amts[1].Remove(0, 1);
                                amts[1] = amts[1].Insert(0, ((num1 + 1) % 10).ToString());
                                if (num1 == 9) amts[0] = CarryOne(amts[0]);
                            }
                        }
                        break;
                    // Option 2 rounds to a whole unit on the first fraction digit. Padding first
                    // makes 12.5 behave like 12.50, so 12.5 gives 13.00 and 12.49 gives 12.00.
                    case "2":
                        if (amts[1].Length >= 1)
                        {
                            amts[1] = amts[1].PadRight(2, '0');
                            if (amts[1][0] >= '5')
                            {
                                amts[1] = amts[1].Remove(0, 2);
                                amts[1] = amts[1].Insert(0, "0");
                                amts[1] = amts[1].Insert(1, "0");
                             
                                // The carry goes into the integer part, moving past any
                                // trailing 9s.
                                amts[0] = CarryOne(amts[0]);
                            }
                            else
                            {

                                amts[1] = amts[1].Remove(0, 2);
                                amts[1] = amts[1].Insert(0, "0");
                                amts[1] = amts[1].Insert(1, "0");
                            }
                        }
                        break;
                    // Option 3 zeroes the second fraction digit with no carry, so 12.37 becomes
                    // 12.30.
                    case "3":
                        if (amts[1].Length >= 2)
                        {
                            amts[1] = amts[1].Remove(1, 1);
                            amts[1] = amts[1].Insert(1, "0");
                        }
                        break;
                    case "4":
                        if (amts[1].Length >= 1)
                        {
                            amts[1] = amts[1].PadRight(2, '0');
                            amts[1] = amts[1].Remove(0, 2);
                            amts[1] = amts[1].Insert(0, "0");
                            amts[1] = amts[1].Insert(1, "0");
                        }
                        // Option 4 truncates to the integer part and returns it without a decimal
                        // point, so 12.99 gives 12.
                        return amts[0];
                    // Option 5 rounds up to the next half unit using only the first fraction
                    // digit. A zero gives .00, digits 1 to 5 give .50 and 6 to 9 carry into the
                    // integer. So 12.3 becomes 12.50, 12.7 becomes 13.00 and 12.05 becomes 12.00.
                    case "5":
                        if (amts[1].Length >= 1)
                        {
                            amts[1] = amts[1].PadRight(2, '0');
                            if (amts[1][0] == '0')
                            {
                                amts[1] = amts[1].Remove(0, 2);
                                amts[1] = amts[1].Insert(0, "0");
                                amts[1] = amts[1].Insert(1, "0");
                            }
                            else
                            {
                                if (amts[1][0] <= '5')
                                {
                                    amts[1] = amts[1].Remove(0, 2);
                                    amts[1] = amts[1].Insert(0, "5");
                                    amts[1] = amts[1].Insert(1, "0");

                                }
                                else
                                {
                                    amts[1] = amts[1].Remove(0, 2);
                                    amts[1] = amts[1].Insert(0, "0");
                                    amts[1] = amts[1].Insert(1, "0");
                                    amts[0] = CarryOne(amts[0]);
                                }
                            }
                        }
                        break;
                    // Option 6 rounds up to a whole unit unless the first fraction digit is zero:
                    // 12.1 gives 13.00, while 12.09 gives 12.00.
                    case "6":
                        if (amts[1].Length >= 1)
                        {
                            amts[1] = amts[1].PadRight(2, '0');
                            if (amts[1][0] == '0')
                            {
                                amts[1] = amts[1].Remove(0, 2);
                                amts[1] = amts[1].Insert(0, "0");
                                amts[1] = amts[1].Insert(1, "0");
                            }
                            else
                            {
                               
                                amts[1] = amts[1].Remove(0, 2);
                                amts[1] = amts[1].Insert(0, "0");
                                amts[1] = amts[1].Insert(1, "0");
                                amts[0] = CarryOne(amts[0]);
                            }
                        }
                        break;
                    default:
                        return amt;
                }
                // Fraction digits beyond the second are left by the edits above and rejoined as
                // they stand.
                return string.Join(".", amts);
            }
            else
            {
                return amt;
            }
        }

        /// <summary>
        /// Adds one to a string of decimal digits: trailing 9s become 0 and the next digit is
        /// incremented, so 129 becomes 130. If every digit is a 9, or the run stops at a non-digit
        /// such as a leading minus sign, a 1 is inserted just after that point. So 99 becomes 100,
        /// -9 becomes -10, and an empty integer part (as in .5) becomes 1.
        /// </summary>
        private static string CarryOne(string s)
        {
            var chars = s.ToCharArray();
            int i = chars.Length - 1;
            while (i >= 0 && chars[i] == '9') { chars[i] = '0'; i--; }
            if (i >= 0 && char.IsDigit(chars[i])) { chars[i]++; return new string(chars); }
            return new string(chars).Insert(i + 1, "1");
        }

        /// <summary>
        ///  获取桌台销售信息入口
        /// </summary>
        public ServiceSaleRowResult GetDeskSaleList(ClientCommand clientcommand)
        {
            ServiceSaleRowResult.Data data = new ServiceSaleRowResult.Data{};
            // The reply starts as code 0 with the empty-desk message. ReturnMsg is replaced with
            // the success text before returning, so that wording does not reach the caller on any
            // path that completes.
            var returnResult = new ServiceSaleRowResult()
            {
                ReturnCode = "0",
                ReturnMsg = "当前桌台状态为[空台]！",
                SessionId = clientcommand.SessionId
            };

            // A desk that is not found is handled as quick sale. A found desk without a flow
            // number leaves saleLists empty and yields no rows.
            var deskInfo = _posDeskFenviZa.GetPosDeskInfoByNo(clientcommand.DeskNo);
            var flowNo = "";
            var saleLists = new List<PosTranFlowHD>();

            if (deskInfo == null)
            {
                // The flow number comes from the first quick-flag row whose SellWay is not B, or a
                // new one is drawn when there is none. The row list is then reloaded without that
                // SellWay filter.
                var ps = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByQuickFlag().Where(p => p.SellWay != "B").ToList();
                flowNo = ps.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : ps.FirstOrDefault().FlowNo;
                saleLists = _posTranFlowHDService.GetPosTranFlowHDByQuickFlag();
            }
            else if (deskInfo != null && !string.IsNullOrEmpty(deskInfo.TranFlowno))
            {
                flowNo = deskInfo.TranFlowno;
                // For a desk with an open flow, only rows with Status 1, SellWay other than B and
                // a positive quantity are listed.
                saleLists = _posTranFlowHDService.GetPosTranFlowHDByFlowNo(flowNo).Where(p => p.Status == 1 && p.SellWay != "B" && p.SaleQty > 0).ToList();
               
            }
            // The lookups chain on each other's keys: PLU numbers give food records, their CatNo
            // values give small categories, and those BCatNo values give big categories.
            var foodInfos = ServiceBase.StaticGetService<IFoodFenviZa>().GetFoodInfoByNos(saleLists.Select(p => p.PluNo).ToList());
            var foodSCats = ServiceBase.StaticGetService<IFoodSCatService>().GetFoodSCatByNos(foodInfos.Select(p => p.CatNo).ToList());
            var foodBCats = ServiceBase.StaticGetService<IFoodBCatService>().GetFoodSCatByNos(foodSCats.Select(p => p.BCatNo).ToList());
            
            // Each sale row maps one-to-one to a DeskSaleRowData, in the order the service
            // returned the rows.
            var saleRows = saleLists.Select(tg =>
            {
                return new DeskSaleRowData
                {
                    PluNo = tg.PluNo,
                    PluName = tg.PluName,
                    SaleQty = tg.SaleQty.ToString()
                };
            }).ToList();

            data.RowData = new ServiceSaleRowResult.Row { RowData = saleRows};

            returnResult.ReturnList = data;

            returnResult.ReturnMsg = "返回成功!";
            return returnResult;
        }
    }
}
