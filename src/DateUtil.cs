/*
 * Converts server millisecond timestamps to DateTime shifted by eight hours, and checks whether
 * two dates fall in the same Sunday-based week.
 */
using System;

public class DateUtil
{
    public static DateTime ConvertServerTimeToDateTime(long milliseconds)
    {
        DateTime timeStampStarts = new DateTime(1970, 1, 1);//UTC -0 时间 1970年1月1日 0点0分0秒
        long epochTicks = timeStampStarts.Ticks;
        // Adds eight hours in milliseconds, then multiplies by 10000 ticks per millisecond. An
        // input of 0 gives 08:00 on the epoch day, with an Unspecified kind.
        long resultTicks = epochTicks + (8 * 3600000 + milliseconds) * 10000;
        return new DateTime(resultTicks);
    }

    /// <summary>
    /// 判断是否同一周，周日为每周的第一天
    /// </summary>
    public static bool isSameWeek(DateTime a, DateTime b)
    {

        TimeSpan ts;
        if (a > b)
            ts = a.Date - b.Date;
        else
            ts = b.Date - a.Date;
        double dayDiff = ts.TotalDays;
        // Uses the later date's DayOfWeek, where Sunday is 0. With a later Wednesday (3), an
        // earlier Monday is 2 days back and returns true, while the previous Saturday is 4 days
        // back and returns false.
        int dayOfWeek = Convert.ToInt32((a > b ? a : b).DayOfWeek);
        if (dayDiff < 7 && dayDiff <= dayOfWeek)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
