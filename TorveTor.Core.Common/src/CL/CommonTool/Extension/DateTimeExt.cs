/*
 * Extension and static helpers for DateTime. They format values through composite format strings
 * and parse the short-date format exactly. They also compare and order times, count whole seconds
 * between two times, convert to and from Unix-epoch timestamps, number weekdays with Sunday as 7,
 * and test an hour-and-minute window. The only state is the UTC epoch field, and no method depends
 * on another having been called first.
 */
using TorveTor.Core.Common.Pay.CommonTool.Extension;
using TorveTor.Core.Common.Pay.CommonTool.Tool;
using System;

namespace CL.CommonTool.Extension
{
    public static class DateTimeExt
    {
        /// <summary>
        /// Both strings are parsed again with DateTime.Parse on each read of SqlDateTimeMaxValue
        /// and SqlDateTimeMinValue below, so those values come back with DateTimeKind.Unspecified.
        /// </summary>
        private const string SQLDATETIME_MAXVALUESTR = "9999-12-31 23:59:59";
        private const string SQLDATETIME_MINVALUESTR = "1753-01-01 00:00:00";

        /// <summary>
        /// 获取符合日期的格式 FormatString
        /// </summary>
        /// <param name="dt"></param>
        public static string ToFormatString(this DateTime dt, string format)
        {
            // format is a composite string whose {0} placeholder receives dt, for example
            // "{0:yyyy}"; a format without {0} returns its own text unchanged and shows no date.
            return string.Format(format, dt);
        }


        /// <summary>
        /// 获取符合日期的格式 FormatString
        /// </summary>
        /// <param name="dt"></param>
        public static string ToFormatString(this DateTime? dt, string format)
        {
            // A null value gives an empty string instead of reaching string.Format.
            if (!dt.HasValue)
            {
                return string.Empty;
            }

            return string.Format(format, dt.Value);
        }

        /// <summary>
        /// 获取短日期格式的字符串
        /// </summary>
        public static string ToFormatShortDateString(this DateTime dt)
        {
            return ToFormatString(dt, PlainText.ShortDateTimeStringFormat2);
        }

