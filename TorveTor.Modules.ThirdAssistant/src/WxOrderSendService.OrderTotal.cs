/*
 * Computes the money summary for one order. It loads the order's item lines and payment lines by
 * flow number and nets sale lines ("A") against reversal lines ("B", "D"). From them it derives
 * the original total, the payable after order discount, member pricing and special discount, the
 * amount already paid, and the remainder. The payable (youhuihoujine) is first set from the order
 * discount alone, then overwritten when a payment line names a member whose type is not "N". It is
 * rounded to two decimals before the other figures are taken from it, and every amount except the
 * quantity is returned as "#0.00" text.
 */
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.ThirdAssistant;
using System.Collections.Generic;

using System.Linq;

using TorveTor.IModuleServices.CookbookOrder.Models;




namespace TorveTor.Modules.ThirdAssistant.Domain
{

    public partial class WxOrderSendService : IWxOrderSendService
    {

        /// <summary>
        /// Builds the money summary (OrderTotal) for one order from its item lines (SellWay "A" adds,
        /// "B" and "D" subtract) and its payment lines. The posTranFlowHDs argument is not read;
        /// both sets of lines are fetched again by flowNo.
        /// </summary>
        private OrderTotal GetOrderTotal(List<PosTranFlowHD> posTranFlowHDs, string flowNo)
        {
            //方便计算设置的扩大倍数
            int expands = 100;

            // Only null stops here; an empty or shorter-than-four flow number goes on and makes
            // the final Substring(Length - 4) throw ArgumentOutOfRangeException.
            if (flowNo == null) return null;

            //流水表信息
            var liushuiInfo = ServiceBase.StaticGetService<IPosTranFlowHDService>().GetPosTranFlowHDByFlowNo(flowNo);

            //支付表信息
            var zhifubiaoInfoList = ServiceBase.StaticGetService<IPosTranPayHDService>().GetPosTranPayHDByFlowNo(flowNo);

            //支付表中折扣信息
            var zhifubiaoInfo = zhifubiaoInfoList.Where(p => !string.IsNullOrEmpty(p.DiscStr)).FirstOrDefault();

            //应付总额
            decimal ybTotal = zhifubiaoInfoList.Where(p => p.SellWay == "A").Sum(p => p.PayAmt);

            //优惠后应付总价
            var yfTotalz = zhifubiaoInfoList.Where(p => (p.SpDiscAmt ?? 0) > 0).FirstOrDefault();

            //折扣率
            decimal? zhekoulvn = string.IsNullOrEmpty(zhifubiaoInfo?.DiscStr) ? (decimal?)null : decimal.Parse(zhifubiaoInfo.DiscStr);

            #region 流水应付金额计算

            //正向
            var posTranFlowHDsZheng = liushuiInfo.Where(p => p.SellWay == "A").ToList();
            //反向
            var posTranFlowHDsFan1 = liushuiInfo.Where(p => p.SellWay == "B");
            // Lines with SellWay "B" and "D" are both treated as reversals: every net total below
            // is A minus B minus D.
            var posTranFlowHDsFan2 = liushuiInfo.Where(p => p.SellWay == "D");

            //流水总额
            decimal zonge = 0;
            //流水反结账总额
            decimal fanzonge = 0;

            decimal youhuihoujine = 0;


            // Without an order discount the payable is the net SaleAmt minus the special discount:
            // sales 120, a "B" line of 20 and SpDiscAmt 5 give 95.
            if (zhekoulvn == null)
            {
                // The original-price total is computed the same way on both paths; a null OrgPrice
                // counts as zero.
                zonge = posTranFlowHDsZheng.Sum(p => p.OrgPrice ?? 0) - posTranFlowHDsFan1.Sum(p => p.OrgPrice ?? 0) -
                    posTranFlowHDsFan2.Sum(p => p.OrgPrice ?? 0);

                fanzonge = posTranFlowHDsZheng.Sum(p => p.SaleAmt) - posTranFlowHDsFan1.Sum(p => p.SaleAmt) -
                     posTranFlowHDsFan2.Sum(p => p.SaleAmt);

                youhuihoujine = fanzonge - (yfTotalz?.SpDiscAmt ?? 0);
            }
            else
            {
                // Lines flagged "N" are excluded from the order discount and enter the payable at
                // their net SaleAmt.
                var noDiscSaleAmt = posTranFlowHDsZheng.Sum(p => (p.DiscFlag == "N") ? p.SaleAmt : 0)
                                      - posTranFlowHDsFan1.Sum(p => (p.DiscFlag == "N") ? p.SaleAmt : 0)
                                      - posTranFlowHDsFan2.Sum(p => (p.DiscFlag == "N") ? p.SaleAmt : 0);

                #region 原价计算

                zonge = posTranFlowHDsZheng.Sum(p => p.OrgPrice ?? 0) - posTranFlowHDsFan1.Sum(p => p.OrgPrice ?? 0) -
                    posTranFlowHDsFan2.Sum(p => p.OrgPrice ?? 0);

                #endregion

                #region 应付计算

                var zhekouyuanjia = posTranFlowHDsZheng.Sum(p => (p.DiscFlag == "Y") ? p.OrgPrice ?? 0 : 0)
                          - posTranFlowHDsFan1.Sum(p => (p.DiscFlag == "Y") ? p.OrgPrice ?? 0 : 0)
                          - posTranFlowHDsFan2.Sum(p => (p.DiscFlag == "Y") ? p.OrgPrice ?? 0 : 0);

                fanzonge = posTranFlowHDsZheng.Sum(p => (p.DiscFlag == "Y") ? p.SaleAmt : 0)
                          - posTranFlowHDsFan1.Sum(p => (p.DiscFlag == "Y") ? p.SaleAmt : 0)
                          - posTranFlowHDsFan2.Sum(p => (p.DiscFlag == "Y") ? p.SaleAmt : 0);

                // Only "Y" lines are discounted, and from their original price rather than
                // SaleAmt. With "Y" original prices of 200, rate 90 and "N" sales of 50, this
                // gives 200 × 0.9 + 50 = 230, before the special discount is subtracted.
                var zhekouhoujine = zhekouyuanjia * ((decimal)zhekoulvn / 100) + noDiscSaleAmt;
                #endregion

                youhuihoujine = zhekouhoujine - (yfTotalz?.SpDiscAmt ?? 0);
            }


            //实收总额
            decimal shishouTotal = 0;

            //根据消费方式计算应收总额
            var mbInfoz = zhifubiaoInfoList.Where(p => !string.IsNullOrEmpty(p.VipNo)).FirstOrDefault();

            // Member pricing applies only when some payment line names a VipNo. The first such
            // line picks the member, and the SellWay of that member's type decides the pricing
            // rule.
            if (mbInfoz != null)
            {
                //会员信息
                PosMbInfo mb = ServiceBase.StaticGetService<IMbFenviZa>().GetMbInfoByMbNo(mbInfoz.VipNo);

                //会员类型
                MbType mbtype = ServiceBase.StaticGetService<IMbTypeService>().GetMbTypeByTypeId(mb.Mbtype);

                //正向
                decimal zhengdaxiang = 0;
                //反向
                decimal fandaxiang = 0;

                if (mbtype.SellWay == "D")//折扣①零售价②最终成交价=零售价×折扣
                {
                    // With no discount string, this loop's total becomes the member payable; with
                    // one, it is replaced by the split totals below. Each line adds or subtracts
                    // according to its own direction.
                    foreach (PosTranFlowHD item in liushuiInfo)
                    {
                        if (item.SellWay == "A")
                        {
                            if (item.DiscFlag == "N")
                            {
                                zhengdaxiang += item.SaleAmt;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(item.DiscStr))
                                {
                                    // A "Y" line without its own DiscStr keeps its gap between
                                    // SaleAmt and OrgPrice, and its OrgPrice is scaled by the
                                    // member Discount over 100; a null result counts as zero. A
                                    // line that carries its own DiscStr keeps its SaleAmt.
                                    zhengdaxiang = (zhengdaxiang) + (((item.SaleAmt - item.OrgPrice) + (item.OrgPrice * (mbtype.Discount / expands))) ?? 0);
                                }
                                else
                                {
                                    zhengdaxiang = (zhengdaxiang) + (item.SaleAmt);
                                }
                            }
                        }


                        //如果反向
                        if (item.SellWay == "B" || item.SellWay == "D")
                        {
                            if (item.DiscFlag == "N")
                            {
                                zhengdaxiang -= item.SaleAmt;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(item.DiscStr))
                                {
                                    zhengdaxiang = (zhengdaxiang) - (((item.SaleAmt - item.OrgPrice) + (item.OrgPrice * (mbtype.Discount / expands))) ?? 0);
                                }
                                else
                                {
                                    zhengdaxiang = (zhengdaxiang) - (item.SaleAmt);
                                }
                            }
                        }
                    }
                }


