/*
 * Computes the bill figures for the current table, or for the quick-service flow when isFastFood
 * is set. It loads the flow lines into _posTranFlowHDs and the payment rows, then derives the list
 * total and the amount due after any bill discount and special reduction. When a payment row
 * carries a member number, it also derives a member-adjusted amount due. The rounded amount due,
 * the reduction, the member saving, the item count and a queue number are returned, and
 * _posTranFlowHDs and _quickFlowNo are overwritten along the way.
 */
using CyvaVel.Core.Logger;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591

namespace TorveTor.Events
{
    public partial class FormEvents
    {
        
        /// <summary>
        /// 获取账单总额，减免总额，实际金额等
        /// </summary>
        /// <returns>新总额，减免，应收金额</returns>
        private TorveTor.Models.OrderTotal GetOrderTotal(bool isFastFood = false)
        {
            // mbType.Discount is divided by this to form the multiplier for member-discounted
            // lines.
            int divisor = 100;
            // HkSvrFlag "Y" resolves the flow-detail service by the key "Secondary"; any other
            // value uses a null key.
            var dataSource = ServiceBase.StaticGetService<IPosFenviZa>().GetPosInfo().HkSvrFlag == "Y" ? "Secondary" : null;
            string tranFlowNo = _currentPosDeskInfo?.TranFlowno;
            if (isFastFood)
            {
                // The quick-service flow number is cached, so the lookup below runs only once. The
                // first quick-flagged flow is reused, and if none exists a new number is issued.
                if (_quickFlowNo == null)
                {
                    var flow = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(dataSource).GetPosTranFlowHDByQuickFlag();
                    string quickFlowNo = flow.Count == 0 ? ServiceBase.StaticGetService<IBasicFenviZa>().GetTranFlowNo() : flow.FirstOrDefault().FlowNo;
                    tranFlowNo = quickFlowNo;
                    _quickFlowNo = quickFlowNo;
                }
                else
                {
                    tranFlowNo = _quickFlowNo;
                }
            }

            // Merged bills are loaded together only while paying and only if the current flow is
            // among them.
            if (_multipleTranflowNos != null && _multipleTranflowNos.Contains(tranFlowNo) && _isPay)
            {
                _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(dataSource).GetPosTranFlowHDByFlowNos(_multipleTranflowNos.ToArray());
            }
            else
            {
                _posTranFlowHDs = ServiceBase.StaticGetServiceByKey<IPosTranFlowHDService>(dataSource).GetPosTranFlowHDByFlowNo(tranFlowNo);
            }



            // Payment rows are read for the current flow number only, even when merged flows were
            // loaded.
            var payH = GetPosTranPayHDByFlowNo(tranFlowNo, dataSource);//支付付款数据

            // Only the first matching payment row supplies the bill discount, and only the first
            // supplies the special reduction.
            var discWay = payH.Where(p => !string.IsNullOrEmpty(p.DiscStr)).FirstOrDefault();   //折扣方式
            var specWay = payH.Where(p => p.SpDiscAmt!=null && p.SpDiscAmt>0).FirstOrDefault();   //特殊优惠方式
            // DiscStr is a percentage (divided by 100 below), so "90" means pay 90%. discount is
            // null exactly when discWay is null, and a non-numeric DiscStr makes decimal.Parse
            // throw.
            decimal? discount = string.IsNullOrEmpty(discWay?.DiscStr) ? (decimal?)null : decimal.Parse(discWay.DiscStr);  //折扣

            decimal totalPrice = 0;  //总价
            decimal discTotal = 0;      //销售金额
            decimal sumAmount = 0;     //账单应收总额


            // Every total below adds "A" lines and subtracts "B" and "D" lines. For example, A
            // lines at OrgPrice 100 and 50 with one B line at 30 give totalPrice 120.
            var ordinary = _posTranFlowHDs.Where(p => p.SellWay == "A").ToList(); //普通销售
            var packages = _posTranFlowHDs.Where(p => p.SellWay == "B"); //套餐
            var allWaiMai = _posTranFlowHDs.Where(p => p.SellWay == "D"); //外卖

            // Without a bill discount: discTotal 120 and SpDiscAmt 10 give sumAmount 110.
            if (discount == null)
            {
                totalPrice = ordinary.Sum(p => p.OrgPrice.GetValueOrDefault()) - packages.Sum(p => p.OrgPrice.GetValueOrDefault()) - allWaiMai.Sum(p=>p.OrgPrice.GetValueOrDefault());
                discTotal = ordinary.Sum(p => p.SaleAmt) - packages.Sum(p => p.SaleAmt) - allWaiMai.Sum(p=>p.SaleAmt);
                sumAmount = discTotal - (specWay?.SpDiscAmt ?? 0);
            }
            else
            {
                //未打折部分的金额
                decimal undiscountedTotal = ordinary.Where(p => p.DiscFlag == "N").Sum(p => p.SaleAmt) - packages.Where(p => p.DiscFlag == "N").Sum(p => p.SaleAmt) - allWaiMai.Where(p => p.DiscFlag == "N").Sum(p => p.SaleAmt);

                // Only DiscFlag "Y" lines are scaled, and they are scaled from their original
                // price; for these, discTotal covers only "Y" lines. For example, discount 90,
                // discounted originals 200, undiscounted 50 and reduction 10 give 200 × 0.9 + 50 −
                // 10 = 220.
                totalPrice = ordinary.Sum(p => p.OrgPrice.GetValueOrDefault()) - packages.Sum(p => p.OrgPrice.GetValueOrDefault()) - allWaiMai.Sum(p => p.OrgPrice.GetValueOrDefault());

                //打折部分的原金额
                decimal discountTotal = ordinary.Where(p => p.DiscFlag == "Y").Sum(p => p.OrgPrice.GetValueOrDefault()) - packages.Where(p => p.DiscFlag == "Y").Sum(p => p.OrgPrice.GetValueOrDefault()) - allWaiMai.Where(p => p.DiscFlag == "Y").Sum(p => p.OrgPrice.GetValueOrDefault());

                //打折部分的销售金额
                discTotal = ordinary.Where(p => p.DiscFlag == "Y").Sum(p => p.SaleAmt) - packages.Where(p => p.DiscFlag == "Y").Sum(p => p.SaleAmt) - allWaiMai.Where(p => p.DiscFlag == "Y").Sum(p => p.SaleAmt);

                //应收金额=打折部分的原金额*折扣+未打折部分
                sumAmount = discountTotal * (discount.Value / 100) + undiscountedTotal - (specWay?.SpDiscAmt ?? 0);
            }
            // Stays zero unless a member payment row exists and the member type's SellWay is not
            // "N".
            var memberDisc = 0m;  //会员减免金额

            var discMbvipWay = payH.Where(p => !string.IsNullOrEmpty(p.VipNo)).FirstOrDefault();//会员扣款

            if (discMbvipWay != null)
            {
                PosMbInfo mbInfo = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByMbNo(discMbvipWay.VipNo);
                var mbType = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mbInfo.Mbtype);
                var memberTotalDisc = 0m;
                var activeTotalDisc = 0m;

                // Type "D" prices each line by the member percentage, with the same A-plus,
                // B/D-minus signs. A DiscFlag "N" line counts at SaleAmt. A "Y" line with empty
                // DiscStr counts at SaleAmt − OrgPrice + OrgPrice × Discount/100, so Discount 80
                // gives 30 − 30 + 24 = 24. A "Y" line with DiscStr keeps SaleAmt, and a null
                // OrgPrice makes the line zero.
                if (mbType.SellWay=="D")
                {
                    foreach (var item in _posTranFlowHDs)
                    {
                        if (item.SellWay=="A")
                        {

                            if (item.DiscFlag == "N")
                            {
                                //普通菜式
                                memberTotalDisc += item.SaleAmt;
                            }
                            else
                            {
                                //打折菜式
                                memberTotalDisc +=
                                       (string.IsNullOrEmpty(item.DiscStr) ? //如果不为空说明菜式为折扣价
                                       item.SaleAmt - item.OrgPrice + item.OrgPrice.GetValueOrDefault() * (mbType.Discount / divisor) : item.SaleAmt) ?? 0;
                            }
                        }
                        if (item.SellWay == "B" || item.SellWay == "D")
                        {

                            if (item.DiscFlag == "N")
                            {
                                //普通菜式
                                memberTotalDisc -= item.SaleAmt;
                            }
                            else
                            {
                                //打折菜式
                                memberTotalDisc -=
                                       (string.IsNullOrEmpty(item.DiscStr) ? //如果不为空说明菜式为折扣价
                                       item.SaleAmt - item.OrgPrice + item.OrgPrice.GetValueOrDefault() * (mbType.Discount / divisor) : item.SaleAmt) ?? 0;
                            }
                        }
                    }

                }

                //会员消费方式（会员消费方式和会员折扣方式取交集）

                

                if (mbType.SellWay=="M")
                {
                    //会员特价部分
                    memberTotalDisc = ordinary.Sum(p => p.MemberPrice == 0 ? p.OrgPrice ?? 0 : p.MemberPrice == null ? p.OrgPrice ?? 0 : p.SaleAmt - p.OrgPrice + p.MemberPrice.GetValueOrDefault() * p.SaleQty).GetValueOrDefault()
                                      - packages.Sum(p => p.MemberPrice == 0 ? p.OrgPrice ?? 0 : p.MemberPrice == null ? p.OrgPrice ?? 0 : p.SaleAmt - p.OrgPrice + p.MemberPrice.GetValueOrDefault() * p.SaleQty).GetValueOrDefault()
                                      - allWaiMai.Sum(p => p.MemberPrice == 0 ? p.OrgPrice ?? 0 : p.MemberPrice == null ? p.OrgPrice ?? 0 : p.SaleAmt - p.OrgPrice + p.MemberPrice.GetValueOrDefault() * p.SaleQty).GetValueOrDefault();
                }

                // For type "M", a line with MemberPrice 0 or null counts at OrgPrice, and any
                // other line at SaleAmt − OrgPrice + MemberPrice × SaleQty, so 60 − 60 + 25 × 2 =
                // 50. memberDisc is taken from this all-lines total before the narrowing below.
                if (mbType.SellWay!="N")
                {   
                    //会员减免金额
                    memberDisc = discTotal - memberTotalDisc;

                    // This runs only with a bill discount. memberTotalDisc is narrowed to "A"
                    // lines with DiscFlag "Y", and activeTotalDisc to "A" lines with DiscFlag "N";
                    // "B" and "D" lines are left out.
                    if (discWay != null)
                    {
                        if (mbType.SellWay=="D")
                        {
                            //会员打折方式，且菜式也打折 即会员价和菜式的折扣后减免参与计算 此计算方式的交集
                            memberTotalDisc =
                            _posTranFlowHDs.Where(p => p.SellWay == "A" && p.DiscFlag=="Y").Sum(p =>

                                string.IsNullOrEmpty(p.DiscStr) ? //如果不为空说明菜式为折扣价
                                p.SaleAmt - p.OrgPrice + p.OrgPrice.GetValueOrDefault() * (mbType.Discount / divisor)
                                :
                                p.SaleAmt
                                ).GetValueOrDefault();

                            //会员非打折菜式总价
                            activeTotalDisc = _posTranFlowHDs.Where(p => p.SellWay == "A" && p.DiscFlag=="N").Sum(p =>

                               string.IsNullOrEmpty(p.DiscStr) ? //如果不为空说明菜式为折扣价
                               p.SaleAmt - p.OrgPrice + p.OrgPrice.GetValueOrDefault() * (mbType.Discount / divisor)
                               :
                               p.SaleAmt
                               ).GetValueOrDefault();
                        }

                        // Discounted lines use the member-price rule, while undiscounted lines
                        // still use the member percentage from mbType.Discount.
                        if (mbType.SellWay == "M")
                        {
                            //会员打折方式，且菜式也打折 即会员价和菜式的折扣后减免参与计算 此计算方式的交集
                            memberTotalDisc =
                            _posTranFlowHDs.Where(p => p.SellWay == "A" && p.DiscFlag=="Y").Sum(p =>

                                p.MemberPrice == 0 ? p.OrgPrice ?? 0 : p.MemberPrice == null ? p.OrgPrice ?? 0 : p.SaleAmt - p.OrgPrice + p.MemberPrice.GetValueOrDefault() * p.SaleQty
                                ).GetValueOrDefault();

                            //会员非打折菜式总价
                            activeTotalDisc = _posTranFlowHDs.Where(p => p.SellWay == "A" && p.DiscFlag=="N").Sum(p =>

                                string.IsNullOrEmpty(p.DiscStr) ? //如果不为空说明菜式为折扣价
                                p.SaleAmt - p.OrgPrice + p.OrgPrice.GetValueOrDefault() * (mbType.Discount / divisor)
                                :
                                p.SaleAmt
                                ).GetValueOrDefault();
                        }

                    }

                    //应收金额=（打折部分*融合折扣+非打折部分）
                    if (discount != null)
                    {
                        sumAmount = memberTotalDisc * (discount.Value / 100) + activeTotalDisc - (specWay?.SpDiscAmt ?? 0);
                    }
                    else
                    {
                        // Without a table discount, the member total is the amount due, less the
                        // special reduction.
                        sumAmount = memberTotalDisc - (specWay?.SpDiscAmt ?? 0);
                    }

                }


                
            }
            // Formatting with "#0.00" and parsing back rounds to two decimals, so 219.996 becomes
            // 220.00. Every later figure uses this rounded value.
            sumAmount = Convert.ToDecimal(sumAmount.ToString("#0.00"));

