namespace CalraRel.Core.Common.Pay.Model
{
    /// <summary>
    /// Explicit values keep each channel's number stable if members are reordered.
    /// </summary>
    public enum PaywayChannel
    {
        Default = 0,
        /// <summary>
        /// 多拉宝 
        /// </summary>
        Duolabao = 1,
        /// <summary>
        /// 拉卡拉
        /// </summary>
        Lcsw = 2,
        /// <summary>
        /// 葉子卡
        /// </summary>
        yeahka = 3
    }
}