                if (mbtype.SellWay == "M")//会员价①正向无会员价取【原价合计】或【原价合计】②会员价时取【优惠后应付金额】
                {




                    //正向
                    zhengdaxiang = (posTranFlowHDsZheng.Sum(p =>
                    {
                        // With a member price, the line keeps its SaleAmt–OrgPrice gap and is
                        // priced at MemberPrice × SaleQty: SaleAmt 30, OrgPrice 30, MemberPrice 12
                        // and SaleQty 2 give 24. Without one, the line counts at its OrgPrice
                        // instead of its SaleAmt.
                        return (p.MemberPrice != 0 && p.MemberPrice != null) ? (p.SaleAmt - p.OrgPrice) + ((p.MemberPrice ?? 0) * p.SaleQty) : p.OrgPrice ?? 0;
                    })) ?? 0;


                    //反向
                    zhengdaxiang -= (posTranFlowHDsFan1.Sum(p =>
                    {
                        return (p.MemberPrice != 0 && p.MemberPrice != null) ? (p.SaleAmt - p.OrgPrice) + ((p.MemberPrice ?? 0) * p.SaleQty) : p.OrgPrice ?? 0;
                    })) ?? 0;

                    //反向
                    zhengdaxiang -= (posTranFlowHDsFan2.Sum(p =>
                    {
                        return (p.MemberPrice != 0 && p.MemberPrice != null) ? (p.SaleAmt - p.OrgPrice) + ((p.MemberPrice ?? 0) * p.SaleQty) : p.OrgPrice ?? 0;
                    })) ?? 0;
                }

