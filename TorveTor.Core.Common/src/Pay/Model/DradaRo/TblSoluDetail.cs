namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary>
    /// One line of a scheme, keyed by WarehouseId, SoluType, SoluNo and SoluItem. What StartAmt and
    /// EndAmt mean depends on SoluType.
    /// </summary>
    public class TblSoluDetail : TDEntityBase
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 方案类型
        /// </summary>
        public string SoluType { get; set; }

        /// <summary>
        /// 方案编码
        /// </summary>
        public string SoluNo { get; set; }

        /// <summary>
        /// 方案序号
        /// </summary>
        public int SoluItem { get; set; }

        /// <summary>
        /// 键盘块
        /// </summary>
        public string KeyNo { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string BTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string ETime { get; set; }

        /// <summary>
        /// 方案金额
        /// </summary>
        public decimal SoluAmt { get; set; }

        /// <summary>
        /// 打印方式1
        /// </summary>
        public string KitPrt1 { get; set; }

        /// <summary>
        /// 打印方式2
        /// </summary>
        public string KitPrt2 { get; set; }

        /// <summary>
        /// 打印方式3
        /// </summary>
        public string KitPrt3 { get; set; }

        /// <summary>
        /// 厨打联次
        /// </summary>
        public string KitPrtKc { get; set; }

        /// <summary>
        /// 起始金额
        /// </summary>
        public decimal StartAmt { get; set; }

        /// <summary>
        /// 结束金额
        /// </summary>
        public decimal EndAmt { get; set; }

        /// <summary>
        /// 赠送优惠方式
        /// </summary>
        public string GiftType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string FoodNo
        {
            // Read-only alias with no setter, so deserializers will not fill it. Only a value put
            // into Remark shows up here.
            get
            {
                // The item code lives in Remark. Editing Remark changes FoodNo, and a note placed
                // in Remark would be read as an item code.
                return Remark;
            }
        }

        /// <summary>
        /// 优惠方式属性
        /// </summary>
        public string SoluProp1 { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string FoodName { get; set; }
    }
}
