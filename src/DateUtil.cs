/*
 * Formats the current time as strings, and parses "yyyy-M-d" and "yyyy-M-d H:m:s" strings back
 * into DateTime values, logging and substituting defaults for date parts that aren't numbers.
 * DateDiff counts whole calendar days between two moments, and SecondsDiff counts whole seconds
 * between two parsed strings. GetNowFormat produces a string that SecondsDiff can read.
 */
using System;
using UnityEngine;

public class DateUtil
{
    public static string GetTodayDate()
    {
        // "yyyy-M-d", the form DateStringToDateTime reads, the same on every culture.
        return DateTime.Now.ToString("yyyy-M-d", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Round-tripping each value through its short date string drops the time of day, so the result
    /// counts day boundaries: 23:00 on one day to 01:00 on the next gives 1, not 0. Both the
    /// formatting and the parsing use the current culture.
    /// </summary>
    public static int DateDiff(DateTime dateStart, DateTime dateEnd)
    {
        var dStart = Convert.ToDateTime(dateStart.ToShortDateString());
        var dEnd = Convert.ToDateTime(dateEnd.ToShortDateString());
        return dEnd.Subtract(dStart).Days;
    }

    /// <summary>
    /// Both strings go through DateTimeSecondStringToDateTime, and a negative result means dateEnd
    /// is the earlier one.
    /// </summary>
    public static int SecondsDiff(string dateStart, string dateEnd)
    {
        var dStart = DateTimeSecondStringToDateTime(dateStart);
        var dEnd = DateTimeSecondStringToDateTime(dateEnd);
        return (int)dEnd.Subtract(dStart).TotalSeconds;
    }

    public static DateTime DateStringToDateTime(string dateStr)
    {
        // Expects "yyyy-M-d". A part that fails to parse logs an error and falls back to its
        // default.
        var dateParts = dateStr.Split('-');
        var year = 2000;
        // Only non-numeric parts fall back to a default; a string with fewer than three parts, or
        // a value out of range such as month 13, still throws.
        if (!int.TryParse(dateParts[0], out year))
        {
            year = 2000;
            Debug.LogError("DateStringToDateTime year error:" + dateStr);
        }

        var month = 1;
        if (!int.TryParse(dateParts[1], out month))
        {
            month = 1;
            Debug.LogError("DateStringToDateTime month error:" + dateStr);
        }

        var day = 1;
        if (!int.TryParse(dateParts[2], out day))
        {
            day = 1;
            Debug.LogError("DateStringToDateTime day error:" + dateStr);
        }

        return new DateTime(year, month, day);
    }

    public static DateTime DateTimeSecondStringToDateTime(string dateStr)
    {
        // The date and the time must be separated by a single space, and the time parts by ':'.
        var dateAndTime = dateStr.Split(' ');
        var dateParts = dateAndTime[0].Split('-');
        var timeParts = dateAndTime[1].Split(':');
        var year = 2000;
        if (!int.TryParse(dateParts[0], out year))
        {
            year = 2000;
            Debug.LogError("DateStringToDateTime year error:" + dateStr);
        }

        var month = 1;
        if (!int.TryParse(dateParts[1], out month))
        {
            month = 1;
            Debug.LogError("DateStringToDateTime month error:" + dateStr);
        }

        var day = 1;
        if (!int.TryParse(dateParts[2], out day))
        {
            day = 1;
            Debug.LogError("DateStringToDateTime day error:" + dateStr);
        }


        var hour = 1;
        // Unlike the date parts, a failed time part keeps TryParse's 0 rather than the 1 it was
        // set to before.
        if (!int.TryParse(timeParts[0], out hour))
        {
            Debug.LogError("DateStringToDateTime hour error:" + dateStr);
        }

        var minute = 1;
        if (!int.TryParse(timeParts[1], out minute))
        {
            Debug.LogError("DateStringToDateTime min error:" + dateStr);
        }

        var second = 1;
        if (!int.TryParse(timeParts[2], out second))
        {
            Debug.LogError("DateStringToDateTime second error:" + dateStr);
        }

        return new DateTime(year, month, day, hour, minute, second);
    }

    public static string GetNow()
    {
        // Yields fourteen digits, year through second, with every separator removed, so these
        // strings sort in time order.
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace("-", "").Replace(":", "").Replace(" ", "");
    }

    public static string GetNowFormat()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