            // Covers every saving against the list total, including the special reduction and
            // member pricing: 250 − 220 = 30.
            decimal reduction = totalPrice - sumAmount; //减免金额

            //账单原始总额
            string totalStr = totalPrice.ToString("#0.00");
            //折扣金额
            decimal discPrice = sumAmount - Convert.ToDecimal(subTotal(sumAmount.ToString("#0.00")));
            // discPrice is the gap between the rounded amount and what subTotal returns for it,
            // and it is returned as maLing. QtyTotal sums SaleQty of "A" lines only, unsigned.
            // Paihao falls back to the last four characters of the flow number, which then needs
            // at least four characters.
            CyvaVel.Core.Logger.Log.Write("减免：" + (specWay?.SpDiscAmt ?? 0), MessageType.Debug);

            //特殊优惠减免
            return new TorveTor.Models.OrderTotal
            {
                MemberDisc = memberDisc,
                SpDiscAmt = (specWay?.SpDiscAmt ?? 0).ToString("#0.00"),
                ReductionAmount = reduction.ToString("#0.00"),
                ActualSaleAmt = subTotal(sumAmount.ToString("#0.00")),
                QtyTotal = _posTranFlowHDs.Where(p => p.SellWay == "A").Sum(p => p.SaleQty).GetValueOrDefault(),
                SaleAmt = totalStr,
                Paihao = paiHaoList.ContainsKey(tranFlowNo) ? paiHaoList[tranFlowNo] : tranFlowNo.Substring(tranFlowNo.Length - 4),
                maLing = discPrice
            };

        }


    }
}
