using BarcodeLib;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZXing;
using ZXing.Common;

namespace PosPrint.model
{
    /// <summary>
    /// One dish row of a kitchen ticket. Every value, including quantity, price and dates, is held
    /// as text.
    /// </summary>
    public class KitBillCenter
    {
        /// <summary>
        /// Every string property starts empty except BcatNo and ScatNo, which stay null until
        /// assigned, so those two can be null while the rest are empty.
        /// </summary>
        public KitBillCenter()
        {
            KitStoreName = string.Empty;
            KitStoreTel = string.Empty;
            KitSuitPluName = string.Empty;
            KitQtyMark = string.Empty;
            KitItemSeq = string.Empty;
            KitFoodName = string.Empty;
            // KitFoodQty and KitFoodPrice are text, so a total over rows must parse each value
            // first; decimal.Parse rejects the empty default.
            KitFoodQty = string.Empty;
            KitFoodUnit = string.Empty;
            KitFoodTasteStr = string.Empty;
            KitFoodRtnReason = string.Empty;
            KitFoodSubName = string.Empty;
            KitFoodNo = string.Empty;
            KitFoodItemSize = string.Empty;
            KitFoodMKDate = string.Empty;
            KitFoodCanSellDay = string.Empty;
            KitFoodPrice = string.Empty;
            BcatName = string.Empty;
            ScatName = string.Empty;
        }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string KitStoreName { get; set; }
        /// <summary>
        /// 仓库电话
        /// </summary>
        public string KitStoreTel { get; set; }

        /// <summary>
        /// 套菜名称
        /// </summary>
        public string KitSuitPluName { get; set; }

        /// <summary>
        /// 等套餐标志
        /// </summary>
        public string KitQtyMark { get; set; }

        /// <summary>
        /// 菜品序号
        /// </summary>
        public string KitItemSeq { get; set; }
        /// <summary>
        /// 菜品名称
        /// </summary>
        public string KitFoodName { get; set; }

        /// <summary>
        /// 菜品数量
        /// </summary>
        public string KitFoodQty { get; set; }

        /// <summary>
        /// 菜品单位
        /// </summary>
        public string KitFoodUnit { get; set; }

        /// <summary>
        /// 口味做法
        /// </summary>
        public string KitFoodTasteStr { get; set; }

        /// <summary>
        /// 退菜厨打
        /// </summary>
        public string KitFoodRtnReason { get; set; }

        /// <summary>
        /// 时价菜
        /// </summary>
        public string KitFoodSubName { get; set; }

        /// <summary>
        /// 菜品编码
        /// </summary>
        public string KitFoodNo { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string KitFoodItemSize { get; set; }

        /// <summary>
        /// 生产日期
        /// </summary>
        public string KitFoodMKDate { get; set; }

        /// <summary>
        /// 厨打打印保质期
        /// </summary>
        public string KitFoodCanSellDay { get; set; }

        /// <summary>
        /// 打印价格
        /// </summary>
        public string KitFoodPrice { get; set; }
        /// <summary>
        /// 父类编号
        /// </summary>
        public string BcatNo { get; set; }

        /// <summary>
        /// 子类编号
        /// </summary>
        public string ScatNo { get; set; }
        /// <summary>
        /// 父类名称
        /// </summary>
        public string BcatName { get; set; }

        /// <summary>
        /// 子类名称
        /// </summary>
        public string ScatName { get; set; }         
    }
}
