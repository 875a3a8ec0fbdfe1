/*
 * Maps rows of the MbType table, each keyed by a database-generated Id and holding a TypeID with
 * discount, score and amount settings and a set of time, date and count limits. The class has data
 * only and no logic.
 */
using System;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.SqlClient;

    [Table("MbType")]
    public class MbType
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// TId and Account default to 0 when unset; TId_local may be null.
        /// </summary>
        public int TId { get; set; }
        public int? TId_local { get; set; }
        public int Account { get; set; }

        /// <summary>
        ///  仓库编号
        /// </summary>
        public string WarehouseID { get; set; }
        public string TypeID { get; set; }
        public string TypeName { get; set; }
        public string MbCardProp { get; set; }
        public string SellWay { get; set; }
        /// <summary>
        /// Discount, ScoreUnit, UpCardMoney, CardCostAmt and AddGiveRate are nullable decimals, so
        /// code using them must handle null before any arithmetic.
        /// </summary>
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
        /// <summary>
        /// Several limits pair a text flag with a nullable int count, such as DbirthFlag with
        /// DbirthNum or TimeFlag with TimeNum; nothing here forces the count to be set when the
        /// flag is.
        /// </summary>
        public string DbirthFlag { get; set; }
        public int? DbirthNum { get; set; }
        public string MbirthFlag { get; set; }
        public int? MbirthNum { get; set; }
        public string WeekStr { get; set; }
        public int? WeekNum { get; set; }
        public string TimeFlag { get; set; }
        /// <summary>
        /// StartTime, EndTime, StartDate and EndDate are strings, not DateTime, so this class does
        /// not check their format and comparing them compares text.
        /// </summary>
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
        /// The LmtSTime, LmtETime and LmtSpNum fields come in three parallel sets (no suffix, 1 and
        /// 2), each a pair of text times with a nullable count.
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
        public string CreateMan { get; set; }
        public DateTime? CreateDate { get; set; }
        public string ModifyMan { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string WxCardSetId { get; set; }
        public int? LcMbFlag { get; set; }
        public int? LcMbView { get; set; }
        public int? LmtDayTime { get; set; }
    }
}