                // Any member type other than "N" overwrites the payable computed above; for an "N"
                // type that payable stands.
                if (mbtype.SellWay != "N")
                {
                    shishouTotal = fanzonge - zhengdaxiang;

                    //如果流水折扣与会员折扣相同
                    if (zhifubiaoInfo != null)
                    {
                        // This runs only when an order discount rate exists, so the member total
                        // is split. Re-priced "Y" lines go to zhengdaxiang, which is later scaled
                        // by the rate, and "N" lines go to fandaxiang, which is not.
                        if (mbtype.SellWay == "D")
                        {
                            // When a discount string exists, "Y" lines are re-priced into
                            // zhengdaxiang and "N" lines into fandaxiang. Return lines
                            // ("B" and "D") are subtracted from each.
                            zhengdaxiang = liushuiInfo.Where(p => (p.SellWay == "A" || p.SellWay == "B" || p.SellWay == "D") && p.DiscFlag == "Y").Sum(p =>
                            {
                                //方便计算设置的扩大倍数
                                int expandsSet = 100;

                                if (string.IsNullOrEmpty(p.DiscStr))
                                {
                                    // "A" lines count +1 and "B" or "D" lines −1, so reversals
                                    // cancel sales within a single sum.
                                    return (p.SellWay == "A" ? 1 : -1) * ((p.SaleAmt - p.OrgPrice) + (p.OrgPrice * (mbtype.Discount / expandsSet)));
                                }
                                else
                                {
                                    return (p.SellWay == "A" ? 1 : -1) * p.SaleAmt;
                                }


                            }) ?? 0;

                            fandaxiang = liushuiInfo.Where(p => (p.SellWay == "A" || p.SellWay == "B" || p.SellWay == "D") && p.DiscFlag == "N").Sum(p =>
                            {
                                //方便计算设置的扩大倍数
                                int expandsSet = 100;

                                if (string.IsNullOrEmpty(p.DiscStr))
                                {
                                    // Both branches return the same signed SaleAmt. The decimal?
                                    // cast makes the lambda's result nullable, so this Sum returns
                                    // decimal? and the "?? 0" fallback applies.
                                    return (decimal?)((p.SellWay == "A" ? 1 : -1) * p.SaleAmt);
                                }
                                else
                                {
                                    return (p.SellWay == "A" ? 1 : -1) * p.SaleAmt;
                                }


                            }) ?? 0;
                        }

                        if (mbtype.SellWay == "M")//会员价①正向无会员价取【原价合计】或【原价合计】②会员价时取【优惠后应付金额】
                        {

                            //正向
                            zhengdaxiang = (liushuiInfo.Where(p => (p.SellWay == "A" || p.SellWay == "B" || p.SellWay == "D") && p.DiscFlag == "Y").Sum(p =>
                            {
                                // Same member-price rule as the earlier "M" sums, signed by
                                // direction and limited to "Y" lines.
                                return (p.SellWay == "A" ? 1 : -1) * ((p.MemberPrice != 0 && p.MemberPrice != null) ? (p.SaleAmt - p.OrgPrice) + ((p.MemberPrice ?? 0) * p.SaleQty) : p.OrgPrice ?? 0);
                            })) ?? 0;


                            //反向
                            fandaxiang = liushuiInfo.Where(p => (p.SellWay == "A" || p.SellWay == "B" || p.SellWay == "D") && p.DiscFlag == "N").Sum(p =>
                            {
                                //方便计算设置的扩大倍数
                                int expandsSet = 100;

                                if (string.IsNullOrEmpty(p.DiscStr))
                                {
                                    return (decimal?)((p.SellWay == "A" ? 1 : -1) * p.SaleAmt);
                                }
                                else
                                {
                                    return (p.SellWay == "A" ? 1 : -1) * p.SaleAmt;
                                }


                            }) ?? 0;
                        }
                    }

                    //如果流水折扣与会员折扣不同
                    if (zhekoulvn != null)
                    {
                        // Re-priced "Y" lines of 80, "N" lines of 20, DiscStr "90" and SpDiscAmt 2
                        // give 80 × 0.9 + 20 − 2 = 90.
                        youhuihoujine = zhengdaxiang * ((decimal)zhekoulvn / 100) + fandaxiang;
                        youhuihoujine -= (yfTotalz?.SpDiscAmt ?? 0);
                    }
                    else
                    {
                        // Without an order discount, the member total less SpDiscAmt stands as
                        // the payable.
                        youhuihoujine = zhengdaxiang - (yfTotalz?.SpDiscAmt ?? 0);
                    }

                }
            }
            #endregion

