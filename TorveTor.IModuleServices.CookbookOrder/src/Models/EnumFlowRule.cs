namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 档口当前流水类型
    /// </summary>
    public enum EnumFlowRule
    {
        /// <summary>
        /// 消费流水
        /// </summary>
        TranFlow = 0,

        /// <summary>
        /// 结账流水
        /// </summary>
        PayFlow = 1,

        /// <summary>
        /// 交班流水
        /// </summary>
        ShiftFlow = 2,

        /// <summary>
        /// 会员流水
        /// </summary>
        CardTranFlow = 3,

        /// <summary>
        /// 会员消费记录总表
        /// </summary>
        CardTranFlowHD = 4,

        /// <summary>
        /// Value 5 has no description; keep the number unchanged because flow records store it.
        /// </summary>
        KitMaster = 5,

        /// <summary>
        /// 外卖档口账单
        /// </summary>
        Takeaway = 6,

        /// <summary>
        /// Value 7 has no description; new flow types must not reuse 0 to 7.
        /// </summary>
        Flow = 7
    }
}
