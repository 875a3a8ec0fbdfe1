using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBWeb
{
    /// <summary>
    /// 会员积分流水表
    /// （此表记录会员积分历史及账目变化）
    /// </summary>
    public class MemberScoreFlow
    {
        /// <summary>
        /// 自增流水号
        /// </summary>
        public int TId { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public Int64 CardNo { get; set; }

        /// <summary>
        /// 系统帐套
        /// </summary>
        public Int32 SysAccount { get; set; }

        /// <summary>
        /// 发生的积分
        /// </summary>
        /// <remarks>
        /// 正数为收入，负数为支出
        /// </remarks>
        public double ScoreValue { get; set; }

        /// <summary>
        /// 积分类型（0:消费积分,1备用积分）
        /// </summary>
        public int ScoreTypeId { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 积分来源(0：消费,1：兑换)
        /// </summary>
        public Int32 Source { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 是否为支出
        /// </summary>
        public bool IsOut
        {
            // Zero is not an outflow. Only a negative ScoreValue counts as spent points.
            get
            {
                return this.ScoreValue < 0;
            }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreateTimeShortDateString
        {
            get
            {
                // Formatted with the current thread culture, so the text depends on the server
                // locale.
                return CreateTime.ToShortDateString();
            }
        }

        /// <summary>
        /// 积分类型name
        /// </summary>
        public string ScoreTypeDesc
        {
            get
            {
                // Only type 0 has a label. Any other ScoreTypeId shows as an empty string, not an
                // error.
                if(this.ScoreTypeId == 0)
                {
                    return "门店积分";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// 积分来源name
        /// </summary>
        public string SourceDesc
        {
            get
            {
                // Only sources 0 and 1 are mapped. Unknown codes show as empty, so a new source
                // code needs a branch here or it appears blank.
                if (this.Source == 0)
                {
                    return "门店消费";
                }
                else if (this.Source == 1)
                {
                    return "积分兑换";
                }
                return String.Empty;
            }
        }
    }
}
