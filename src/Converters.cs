using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Number and time formats shared by the views.
/// </summary>
public static class Converters
{
    private static readonly string[] _numberSuffixes = new string[] { "", "K", "M", "B", "T" };

    /// <summary>
    /// At most two decimals, trailing zeros dropped: 12.5f gives "12.5", 20f gives "20".
    /// </summary>
    public static string FloatText(float value)
    {
        return Math.Round(value, 2).ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Below 100,000 the whole number with thousands separators ("12,345"); from there on,
    /// thousands, millions... with one decimal ("123.4K", "5.6M").
    /// </summary>
    public static string ShortenNumberText(this long value)
    {
        if (Math.Abs(value) < 100000)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        return ShortenWithSuffix(value, "0.#");
    }

    public static string ShortenNumberText(float value)
    {
        return ShortenNumberText((long)Math.Round(value));
    }

    /// <summary>
    /// Damage totals grow large, so they shorten from 1,000 on and keep two decimals
    /// ("1.25K", "3.5M").
    /// </summary>
    public static string ShortDamageNumber(long value)
    {
        if (Math.Abs(value) < 1000)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        return ShortenWithSuffix(value, "0.##");
    }

    private static string ShortenWithSuffix(long value, string format)
    {
        double shortened = value;
        int suffix = 0;
        while (Math.Abs(shortened) >= 1000 && suffix < _numberSuffixes.Length - 1)
        {
            shortened /= 1000;
            suffix++;
        }

        // Rounded down, so 99,999,999 reads "99.9M" and never overstates the amount.
        double factor = format == "0.#" ? 10 : 100;
        shortened = Math.Truncate(shortened * factor) / factor;
        return shortened.ToString(format, CultureInfo.InvariantCulture) + _numberSuffixes[suffix];
    }

    /// <summary>
    /// A duration in seconds as days, hours, minutes and seconds, from the largest unit that is
    /// not zero. With units, "1d 05h" or "4m 09s"; without, "1:05:00". maxUnits > 0 keeps only
    /// that many units, e.g. 3,725 seconds with 2 units is "1h 02m".
    /// </summary>
    public static string UnitTimerText(int seconds, bool withUnit, int maxUnits = 0)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        int[] values = new int[] { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
        string[] units = new string[] { "d", "h", "m", "s" };

        // Minutes and seconds always show, so 5 seconds reads "0m 05s" ("00:05").
        int first = 0;
        while (first < 2 && values[first] == 0)
        {
            first++;
        }

        int last = values.Length - 1;
        if (maxUnits > 0)
        {
            last = Math.Min(last, first + maxUnits - 1);
        }

        List<string> parts = new List<string>();
        for (int i = first; i <= last; i++)
        {
            string number = i == first ? values[i].ToString() : values[i].ToString("00");
            parts.Add(withUnit ? number + units[i] : number);
        }

        return withUnit ? string.Join(" ", parts.ToArray()) : string.Join(":", parts.ToArray());
    }
}
