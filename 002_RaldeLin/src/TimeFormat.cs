/*
 * Converts millisecond Unix timestamps to and from DateTime and formats them as talk-room list
 * labels, day headers and message times. GetTalkRoomDateTime and GetTalkMessageDateTime go through
 * GetDateTime, and the labels rely on the private isToday and isSameYear checks. GetImageTicks
 * separately rounds the current local time back to the most recent of two fixed weekly moments.
 */
using RaldeLin.Resources;
using System;

namespace RaldeLin
{
    public class TimeFormat
    {
        public static DateTime GetDateTime(long timestamp)
        {
            // Zero means "no time" and maps to DateTime.MinValue instead of the epoch.
            if (timestamp == 0)
            {
                return DateTime.MinValue;
            }

            DateTime dtStart = DateTime.Parse("1970/01/01");
            // Milliseconds are multiplied by 10000 because one tick is 100 ns. For example,
            // 86400000 gives 1970/01/02 00:00; ToLocalTime treats that as UTC, because the parsed
            // value has unspecified kind, and shifts it to local time.
            dtStart = dtStart.AddTicks(timestamp * 10000);

            return dtStart.ToLocalTime();
        }

        public static DateTime Get0AMDateTime(DateTime dateTime)
        {
            // Formatting to a date-only string and parsing it back drops the time of day, which
            // leaves midnight of the same date.
            return DateTime.Parse(dateTime.ToString("yyyy/MM/dd"));
        }

        public static string GetTalkRoomDateTime(long time)
        {
            // Zero returns an empty label before GetDateTime can turn it into DateTime.MinValue.
            if (time == 0)
                return "";

            DateTime dt = GetDateTime(time);
            if (isToday(dt))
                return dt.ToString("HH:mm");
            if (isSameYear(dt))
                return dt.ToString("MM/dd");
            return dt.ToString("yyyy/MM/dd");

        }

        private static bool isToday(DateTime dateTime)
        {
            // Compares formatted dates rather than DateTime values, so any two times on the same
            // calendar day match whatever their hour or kind.
            return DateTime.Today.ToString("yyyy/MM/dd").Equals(dateTime.ToString("yyyy/MM/dd"));
        }

        private static bool isSameYear(DateTime dateTime)
        {
            return DateTime.Today.Year == dateTime.Year;
        }


        public static string GetTalkDateTime(DateTime dateTime)
        {
            if (isToday(dateTime))
                return AppResources.today;

            // A date counts as yesterday when adding one day lands on today's date.
            if (isToday(dateTime.AddDays(1)))
                return AppResources.yesterday;


            if (isSameYear(dateTime))
                return dateTime.ToString("MM月/dd日(ddd)");
            return dateTime.ToString("yyyy/MM/dd(ddd)");
        }

        public static string GetTalkMessageDateTime(long time)
        {
            if (time == 0)
                return "";

            DateTime dt = GetDateTime(time);
            return dt.ToString("HH:mm");
        }

        public static long GetUnixTimestamp(DateTime dateTime)
        {
            // Reverses GetDateTime's arithmetic by dividing ticks since the epoch by 10000, using
            // dateTime as given with no local-to-UTC step. For example, 1970/01/01 00:00:01 gives
            // 1000.
            return (dateTime.Ticks - DateTime.Parse("1970/01/01").Ticks) / 10000;
        }

        public static long GetImageTicks()
        {
            //圖片時間統一
            //每周一:    星期一上午十點(十點前為上周四下午三點)
            //每周二:    星期一上午十點
            //每周三:    星期一上午十點
            //每周四:    星期四下午三點(三點前為星期一上午十點)
            //每周五:    星期四下午三點
            //每周六:    星期四下午三點
            //每周日:    星期四下午三點

            DateTime requestTime = DateTime.Now;
            // Thursday 14:00 is before 15:00, so it steps back three days to Monday at 10:00.
            // Monday 09:00 steps back four days to the previous Thursday at 15:00. The result is
            // in DateTime ticks, not Unix milliseconds.
            switch (requestTime.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    if (requestTime.Hour >= 10)
                        return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 10:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                    requestTime = requestTime.AddDays(-4);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 15:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                case DayOfWeek.Tuesday:
                    requestTime = requestTime.AddDays(-1);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 10:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                case DayOfWeek.Wednesday:
                    requestTime = requestTime.AddDays(-2);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 10:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                case DayOfWeek.Thursday:
                    if (requestTime.Hour >= 15)
                        return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 15:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                    requestTime = requestTime.AddDays(-3);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 10:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                case DayOfWeek.Friday:
                    requestTime = requestTime.AddDays(-1);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 15:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                case DayOfWeek.Saturday:
                    requestTime = requestTime.AddDays(-2);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 15:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                case DayOfWeek.Sunday:
                    requestTime = requestTime.AddDays(-3);
                    return DateTime.Parse(string.Format("{0:0000}/{1:00}/{2:00} 15:00:00", requestTime.Year, requestTime.Month, requestTime.Day)).Ticks;

                // All seven DayOfWeek values are handled above, so this branch runs only for a
                // value outside them.
                default:
                    return requestTime.Ticks;
            }
        }
    }
}
