/*
 * Models one mobile-ordering food item as a tree: FoodType "D" is a single dish, "T" a set meal
 * whose SuitList holds "M" details, and nodes carry selectable TasteList entries and, for details,
 * a SuitChangeList of alternatives. ComputeSubtotal adds own price, taste extras and detail prices
 * into the private subTotal that SubTotal and SubTotalDesc only read, so it must be rerun after
 * any change. ChangeSuitDetailFood swaps a detail for an alternative, ComputeExtInfoInOrderList
 * renders tastes and swaps as text, and CloneFood copies the tree. BeginToComputeSignature and
 * EndComputeHash form a pair that shares the tmp* fields.
 */
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using System;
using System.Collections.Generic;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 移动点餐 食品对象
    /// </summary>
    /// <remarks>
    /// Food 的公共类 用于各种语音
    /// FoodType 类型 D 为单个食品 , T为套餐,M为相应套餐明细
    /// </remarks>
    public class MiFood
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 微信OpenId
        /// </summary>
        public string WxOpenId { get; set; }

        /// <summary>
        /// 头像地址
        /// </summary>
        public string HeadImgUrl { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        /// <remarks>
        /// CustomerName
        /// </remarks>
        public string CustomerName { get; set; }

        /// <summary>
        /// 食品编号
        /// </summary>
        public string FoodNo { get; set; }

        /// <summary>
        /// 食品小类编号
        /// </summary>
        public string SmallCatNo { get; set; }

        /// <summary>
        /// 食品大类编号
        /// </summary>
        public string BigCateNo { get; set; }

        /// <summary>
        /// 食品小类名称
        /// </summary>
        public string SCatName { get; set; }

        /// <summary>
        /// 食品大类名称
        /// </summary>
        public string BCatName { get; set; }

        /// <summary>
        /// 食品名称
        /// </summary>
        public string FoodName { get; set; }

        /// <summary>
        /// 包含额外信息的食品名称
        /// </summary>
        /// <remarks>
        /// 主要体现 规格信息
        /// </remarks>
        public string FullFoodName
        {
            get
            {
                // Example: FoodName 可乐 with ItemSize 大 gives 可乐（大）, using full-width brackets;
                // when IsNullOrTrimEmpty is true for ItemSize, the plain FoodName is returned.
                if(this.ItemSize.IsNullOrTrimEmpty())
                {
                    return this.FoodName;
                }
                return this.FoodName + "（" + this.ItemSize + "）";
            }
        }

        /// <summary>
        /// 用于订单单列表的附加行信息，比如口味，套餐内容
        /// </summary>
        public string ExtInfoInOrderList { get; set; }

        /// <summary>
        /// 单品类型
        /// </summary>
        /// <remarks>
        /// D单一菜品，T套餐，M套餐明细
        /// </remarks>
        public string FoodType { get; set; }

        /// <summary>
        /// 推荐标示
        /// </summary>
        public string TjFlag { get; set; }

        /// <summary>
        /// 当前菜品的销售价
        /// </summary>
        public decimal? SalePrice1 { get; set; }

        /// <summary>
        /// 菜品备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 菜品规格
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// 账套
        /// </summary>
        public string DogNo { get; set; }

        /// <summary>
        /// 图片md5校验位
        /// </summary>
        public string PicCrc { get; set; }

        /// <summary>
        /// 菜名拼音简写，
        /// </summary>
        /// <remarks>
        /// eg:宫保鸡丁 => gbjd
        /// </remarks>
        public string SpellName { get; set; }

        /// <summary>
        /// 菜品分类(显示)
        /// </summary>
        public string CateNo { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string CateName { get; set; }

        /// <summary>
        /// 大类图片
        /// </summary>
        public string BPic { get; set; }

        /// <summary>
        /// 小类图片
        /// </summary>
        public string SPic { get; set; }

        /// <summary>
        /// 临时属性，更加花色的加价减价分规则显示
        /// 这块有特殊性，看着有点怪
        /// </summary>
        public string PriceDesc
        {
            get
            {
                // Only suit details ("M") get the relative wording; a detail with no SalePrice1,
                // and every other food type, fall through to the plain price line below.
                if (this.IsSuitDetail)
                {
                    if (this.SalePrice1.HasValue)
                    {
                        // The 0.0001 threshold treats tiny positive prices as zero: a detail
                        // priced 0 or 0.00005 shows nothing, 3 shows the 加价 form, and -2 shows the
                        // 减价 form with the negative value handed to CurrencyDesc unchanged.
                        if (this.SalePrice1.Value > (decimal)0.0001)
                        {
                            return "（加价 &yen; " + this.SalePrice1.CurrencyDesc() + "）";
                        }
                        else if (this.SalePrice1.Value < 0)
                        {
                            return "（减价 &yen; " + this.SalePrice1.CurrencyDesc() + "）";
                        }
                        return string.Empty;
                    }
                }

                // Reached for D and T foods and for details without a price; SalePrice1 is passed
                // to CurrencyDesc even when it has no value.
                return "&yen; " + this.SalePrice1.CurrencyDesc();
            }
        }

        /// <summary>
        /// 是否绑定口味
        /// </summary>
        public bool BindTaste { get; set; }

        /// <summary>
        /// 在套餐内的数量
        /// （套餐明细专用）
        /// </summary>
        public float QtyInSuit { get; set; }

        /// <summary>
        /// 所属套餐编号
        /// （套餐明细专用）
        /// </summary>
        public string SuitNo { get; set; }

        /// <summary>
        /// 有改变的食品节点，保存原始的食品编号
        /// （套餐明细专用）
        /// </summary>
        public string OrgFoodNo { get; set; }

        /// <summary>
        /// 是否为强制换(Y表示强制换，N表示正常换，默认正常换)
        /// （套餐明细专用）
        /// </summary>
        public string ForceChange { get; set; }

        /// <summary>
        /// 当前食品对象的子食品集合
        /// </summary>
        public List<MiFood> SuitList { get; set; }

        /// <summary>
        /// 可以用于换的食品集合
        /// </summary>
        public List<MiFood> SuitChangeList { get; set; }

        /// <summary>
        /// 该食品包含的口味对象集合
        /// </summary>
        public List<TasteInfo> TasteList { get; set; }

        /// <summary>
        /// 当前业务的菜品车对象 图片替换问题可能需要
        /// </summary>
        public string PicDogNo { get; set; }

        /// <summary>
        /// 小计
        /// </summary>
        /// <remarks>
        /// （单价 + 口味 + 套餐明细食品的换和替加等级）   * 数量
        /// </remarks>
        private decimal subTotal = decimal.Zero;
        /// <summary>
        /// Returns the value cached by ComputeSubtotal; it is zero on a new object and stays stale
        /// after SaleQty, SalePrice1, taste or detail changes until ComputeSubtotal runs again.
        /// </summary>
        public decimal SubTotal
        {
            get
            {
                return this.subTotal;
            }
        }

        public string SubTotalDesc
        {
            get
            {
                return "&yen; " + this.subTotal.CurrencyDesc();
            }
        }

        /// <summary>
        /// 是否为套餐
        /// </summary>
        public bool IsSuit
        {
            get
            {
                // The three type checks compare exact upper-case codes, so a null or unknown
                // FoodType makes IsSuit, IsNormal and IsSuitDetail all false.
                return "T" == this.FoodType;
            }
        }

        /// <summary>
        /// 是否为普通食品(单品)
        /// </summary>
        public bool IsNormal
        {
            get
            {
                return "D" == this.FoodType;
            }
        }

        /// <summary>
        /// 是否为套餐明细
        /// </summary>
        public bool IsSuitDetail
        {
            get
            {
                return "M" == this.FoodType;
            }
        }

        /// <summary>
        /// 销售数量
        /// </summary>
        public string SaleQtyDesc
        {
            get
            {
                // Zero short-circuits to "0"; other quantities go through FormatDecimal(2) and
                // then TrimZeroScale.
                if (this.SaleQty == 0)
                {
                    return "0";
                }

                return this.SaleQty.FormatDecimal(2).TrimZeroScale();
            }
        }

        /// <summary>
        /// 销售数量
        /// </summary>
        public float SaleQty { get; set; }


        /// <summary>
        /// 复制当前食品对象，包含递归
        /// </summary>
        /// <returns></returns>
        public MiFood CloneFood()
        {
            // Copies the catalogue, pricing and suit fields and deep-copies the three lists; TId,
            // CustomerName, WxOpenId, HeadImgUrl, PicDogNo, ExtInfoInOrderList and SaleQty stay at
            // their defaults, and subTotal is zero until ComputeSubtotal runs on the copy.
            MiFood f = new MiFood();

            f.FoodNo = this.FoodNo;
            f.SmallCatNo = this.SmallCatNo;
            f.BigCateNo = this.BigCateNo;
            f.SCatName = this.SCatName;
            f.BCatName = this.BCatName;
            f.FoodName = this.FoodName;
            f.FoodType = this.FoodType;
            f.TjFlag = this.TjFlag;
            f.SalePrice1 = this.SalePrice1;
            f.Remark = this.Remark;
            f.ItemSize = this.ItemSize;
            f.DogNo = this.DogNo;
            f.PicCrc = this.PicCrc;
            f.SpellName = this.SpellName;
            f.CateNo = this.CateNo;
            f.CateName = this.CateName;
            f.BPic = this.BPic;
            f.SPic = this.SPic;
            f.BindTaste = this.BindTaste;
            f.QtyInSuit = this.QtyInSuit;
            f.SuitNo = this.SuitNo;
            f.OrgFoodNo = this.OrgFoodNo;
            f.ForceChange = this.ForceChange;
            // Each detail and alternative is cloned through CloneFood itself, so the copy shares
            // no MiFood instances with the source; null lists stay null rather than becoming
            // empty.
            if (this.SuitList != null)
            {
                f.SuitList = new List<MiFood>();
                foreach (MiFood suitF in this.SuitList)
                {
                    f.SuitList.Add(suitF.CloneFood());
                }
            }

            if (this.SuitChangeList != null)
            {
                f.SuitChangeList = new List<MiFood>();
                foreach (MiFood suitChangeF in this.SuitChangeList)
                {
                    f.SuitChangeList.Add(suitChangeF.CloneFood());
                }
            }

            // CloneTasteInfo copies only number, category, name, amount and styles, so cloned
            // tastes start with IsSelectedTaste, IsManual and IsOrderPackTaste false and add
            // nothing in GetTasteExtTotal until selected again.
            if (this.TasteList != null)
            {
                f.TasteList = new List<TasteInfo>();
                foreach (TasteInfo te in this.TasteList)
                {
                    f.TasteList.Add(te.CloneTasteInfo());
                }
            }

            return f;
        }

        /// <summary>
        /// 把子食品节点替换为编号为changeFoodNo 的食品对象编号
        /// </summary>
        /// <remarks>
        /// 主要是由于权重的关系，可能会有再把一个替换的食品替换回去的情况，不能简单的按照 1换2 2换1 处理
        /// </remarks>
        public void ChangeSuitDetailFood(string orgDetailFoodNo, string changeFoodNo)
        {
            // Equal numbers, a null SuitList, an unknown detail, a detail without alternatives, or
            // an alternative not in its list all leave the tree unchanged, with no error reported.
            if (orgDetailFoodNo == changeFoodNo)
            {
                return;
            }

            if (this.SuitList == null)
            {
                return;
            }

            // Both searches stop at the first FoodNo match, so with duplicate FoodNo values only
            // the earliest detail or alternative is used.
            MiFood changeDetailFood = null;
            int orgDetailPos = 0;
            for (int i = 0; i < this.SuitList.Count; i++)
            {
                if (this.SuitList[i].FoodNo == orgDetailFoodNo)
                {
                    changeDetailFood = this.SuitList[i];
                    orgDetailPos = i;
                    break;
                }
            }

            if (changeDetailFood == null)
            {
                return;
            }

            if (changeDetailFood.SuitChangeList == null)
            {
                return;
            }

            MiFood changeTargetFood = null;
            int changeTargetPos = 0;
            for (int i = 0; i < changeDetailFood.SuitChangeList.Count; i++)
            {
                if (changeDetailFood.SuitChangeList[i].FoodNo == changeFoodNo)
                {
                    changeTargetFood = changeDetailFood.SuitChangeList[i];
                    changeTargetPos = i;
                    break;
                }
            }

            if (changeTargetFood == null)
            {
                return;
            }

            // Swap trace: SuitList [A, B] with A.SuitChangeList [X, Y]; changing A to Y puts A
            // where Y was, giving [X, A], hands that same list object to Y, clears A's list and
            // makes SuitList [Y, B]. Calling it again with Y and A restores [A, B] and [X, Y], so
            // switching back is just another swap.
            changeDetailFood.SuitChangeList.RemoveAt(changeTargetPos);
            changeDetailFood.SuitChangeList.Insert(changeTargetPos, changeDetailFood);
            // The list moves rather than being copied: only the detail currently in SuitList holds
            // it, which is what lets the next swap find the alternatives there.
            changeTargetFood.SuitChangeList = changeDetailFood.SuitChangeList;
            changeDetailFood.SuitChangeList = null;
            this.SuitList.RemoveAt(orgDetailPos);
            this.SuitList.Insert(orgDetailPos, changeTargetFood);
        }


        /// <summary>
        /// 计算当前食品单品合计
        /// 调用时候机构的关系
        /// 
        /// MiFood
        ///      SuitList |
        ///               TasteList
        /// </summary>
        public void ComputeSubtotal()
        {
            // No sale price means a subtotal of zero, even if tastes or details would add money.
            // Otherwise, for example, a suit priced 30 with SaleQty 2, taste extras 1.2 and detail
            // extras 14 totals 30 × 2 + 1.2 + 14 = 75.2.
            if (!this.SalePrice1.HasValue)
            {
                this.subTotal = default(decimal);
                return;
            }

            //当前食品 绝对(NormalFood) 或者 父对象(SuitFood)  合计
            this.subTotal = (decimal)this.SaleQty * this.SalePrice1.Value;

            //口味加钱
            this.subTotal += this.GetTasteExtTotal();

            //套餐加钱
            this.subTotal += this.GetSuitExtTotal();
        }

        /// <summary>
        /// 计算当前食品的订单列表显示情况(口味 + 套餐等换菜，替菜信息显示)
        /// 调用时候机构的关系
        /// 
        /// MiFood
        ///      SuitList |
        ///               TasteList
        /// </summary>
        public void ComputeExtInfoInOrderList()
        {
            // Rebuilt from scratch on every call, so repeated calls do not accumulate text.
            this.ExtInfoInOrderList = string.Empty;
            if (this.TasteList != null)
            {
                foreach (TasteInfo te in this.TasteList)
                {
                    if (te.IsSelectedTaste)
                    {
                        this.ExtInfoInOrderList = this.ExtInfoInOrderList + te.FullName + ",";
                    }
                }

                // Selected tastes appear by FullName in list order, joined by commas; TrimEnd
                // drops the trailing comma, and with none selected the text stays empty.
                this.ExtInfoInOrderList = ExtInfoInOrderList.TrimEnd(',');
            }

            if (this.SuitList != null)
            {
                foreach (MiFood suitF in this.SuitList)
                {
                    // 包含了替换或者换的节点
                    if (suitF.OrgFoodNo != null
                        && suitF.OrgFoodNo != suitF.FoodNo)
                    {
                        // A detail whose OrgFoodNo is set and differs from FoodNo is shown by
                        // finding the alternative whose FoodNo equals OrgFoodNo, e.g. 鸡腿 (换) 鸡翅;
                        // if no alternative matches, nothing is added for it.
                        if (suitF.SuitChangeList != null)
                        {
                            foreach (var changeF in suitF.SuitChangeList)
                            {
                                if (changeF.FoodNo == suitF.OrgFoodNo)
                                {
                                    this.ExtInfoInOrderList = this.ExtInfoInOrderList + changeF.FoodName + " (换) " + suitF.FoodName + ",";
                                }
                            }
                        }
                        else
                        {
                            // Without alternatives, only the current name is written, as 鸡翅(换),
                            // with no space before the marker.
                            this.ExtInfoInOrderList = this.ExtInfoInOrderList + suitF.FoodName + "(换),";
                        }
                    }
                }

                this.ExtInfoInOrderList = this.ExtInfoInOrderList.TrimEnd(',');
            }
        }

        /// <summary>
        /// 计算当前对象的口味加钱情况
        /// </summary>
        /// <remarks>
        /// 1.如果当前对象时套餐对象的子对象则不需要乘以数量
        /// 2.如果当前对象是套餐对象则计算所有子项的加钱 + 父项的加钱
        /// 
        /// （典型的树)
        /// </remarks>
        private decimal GetTasteExtTotal()
        {
            //当前对象的口味合计,不包含数量
            decimal totalNumber = default(decimal);

            // A missing SalePrice1 counts as zero here, so percentage tastes add nothing while
            // fixed-amount tastes still add their ReasonAmt.
            decimal salePrice = default(decimal);

            if (this.SalePrice1 != null)
            {
                salePrice = this.SalePrice1.Value;
            }

            if (this.TasteList != null)
            {
                foreach (TasteInfo f in this.TasteList)
                {
                    // Percent example: price 20 and ReasonAmt 5 with AmtStyle "P" adds 20 × 5 /
                    // 100 = 1; any other AmtStyle adds ReasonAmt itself, so 5 adds 5, and a
                    // negative ReasonAmt lowers the total.
                    if (f.IsSelectedTaste)
                    {
                        //口味计算
                        if (f.AmtByPercent)
                        {
                            //按百分比加钱
                            totalNumber = totalNumber + salePrice * (decimal)f.ReasonAmt / (decimal)100.0;
                        }
                        else
                        {
                            //按绝对金额加钱
                            totalNumber = totalNumber + (decimal)f.ReasonAmt;
                        }
                    }
                }
            }

            //套餐明细口味
            if (this.IsSuit == true)
            {
                decimal detailFoodTotal = default(decimal);
                decimal detailFoodSalePrice = default(decimal);

                // A suit must have a non-null SuitList here, since it is iterated without a check;
                // details with a null TasteList are skipped.
                foreach (MiFood detailF in this.SuitList)
                {
                    if (detailF.TasteList != null)
                    {
                        // Both are reset per detail so one detail's taste sum and price cannot
                        // leak into the next.
                        detailFoodTotal = default(decimal);
                        detailFoodSalePrice = default(decimal);

                        if (detailF.SalePrice1 != null)
                        {
                            detailFoodSalePrice = detailF.SalePrice1.Value;
                        }

                        foreach (TasteInfo f in detailF.TasteList)
                        {
                            if (f.IsSelectedTaste)
                            {
                                if (f.AmtByPercent)
                                {
                                    //百分比
                                    detailFoodTotal = detailFoodTotal + detailFoodSalePrice * (decimal)f.ReasonAmt / (decimal)100.0;
                                }
                                else
                                {
                                    //绝对金额
                                    detailFoodTotal = detailFoodTotal + (decimal)f.ReasonAmt;
                                }
                            }
                        }

                        // Detail tastes scale by QtyInSuit first: two of a detail priced 3 with a
                        // 10% taste add 3 × 10 / 100 × 2 = 0.6 per set.
                        detailFoodTotal = detailFoodTotal * (decimal)detailF.QtyInSuit;

                        totalNumber = totalNumber + detailFoodTotal;
                    }
                }
            }
            

            //套餐外 附加的口味金额
            totalNumber = totalNumber * (decimal)this.SaleQty;


            // Own and detail taste extras together are multiplied by SaleQty before returning, so
            // 0.6 per set with SaleQty 2 returns 1.2, and a zero quantity returns zero.
            return totalNumber ;
        }


        /// <summary>
        /// 直接计算套餐对象的套餐明细的加钱情况(单品不加减钱的情况为 0.00)
        /// </summary>
        private decimal GetSuitExtTotal()
        {
            // Single dishes and details add nothing; only a "T" food sums its details' prices, and
            // its SuitList must be non-null.
            if(!this.IsSuit )
            {
                return (decimal)0.00;
            }

            decimal totalNumber = 0;

            // Details without SalePrice1 are skipped. Example: a detail priced 3 with QtyInSuit 1,
            // another priced 2 with QtyInSuit 2, and SaleQty 2 give (3 + 4) × 2 = 14, which
            // ComputeSubtotal adds on top of the suit's own price.
            foreach (MiFood f in this.SuitList)
            {
                if (f.SalePrice1.HasValue)
                {
                    totalNumber = totalNumber + f.SalePrice1.Value * (decimal)f.QtyInSuit;
                }
            }

            // 用于购物车
            totalNumber = totalNumber * (decimal)this.SaleQty;

            return totalNumber;
        }

        /// <summary>
        /// 计算门店下单用单品摘要(该摘要仅用于门店点单)
        /// </summary>
        /// <remarks>
        /// 将非业务数据的微信个人信息和数量都设置为0，得到一个不依赖于微信身份和数量的单品摘要
        /// </remarks>
        private float tmpSaleQty;
        private bool tmpBindTaste;
        private string tmpRemark;
        private string tmpCateNo;
        private string tmpCateName;
        private string tmpBCateNo;
        private string tmpBCateName;
        private string tmpSCateNo;
        private string tmpSCateName;
        private string tmpExtInfoInOrderList;
        private string tmpWxOpenId;private string tmpHeadImgUrl;private string tmpCustomerName;
        private int tmpTId;
        private string tmpPicDogNo;

        /// <summary>
        /// Saves and then blanks quantity, taste binding, remark, categories, customer and WeChat
        /// identity, TId and PicDogNo, leaving the food number, name, type, prices, size and the
        /// suit and taste lists in place; details inside SuitList are not blanked. A signature
        /// taken before EndComputeHash therefore ignores who ordered and how many. Calling this
        /// twice before End saves the blanks and loses the real values.
        /// </summary>
        public void BeginToComputeSignature()
        {
            this.tmpSaleQty = this.SaleQty;
            this.SaleQty = 0;

            this.tmpBindTaste = this.BindTaste;
            this.BindTaste = false;

            this.tmpRemark = this.Remark;
            this.Remark = string.Empty;

            this.tmpCateNo = this.CateNo;
            this.CateNo = string.Empty;

            this.tmpCateName = this.CateName;
            this.CateName = string.Empty;

            this.tmpBCateNo = this.BigCateNo;
            this.BigCateNo = string.Empty;

            this.tmpBCateName = this.BCatName;
            this.BCatName = string.Empty;

            this.tmpSCateNo = this.SmallCatNo;
            this.SmallCatNo = string.Empty;

            this.tmpSCateName = this.SCatName;
            this.SCatName = string.Empty;

            this.tmpExtInfoInOrderList = this.ExtInfoInOrderList;
            this.ExtInfoInOrderList = string.Empty;

            this.tmpWxOpenId = this.WxOpenId;
            this.WxOpenId = string.Empty;

            this.tmpHeadImgUrl = this.HeadImgUrl;
            this.HeadImgUrl = string.Empty;

            this.tmpCustomerName = this.CustomerName;
            this.CustomerName = string.Empty;

            this.tmpTId = this.TId;
            this.TId = 0;

            this.tmpPicDogNo = this.PicDogNo;
            this.PicDogNo = string.Empty;
        }

        /// <summary>
        /// 恢复值
        /// </summary>
        public void EndComputeHash()
        {
            // Restores every field saved by BeginToComputeSignature; called without a prior Begin,
            // it writes nulls, zero and false into those fields.
            this.SaleQty = this.tmpSaleQty;
            this.BindTaste = this.tmpBindTaste;
            this.Remark = this.tmpRemark;
            this.CateNo = this.tmpCateNo;
            this.CateName = this.tmpCateName;
            this.BigCateNo = this.tmpBCateNo;
            this.BCatName = this.tmpBCateName;
            this.SmallCatNo = this.tmpSCateNo;
            this.SCatName = this.tmpSCateName;
            this.ExtInfoInOrderList = this.tmpExtInfoInOrderList;
            this.WxOpenId = this.tmpWxOpenId;
            this.HeadImgUrl = this.tmpHeadImgUrl;
            this.CustomerName = this.tmpCustomerName;
            this.TId = this.tmpTId;
            this.PicDogNo = this.tmpPicDogNo;
        }

        /// <summary>
        /// 提交订单的用的口味信息
        /// </summary>
        /// <remarks>
        /// remark_portal.controller.js
        ///     var propertyNums = (function (str) {
        ///         var s = str.indexOf('|');
        ///         var e = 0;
        ///         if (s != -1)
        ///         {
        ///            e = str.indexOf(',', s);
        ///            return str.substring(s + 1, e == -1 ? str.length : e);
        ///         } else
        ///         {
        ///            return '';
        ///         }
        ///     });
        /// 传过来的数据为 自定义口味|口味名称,口味编号;自定义口味|口味名称,口味编号;
        /// 传过来的数据为 自定义口味|口味名称,口味编号;自定义口味|口味名称,口味编号;
        /// 传过来的数据为 自定义口味|口味名称,口味编号;自定义口味|口味名称,口味编号;
        /// </remarks>
        public string GenTasteFormatForSendingOrderPack()
        {
            // Joins the TasteNo of each selected taste with commas, e.g. selected 01 and 05 give
            // 01,05; a null or empty list, or no selection, gives an empty string. The
            // custom-taste form TasteName|ReasonAmt is never produced here because false is
            // passed.
            string tasteFormatString = string.Empty;

            if (this.TasteList != null
                && this.TasteList.Count > 0)
            {
                foreach (TasteInfo f in this.TasteList)
                {
                    if (f.IsSelectedTaste)
                    {
                        tasteFormatString = tasteFormatString + f.GenTasteFormatForSendingOrderPack(false) + ",";
                    }
                }
            }

            return tasteFormatString.TrimEnd(',');
        }
    }
}
