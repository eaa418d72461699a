/*
 * Dates in the fixed yyyy-MM-dd form in local time. DateDiff truncates toward zero: 36 hours gives
 * 1, and minus 36 hours gives -1.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DateUtil
{
    public static string GetTodayDate()
    {
        return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    public static DateTime DateStringToDateTime(string date)
    {
        return DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    // Whole days from a to b.
    public static int DateDiff(DateTime a, DateTime b)
    {
        return (b - a).Days;
    }
}
