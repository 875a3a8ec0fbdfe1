/*
 * Models a menu food item with its prices, flags, set-meal side items, taste choices and sizes,
 * and derives order text and amounts from them. IsTemp, IsRecommend and IsBuffetSuit are only
 * assigned by ParseFlagGroup, so it must run after FlagGroup is set; CloneFoodInfo does this for
 * its copy. ChangeSuitItem swaps a side item and records the original, which GenFoodExtInfo later
 * prints as a swap entry. ComputeSubtotal adds quantity times SalePrice to GetTasteExtTotal and
 * GetSuitExtTotal, which walk the taste categories of the item and of each side item.
 */
using System.Collections.Generic;
using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.DradaRo.SaasMc
{
    /// <summary>
    /// 单品
    /// </summary>
    public class McFoodInfo
    {
        public string FoodNo { get; set; }

        public string OrgFoodNo { get; set; }

        public string FoodName { get; set; }

        public string OrgFoodName { get; set; }

        public string SpellName { get; set; }

        public string CateNo { get; set; }

        public string RelateCateNo { get; set; }

        public string OrgCateNo { get; set; }

        public string CateName { get; set; }

        public string OrgCateName { get; set; }

        public string UnitNo { get; set; }

        public string UnitName { get; set; }

        public decimal SalePrice { get; set; }
        public decimal SalePrice1 { get; set; }
        public decimal SalePrice2 { get; set; }
        public decimal SalePrice3 { get; set; }

        public decimal MemberPrice { get; set; }

        public string FoodType { get; set; }

        public string ItemSize { get; set; }

        public decimal FoodQty { get; set; }

        public string PicCrc { get; set; }

        public string PicPath { get; set; }

        public string SPicPath { get; set; }

        public string FoodText { get; set; }

        public string FoodDescription { get; set; }

        public string FlagGroup { get; set; }

        /// <summary>
        /// 套菜副菜集合
        /// </summary>
        public List<McFoodInfo> Suits { get; set; }

        /// <summary>
        /// 转换副菜集合
        /// </summary>
        public List<McFoodInfo> SuitChanges { get; set; }

        /// <summary>
        /// 口味分类名称
        /// </summary>
        public List<McTasteCate> TasteCates { get; set; }

        /// <summary>
        /// 单品规格
        /// </summary>
        public List<McItemSize> Sizes { get; set; }

        /// <summary>
        /// 当前点菜数量
        /// </summary>
        public decimal OrderQty { get; set; }

        /// <summary>
        /// 当前点菜UI状态
        /// </summary>
        public int UIState { get; set; }

        /// <summary>
        /// Reads FlagGroup as a positional string. Index 0 sets IsTemp, 3 sets IsRecommend, 6 sets
        /// IsBuffetSuit and 7 sets IsNeedBox, and only an uppercase 'Y' counts as true. Any
        /// position past the end reads as false. For example "YNNYNNNY" makes IsTemp, IsRecommend
        /// and IsNeedBox true and IsBuffetSuit false, while "YN" makes only IsTemp true.
        /// </summary>
        public void ParseFlagGroup()
        {
            // When FlagGroup is empty, IsRecommend and IsTemp are cleared and the method returns
            // before any position is read.
            if (FlagGroup.IsNullOrEmpty())
            {
                IsRecommend = false;
                IsTemp = false;
                return;
            }

            char[] chArr = FlagGroup.ToCharArray();
            if (chArr.Length < 1) IsTemp = false;
            else
            {
                IsTemp = chArr[0] == 'Y';
            }

            if (chArr.Length < 4) IsRecommend = false;
            else
            {
                IsRecommend = chArr[3] == 'Y';
            }

            if (chArr.Length < 7) IsBuffetSuit = false;
            else
            {
                IsBuffetSuit = chArr[6] == 'Y';
            }

            if (chArr.Length < 8) IsNeedBox = false;
            else
            {
                IsNeedBox = chArr[7] == 'Y';
            }
        }

        /// <summary>
        /// These flags have private setters, so only ParseFlagGroup changes them. They keep their
        /// last parsed value until it is called again after FlagGroup changes.
        /// </summary>
        public bool IsRecommend { get; private set; }

        public bool IsTemp { get; private set; }

        public bool IsBuffetSuit { get; private set; }

        public string NewfoodFlag { get; set; }

        /// <summary>
        /// 是否沽清
        /// </summary>
        public bool SellOut { get; set; }

        /// <summary>
        /// 是否需要打包费
        /// </summary>
        public bool IsNeedBox { get; set; }

        /// <summary>
        /// Builds a new item from the argument's scalar fields and ignores the instance it is
        /// called on. OrgFoodNo, OrgFoodName, NewfoodFlag, OrderQty, UIState and the Suits,
        /// SuitChanges, TasteCates and Sizes lists are not copied, so the copy starts with null
        /// lists. A null argument throws NullReferenceException.
        /// </summary>
        public McFoodInfo CloneFoodInfo(McFoodInfo info)
        {
            var tmp = new McFoodInfo
            {
                FoodNo = info.FoodNo,
                FoodName = info.FoodName,
                SpellName = info.SpellName,
                CateNo = info.CateNo,
                OrgCateNo = info.OrgCateNo,
                RelateCateNo = info.RelateCateNo,
                CateName = info.CateName,
                OrgCateName = info.OrgCateName,
                UnitNo = info.UnitNo,
                UnitName = info.UnitName,
                FoodType = info.FoodType,
                ItemSize = info.ItemSize,
                FoodQty = info.FoodQty,
                PicCrc = info.PicCrc,
                PicPath = info.PicPath,
                SPicPath = info.SPicPath,
                FoodDescription = info.FoodDescription,
                FoodText = info.FoodText,
                FlagGroup = info.FlagGroup,
                SellOut = info.SellOut,
                SalePrice = info.SalePrice,
                MemberPrice = info.MemberPrice,
                SalePrice1 = info.SalePrice1,
                SalePrice2 = info.SalePrice2,
                SalePrice3 = info.SalePrice3,
            };

            // The private-set flags cannot appear in the initializer, so they are derived here
            // from the copied FlagGroup, together with IsNeedBox.
            tmp.ParseFlagGroup();
            return tmp;
        }

        /// <summary>
        /// Replaces the first side item whose FoodNo equals foodNo with info, at the same index.
        /// Nothing changes when Suits is null or no item matches.
        /// </summary>
        public void ChangeSuitItem(string foodNo, McFoodInfo info)
        {
            if (Suits == null) return;
            for (var i = 0; i < Suits.Count; i++)
            {
                if (Suits[i].FoodNo != foodNo) continue;
                // The replaced item's number and name are stored on info so that GenFoodExtInfo
                // can print the original name next to the new one.
                info.OrgFoodNo = Suits[i].FoodNo;
                info.OrgFoodName = Suits[i].FoodName;
                // RemoveAt followed by Insert at i keeps the list order. The break stops after the
                // first match, so later items with the same FoodNo are left as they are.
                Suits.RemoveAt(i);
                Suits.Insert(i, info);
                break;
            }
        }

        /// <summary>
        /// 生成正式订单明细表ExtInfo字段
        /// </summary>
        /// <returns></returns>
        public string GenFoodExtInfo()
        {
            // Builds comma-joined text from the size, then every taste name in category order,
            // then each swapped side item as the original name, the （换） marker and the new name.
            // For example, size 大, tastes 辣 and 少盐 and a side item swapped from A to B give
            // "大,辣,少盐,A（换）B". With none of these the result is empty.
            string result = string.Empty;
            if (ItemSize.IsNullOrTrimEmpty() == false) result += ItemSize + ",";
            if (TasteCates != null && TasteCates.Count > 0)
            {
                foreach (McTasteCate cate in TasteCates)
                {
                    if (cate.Tastes != null && cate.Tastes.Count > 0)
                    {
                        foreach (McTasteInfo info in cate.Tastes)
                        {
                            result = result + info.TasteName + ",";
                        }
                    }
                }
            }

            if (Suits != null && Suits.Count > 0)
            {
                foreach (McFoodInfo suit in Suits)
                {
                    // Only side items passed through ChangeSuitItem have OrgFoodName set. A swap
                    // to an item with the same name adds nothing.
                    if (suit.OrgFoodName != null && suit.OrgFoodName != suit.FoodName)
                        result = result + suit.OrgFoodName + "（换）" + suit.FoodName + ",";
                }
            }

            // Each part is written with a trailing comma, and TrimEnd removes every comma at the
            // end, not just the last one.
            return result.TrimEnd(',');
        }

        /// <summary>
        /// 生成正式订单明细表ExtInfo字段
        /// </summary>
        /// <returns></returns>
        public string GenTasteFormatForSendingOrderPack()
        {
            string result = string.Empty;
            // Without taste categories the result is empty. Categories whose Tastes is null or
            // empty are skipped below.
            if (TasteCates == null || TasteCates.Count == 0) return string.Empty;

            foreach (McTasteCate cate in TasteCates)
            {
                if (cate.Tastes != null && cate.Tastes.Count != 0)
                {
                    foreach (McTasteInfo info in cate.Tastes)
                    {
                        // Each taste formats itself through its own
                        // GenTasteFormatForSendingOrderPack, and the results are joined with
                        // commas.
                        result = result + info.GenTasteFormatForSendingOrderPack(false) + ",";
                    }
                }
            }

            return result.TrimEnd(',');
        }

        /// <summary>
        /// 计算某单品在指定购买数量下的小计金额
        /// 只在订单明细粒度有效，目前用来实现小票打印（统一在后台订单解析出来了的，界面上目前不用）
        /// </summary>
        /// <returns></returns>
        public decimal ComputeSubtotal(decimal saleQty)
        {
            //计算每个单品原价，每个单品的口味信息，每个单品的套餐信息，购买数量
            //口味信息是：一个口味分类下有很多口味信息，一个非叠加已场景下只能有一个口味，叠加场景下可以选择多个口味
            //口味信息加钱是：原价的百分比加钱数

            decimal subtotalAmount = saleQty * SalePrice + GetTasteExtTotal(saleQty) + GetSuitExtTotal(saleQty);

            // For example, SalePrice 20 and saleQty 2, with one per-unit 10 percent taste, one
            // flat taste of 3 and one side item priced 5 with FoodQty 1, give 40 + (2 × 2 + 3) +
            // 10 = 57.
            return subtotalAmount;
        }

        /// <summary>
        /// 计算某单品指定购买数量下所有口味加元的总和
        /// 数量固定被口味加元结构中，选择的口味不影响这个方法
        /// </summary>
        /// <returns></returns>
        private decimal GetTasteExtTotal(decimal saleQty)
        {
            // Surcharges go into two totals. qtyExtTotal holds per-unit amounts (QtyStyle "P") and
            // is multiplied by saleQty at the end. amtExtTotal holds flat amounts (any other
            // QtyStyle, including null) and is added once, whatever the quantity.
            decimal qtyExtTotal = 0M;
            decimal amtExtTotal = 0M;
            decimal itemOrgPrice = SalePrice;

            if (TasteCates != null && TasteCates.Count > 0)
            {
                foreach (McTasteCate cate in TasteCates)
                {
                    if (cate.Tastes != null && cate.Tastes.Count > 0)
                    {
                        foreach (McTasteInfo info in cate.Tastes)
                        {
                            // AmtStyle "P" treats ReasonAmt as a percentage of SalePrice, so 10 on
                            // a price of 20 adds 2. Any other AmtStyle adds ReasonAmt as it is.
                            if (info.QtyStyle == "P") //百分比加减数量
                            {
                                if (info.AmtStyle == "P")
                                {
                                    qtyExtTotal += itemOrgPrice*info.ReasonAmt/100;
                                }
                                else
                                {
                                    qtyExtTotal += info.ReasonAmt;
                                }
                            }
                            else //加钱式
                            {
                                if (info.AmtStyle == "P")
                                {
                                    amtExtTotal += itemOrgPrice*info.ReasonAmt/100;
                                }
                                else
                                {
                                    amtExtTotal += info.ReasonAmt;
                                }
                            }
                        }
                    }
                }
            }

            // Side item tastes follow the same rules but take percentages from the side item's own
            // SalePrice. Their flat amounts go straight into amtExtTotal and are not scaled by
            // FoodQty or saleQty.
            if (Suits != null && Suits.Count > 0)
            {
                decimal tmpQty = 0M;
                decimal suitItemOrgPrice = 0M;
                foreach (McFoodInfo suit in Suits)
                {
                    if (suit.TasteCates != null && suit.TasteCates.Count > 0)
                    {
                        // tmpQty restarts for each side item so that its per-unit sum can be
                        // scaled by that item's own FoodQty. For example, FoodQty 2 and a per-unit
                        // sum of 1.5 add 3 per main item.
                        tmpQty = 0M;
                        suitItemOrgPrice = suit.SalePrice;
                        foreach (McTasteCate cate in suit.TasteCates)
                        {
                            if (cate.Tastes != null && cate.Tastes.Count > 0)
                            {
                                foreach (McTasteInfo info in cate.Tastes)
                                {
                                    if (info.QtyStyle == "P") //百分比加减数量
                                    {
                                        if (info.AmtStyle == "P")
                                        {
                                            tmpQty += suitItemOrgPrice*info.ReasonAmt/100;
                                        }
                                        else
                                        {
                                            tmpQty += info.ReasonAmt;
                                        }
                                    }
                                    else //加钱式
                                    {
                                        if (info.AmtStyle == "P")
                                        {
                                            amtExtTotal += suitItemOrgPrice*info.ReasonAmt/100;
                                        }
                                        else
                                        {
                                            amtExtTotal += info.ReasonAmt;
                                        }
                                    }
                                }
                            }
                        }

                        tmpQty = tmpQty*suit.FoodQty;
                        qtyExtTotal += tmpQty;
                    }
                }
            }

            // Only the per-unit total is multiplied by saleQty. With per-unit 2, flat 3 and
            // saleQty 2 the method returns 7.
            qtyExtTotal = qtyExtTotal*saleQty;
            qtyExtTotal += amtExtTotal;

            return qtyExtTotal;
        }

        /// <summary>
        /// 计算某单品指定购买数量下，所有套餐的价格总和
        /// 不同单品选择的套餐类型和数量不一样，充分利用。
        /// </summary>
        /// <returns></returns>
        private decimal GetSuitExtTotal(decimal saleQty)
        {
            if (Suits == null || Suits.Count == 0) return decimal.Zero;

            decimal suitTotal = 0M;

            foreach (McFoodInfo suitFoodInfo in Suits)
            {
                // Each side item contributes SalePrice times FoodQty per main item. Taste
                // surcharges are left to GetTasteExtTotal. For example, side items at 5 × 1 and 3
                // × 2 give 11, which saleQty 2 turns into 22.
                suitTotal += suitFoodInfo.SalePrice*suitFoodInfo.FoodQty;
            }

            suitTotal = suitTotal*saleQty;

            return suitTotal;
        }
    }
}
