/*
 * Defines a member card type: store, type id and name, card property, discount, score and amount
 * flags, upgrade rules, birthday, weekday, time and date limits, and three time-window limits.
 * Most settings are strings or nullable numbers, so unset values stay null. AmtFlagName maps the
 * AmtFlag code to a display name.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    public class TDPosMbType : TDEntityBase
    {
        public string WarehouseID { get; set; }

        public string TypeID { get; set; }

        public string TypeName { get; set; }

        /// <summary>
        /// 会员卡性质 12：储值卡，76：挂账卡，28：优惠卡
        /// </summary>
        public string MbCardProp { get; set; }

        public string SellWay { get; set; }

        public decimal? Discount { get; set; }

        public string ScoreFlag { get; set; }

        public decimal? ScoreUnit { get; set; }

        public string AmtFlag { get; set; }

        public string AutoUpCardFlag { get; set; }

        public decimal? UpCardMoney { get; set; }

        public string SpPriceFlag { get; set; }

        public string MbExt { get; set; }

        public string DiscSolution { get; set; }

        public string RoundScore { get; set; }

        public decimal? CardCostAmt { get; set; }

        public string SpPluFlag { get; set; }

        public string DbirthFlag { get; set; }

        public int? DbirthNum { get; set; }

        public string MbirthFlag { get; set; }

        public int? MbirthNum { get; set; }

        public string WeekStr { get; set; }

        public int? WeekNum { get; set; }

        public string TimeFlag { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public int? TimeNum { get; set; }

        public string DateFlag { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public int? DateNum { get; set; }

        public string ScoreSolu { get; set; }

        public string AddSolu { get; set; }

        public string RtnType { get; set; }

        public decimal? AddGiveRate { get; set; }

        /// <summary>
        /// LmtSpTime is followed by three start, end and count groups: LmtSTime, LmtETime and
        /// LmtSpNum, then the same names with suffixes 1 and 2.
        /// </summary>
        public string LmtSpTime { get; set; }

        public string LmtSTime { get; set; }

        public string LmtETime { get; set; }

        public int? LmtSpNum { get; set; }

        public string LmtSTime1 { get; set; }

        public string LmtETime1 { get; set; }

        public int? LmtSpNum1 { get; set; }

        public string LmtSTime2 { get; set; }

        public string LmtETime2 { get; set; }

        public int? LmtSpNum2 { get; set; }

        public string Remark { get; set; }

        public string WxCardSetId { get; set; }

        public string CardType { get; set; }

        /// <summary>
        /// Maps the AmtFlag codes N, Y, H and E to display names. Matching is exact and
        /// case-sensitive, so null, "y" or any other code gives an empty string.
        /// </summary>
        public string AmtFlagName
        {
            get
            {
                switch (AmtFlag)
                {
                    case "N": return "优惠卡";
                    case "Y": return "充值卡";
                    case "H": return "挂账卡";
                    case "E": return "电子钱包";
                    default: return string.Empty;
                }
            }
        }
    }
}
