/*
 * Small helpers that format fen as yuan with two decimals and scores as plain digits, give the
 * current UTC Unix time, and test for the same calendar day.
 */
using System;
using System.Globalization;
using UnityEngine;

public class MyUtility
{
    // Fen to yuan, e.g. 450 gives "4.50".
    public static string getMoneyStringWithoutYuan(int fen)
    {
        // Decimal division keeps exact cents, so -5 gives "-0.05".
        return (fen / 100m).ToString("0.00", CultureInfo.InvariantCulture);
    }

    public static string getScoreString(int score)
    {
        return score.ToString();
    }

    // Unix time in milliseconds.
    public static long TimestampNow()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    // Unix time in seconds.
    public static long currentTimeSeconds()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static bool IsOneDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }
}
