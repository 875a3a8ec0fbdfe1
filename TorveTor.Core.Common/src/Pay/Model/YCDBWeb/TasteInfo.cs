using TorveTor.Core.Common.Pay.CommonTool.Extension;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 口味对象
    /// </summary>
    public class TasteInfo
    {
        #region 绑定XML树

        /// <summary>
        /// 口味编号
        /// </summary>
        public string TasteNo { get; set; }

        /// <summary>
        /// 口味分类
        /// </summary>
        public string TasteCatNo { get; set; }

        /// <summary>
        /// 口味名称
        /// </summary>
        public string TasteName { get; set; }

        /// <summary>
        /// 加减等级
        /// </summary>
        public float ReasonAmt { get; set; }

        /// <summary>
        /// 计算方式
        /// </summary>
        public string AmtStyle { get; set; }

        /// <summary>
        /// 量计算方式
        /// </summary>
        public string QtyStyle { get; set; }

        /// <summary>
        /// 是否为手工录入
        /// </summary>
        /// <remarks>
        /// true 用户自定义口味
        /// false 匹配口味
        /// </remarks>
        public bool IsManual { get; set; }
        #endregion

        #region 绑定临时数据

        /// <summary>
        /// 是否为加钱 是否为百分比
        /// </summary>
        /// <remarks>
        /// A加钱
        /// P百分比
        /// </remarks>
        public bool AmtByPercent
        {
            get
            {
                // Only "P" means percentage. Any other AmtStyle, including null, is treated as an
                // absolute amount.
                return AmtStyle == "P";
            }
        }

        /// <summary>
        /// 口味加钱减价全称
        /// </summary>
        public string FullName
        {
            get
            {
                // Values between 0 and 0.0001 count as zero and show the bare name. Example:
                // "Spicy" at 10 with style "P" shows "Spicy + 10.00%".
                if (this.ReasonAmt > 0.0001)
                {
                    if (this.AmtByPercent)
                    {
                        return this.TasteName + " + " + this.ReasonAmt.FormatDecimal(2) + "%";
                    }

                    return this.TasteName + " + &yen; " + this.ReasonAmt.FormatDecimal(2);
                }
                else if (this.ReasonAmt < 0)
                {
                    if (this.AmtByPercent)
                    {
                        return this.TasteName + " - " + this.ReasonAmt.FormatDecimal(2) + "%";
                    }

                    return this.TasteName + " - &yen; " + this.ReasonAmt.FormatDecimal(2);
                }
                return this.TasteName;
            }
        }

        public bool IsOrderPackTaste { get; set;}

        /// <summary>
        /// 是否为选中状态
        /// </summary>
        public bool IsSelectedTaste { get; set; }

        /// <summary>
        /// 是否为空口味
        /// </summary>
        public bool IsEmptyTasteInfo 
        { 
            get
            {
                // "-" + 99978 concatenates to "-99978", the same number GenEmptyTasteInfo assigns.
                return this.TasteNo == "-" + 99978;
            }
        }
        #endregion

        #region 功能函数

        /// <summary>
        /// 把口味按照提交的订单服务格式进行格式化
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
        public string GenTasteFormatForSendingOrderPack(bool isCustomeTaste)
        {
            if (isCustomeTaste)
            {
                // Custom tastes send name|amount. ReasonAmt.ToString uses the current culture, so
                // the decimal separator depends on the server locale.
                return this.TasteName + "|" + this.ReasonAmt.ToString();
            }

            return this.TasteNo;
        }


        /// <summary>
        /// 生成一个空的口味对象
        /// 比如报错需要用到
        /// </summary>
        /// <returns></returns>
        public static TasteInfo GenEmptyTasteInfo()
        {
            return new TasteInfo()
            {
                TasteNo = "-99978",
                TasteName = " ",
            };
        }
 
        /// <summary>
        /// 复制当前口味信息
        /// </summary>
        public TasteInfo CloneTasteInfo()
        {
            // IsManual, IsSelectedTaste and IsOrderPackTaste are not copied. A clone starts
            // unselected and so adds nothing to any subtotal until it is selected again.
            TasteInfo f = new TasteInfo();

            f.TasteNo = this.TasteNo;
            f.TasteCatNo = this.TasteCatNo;
            f.TasteName = this.TasteName;
            f.ReasonAmt = this.ReasonAmt;
            f.AmtStyle = this.AmtStyle;
            f.QtyStyle = this.QtyStyle;

            return f;
        }
        #endregion
    }
}
