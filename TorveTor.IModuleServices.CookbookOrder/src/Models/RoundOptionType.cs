namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// 处理明细中的总金额
    /// </summary>
    public enum RoundOptionType
    {
        /// <summary>
        /// 花费明细保留2位小数计算
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 花费明细第2位四舍五入。1.246=>1.25
        /// </summary>
        CentRound = 1,

        /// <summary>
        /// 花费明细第1位四舍五入，1.246=>1.00
        /// </summary>
        DimeRound = 2,

        /// <summary>
        /// 花费明细第2位去尾法进位。1.246=>1.20
        /// </summary>
        CentRemove = 3,

        /// <summary>
        /// 花费明细第1位去尾法进位，1.246=>1.00
        /// </summary>
        DimeRemove = 4,

        /// <summary>
        ///  小计，花费明细保留整数，总花费取整到10
        /// </summary>
        RoundIntoTen = 5,

        /// <summary>
        ///  花费明细保留整数，总花费取整到10
        /// </summary>
        IntoTen = 6,

        /// <summary>
        /// The names the rounding settings are read under (FormEvents GetFoodRoundAmt), same values.
        /// </summary>
        NotRound = Normal,
        TruncateFen = CentRound,
        TruncateJiao = DimeRound,
        TruncateCent = CentRemove,
        TruncateDime = DimeRemove,
        RoundUpJiao = RoundIntoTen,
        UpJiao = IntoTen
    }
}
