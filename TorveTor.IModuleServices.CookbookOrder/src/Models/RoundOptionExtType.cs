namespace TorveTor.IModuleServices.CookbookOrder.Models
{
    /// <summary>
    /// Uses the same names and numbers as RoundOptionType, so a value converts by casting; keep
    /// both in step. Both 5 and 6 round the total to 10; only 5 also keeps a subtotal.
    /// </summary>
    public enum RoundOptionExtType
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
        IntoTen = 6
    }
}