        /// <summary>
        /// 根据字符串产生符合要求的DateTime对象
        /// </summary>
        /// <param name="formatShortDateString"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static bool TryParseFormatShortDateString(string formatShortDateString, out DateTime dateTime)
        {
            // Set before the try so the out value is DateTime.MinValue whenever parsing fails; a
            // null string, a mismatch or an invalid format all end in the catch and return false.
            dateTime = DateTime.MinValue;
            try
            {
                // A null provider makes ParseExact use the current culture, so culture-dependent
                // specifiers in the format follow the machine settings.
                dateTime = DateTime.ParseExact(formatShortDateString, PlainText.ShortDateTimeStringFormat2Str, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取完整日期时间格式的字符串
        /// </summary>
        public static string ToFormatFullDateString(this DateTime dt, bool useDot = false)
        {
            // useDot only picks which PlainText format is used; both go through ToFormatString and
            // so are treated as composite format strings.
            return ToFormatString(dt, useDot ? PlainText.FullDateTimeStringFormat6 : PlainText.FullDateTimeStringFormat3);
        }

        /// <summary>
        /// 获取this和带参数date相差的秒数.
        /// </summary>
        /// <param name="date2">DateTime,要进行秒数比较的时间.</param>
        /// <returns>相差的秒数（绝对值）.</returns>
        public static long SecondsBetweenDate(this DateTime date, DateTime date2)
        {
            TimeSpan ts;
            // The difference is taken on raw ticks, so DateTimeKind is ignored: a UTC and a local
            // value with the same clock reading count as zero seconds apart.
            TimeSpan t1 = new TimeSpan(date.Ticks);
            t1 = t1.Subtract(new TimeSpan(date2.Ticks));
            // Duration makes the span non-negative, so the order of the two arguments does not
            // matter.
            ts = t1.Duration();
            // Only whole days, hours, minutes and seconds are summed, so milliseconds are dropped:
            // two times 1 minute 2.9 seconds apart give 60 + 2 = 62.
            return
                (long)(ts.Days * 60 * 60 * 24) +
                (long)(ts.Hours * 60 * 60) +
                ts.Minutes * 60 +
                ts.Seconds;
        }

        /// <summary>
        /// 判断自己是不是在指定的时间段之内
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="exactly">true的话精确到时分秒，false的话精确到日</param>
        /// <returns></returns>
        public static bool IsDateBetween(this DateTime dt, DateTime beginTime, DateTime endTime, bool exactly)
        {
            // With exactly false every value is cut to midnight, so any time on the end day
            // counts: 23:30 on the end day passes even when endTime is 00:00 of that day.
            if (!exactly)
            {
                dt = dt.Date;
                beginTime = beginTime.Date;
                endTime = endTime.Date;
            }

            // Both bounds are inclusive, so a value equal to beginTime or endTime returns true; a
            // beginTime later than endTime makes every value fail.
            if (DateTime.Compare(dt, beginTime) < 0)
            {
                return false;
            }
            else if (DateTime.Compare(dt, endTime) <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断自己是否晚于传入的时间
        /// </summary>
        public static bool IsLaterThen(this DateTime dt1, DateTime dt2)
        {
            return DateTime.Compare(dt1, dt2) > 0;
        }

        /// <summary>
        /// 判断自己是否和某时间相等
        /// </summary>
        public static bool IsSame(this DateTime dt1, DateTime dt2)
        {
            return DateTime.Compare(dt1, dt2) == 0;
        }

        /// <summary>
        /// 判断自己是否早于某时间
        /// </summary>
        public static bool IsEarlierThen(this DateTime dt1, DateTime dt2)
        {
            return DateTime.Compare(dt1, dt2) < 0;
        }

        /// <summary>
        /// 返回距离1970年的毫秒值，这是一个可以用来排序的数据
        /// </summary>
        public static long CurrentTimeMillisFrom1970()
        {
            // The epoch field is midnight UTC, so the difference from UtcNow is Unix time in
            // milliseconds, and the cast truncates the fraction.
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        /// <summary>
        /// 1970年至今的秒数
        /// </summary>
        /// <returns></returns>
        public static long CurrentTimeSecondsFrom1970()
        {
            // Integer division drops the fractional second.
            var x = CurrentTimeMillisFrom1970() / 1000;
            return (long)x;
        }

        /// <summary>
        /// A static field initializer runs before any static member of the class is used, so it
        /// does not matter that it comes after the methods that read it.
        /// </summary>
        static DateTime Jan1st1970 = new DateTime(year: 1970, month: 1, day: 1, hour: 0, second: 0, minute: 0, kind: DateTimeKind.Utc);

        /// <summary>
        /// 获取当前日期在星期数里面第几天
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static int DayInWeek(this DateTime dt)
        {
            // DayOfWeek numbers the days with Sunday as 0 and Saturday as 6. The number passes
            // through a string and ConvertToInt, so Monday gives 1 and Saturday gives 6.
            var res = ((int)dt.DayOfWeek).ToString("d");
            if (res == "0")
            {
                return 7; //星期天返回7
            }
            return res.ConvertToInt(0);
        }

        /// <summary>
        /// 是不是在当前指定的时间段内
        /// </summary>
        public static bool IsInTimeSpan(this DateTime dt, string startMin, string startHour, string endMin, string endHour)
        {
            //只比较时分，参数转换失败时按0处理

            var currenthour = dt.Hour;
            var currentmin = dt.Minute;

            var starthourtemp = startHour.ConvertToInt(0);
            var endhourtemp = endHour.ConvertToInt(0);
            var startmintemp = startMin.ConvertToInt(0);
            var endmintemp = endMin.ConvertToInt(0);

            // Hours are checked before minutes. An hour outside start..end fails at once, and an
            // hour strictly inside passes whatever the minute. In a 9:30 to 17:15 window, 12:05
            // passes here, 9:20 fails on the start minute and 17:15 passes on the end hour. A
            // window whose start hour is after its end hour, such as 22 to 2, matches no time,
            // because every hour fails one of the first two checks.
            if (currenthour < starthourtemp)
            {
                return false;
            }

            if (endhourtemp < currenthour)
            {
                return false;
            }

            if (starthourtemp < currenthour && currenthour < endhourtemp)
            {
                return true;
            }

            //时以上都满足了
            if (starthourtemp == currenthour)
            {
                if (currentmin < startmintemp)
                {
                    return false;
                }
                // When start and end share the same hour, the minute must also not pass the end
                // minute: in a 9:10 to 9:40 window, 9:45 fails.
                return endhourtemp != currenthour || currentmin <= endmintemp;
            }

            if (endhourtemp == currenthour)
            {
                if (currentmin > endmintemp) //等于结束分钟也算在内
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// 根据时间戳得到日期的方法
        /// </summary>
        public static DateTime ParseFrom1970Second(long seconds, bool useTimeZone = true, int offsetHours = 0, int offsetMinutes = 0, int offsetSeconds = 0)
        {
            //是否使用当前时区,是就使用本地时区的偏移
            if (useTimeZone)
            {
                // BaseUtcOffset is the zone's standard offset, so daylight saving is not added,
                // and any offsets passed in as arguments are replaced.
                TimeZoneInfo local = TimeZoneInfo.Local;
                offsetHours = local.BaseUtcOffset.Hours;
                offsetMinutes = local.BaseUtcOffset.Minutes;
                offsetSeconds = local.BaseUtcOffset.Seconds;
            }
            //根据时区产生1970年的时间戳基数
            DateTime ret = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddHours(offsetHours).AddMinutes(offsetMinutes).AddSeconds(offsetSeconds);
            //Ticks 的单位是100纳秒，1秒 = 10000000 Ticks
            seconds = seconds * 10000000L + ret.Ticks;
            //传入的时间戳（秒）* 精度 + 基数（当前时区时间戳基数，没有这个数字就是0时区时间了）
            DateTime ret2 = new DateTime(seconds, DateTimeKind.Utc);
            // The result is marked DateTimeKind.Utc while holding the offset-shifted clock time:
            // 3600 seconds with an 8-hour offset gives 9:00 on the epoch day.
            return ret2;
        }

        /// <summary>
        /// Returns the last millisecond of dt's day: any time on a given day gives 23:59:59.999 of
        /// that same day, and dt's Kind is kept.
        /// </summary>
        public static DateTime TodayEnd(this DateTime dt)
        {
            var dtNew = dt.Date;
            dtNew = dtNew.AddDays(1);
            return dtNew.AddMilliseconds(-1);
        }

        /// <summary>
        /// Sql数据库中允许的最大时间
        /// </summary>
        public static DateTime SqlDateTimeMaxValue => DateTime.Parse(SQLDATETIME_MAXVALUESTR);

        /// <summary>
        /// Sql数据库中允许的最小时间
        /// </summary>
        public static DateTime SqlDateTimeMinValue => DateTime.Parse(SQLDATETIME_MINVALUESTR);
    }
}