            //只保留两位小数
            youhuihoujine = System.Convert.ToDecimal(youhuihoujine.ToString("#0.00"));

            //找零
            decimal zhaoling = zonge - youhuihoujine;

            #region 格式化字符串
            //原价
            var yuanjia = zonge.ToString("#0.00");

            //折扣金额
            var zhekoujine = (yfTotalz?.SpDiscAmt ?? 0).ToString("#0.00");

            //优惠后价格
            var youhui2jiage = ybTotal.ToString("#0.00");

            //实收
            var shishou = zhaoling.ToString("#0.00");

            // subTotal receives the rounded payable as text, and its string result is returned
            // unchanged as ActualSaleAmt.
            var zaojiage = subTotal(youhuihoujine.ToString("#0.00"));

            var dangcijine = youhuihoujine - System.Convert.ToDecimal(subTotal(youhuihoujine.ToString("#0.00")));

            #endregion

            //返回结果
            return new OrderTotal
            {
                PayedAmt = youhui2jiage,
                DiscSaleAmt = shishou,
                ActualSaleAmt = zaojiage,
                QtyTotal = liushuiInfo.Where(p => p.SellWay == "A").Sum(p => p.SaleQty) ?? 0,
                SaleAmt = yuanjia,
                PayAmt = (youhuihoujine - ybTotal).ToString("#0.00"),
                Paihao = flowNo.Substring(flowNo.Length - 4)
            };


        }

        /// <summary>
        /// The bill's money summary as its callers read it (amounts as two-decimal text): SaleAmt the
        /// original-price total, ActualSaleAmt the payable after discounts and the store's rounding
        /// (subTotal), DiscSaleAmt the original total minus the payable, PayedAmt what the "A" payment
        /// lines already hold, PayAmt the payable minus that, QtyTotal the quantity of the "A" lines,
        /// Paihao the pickup number (the flow number's last four digits).
        /// </summary>
        private class OrderTotal
        {
            public string SaleAmt { get; set; }
            public string ActualSaleAmt { get; set; }
            public string DiscSaleAmt { get; set; }
            public string PayedAmt { get; set; }
            /// <summary>
            /// PayAmt is negative when the "A" payment lines exceed the payable: a payable of 90
            /// against payments of 100 gives "-10.00".
            /// </summary>
            public string PayAmt { get; set; }
            /// <summary>
            /// QtyTotal is the only numeric member. It sums SaleQty over "A" item lines only, so
            /// quantities on reversal lines are not deducted.
            /// </summary>
            public decimal QtyTotal { get; set; }
            public string Paihao { get; set; }
        }
    }

}
