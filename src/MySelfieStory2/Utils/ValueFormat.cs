using System;
using System.Collections.Generic;
using System.Globalization;
using RalmeNex.Localization;

namespace RalmeNex.MySelfieStory2.Utils
{
	/// <summary>
	/// Numbers and durations as the labels show them. Counts are shortened with K, M and B
	/// ("12.3K"), growth is per second with its sign ("+0.02/s"), a growth rate is a multiplier
	/// ("x2"), an attraction rate a percentage (0.015 gives "1.5%"). Durations name their largest
	/// units down to the one given, with localized unit names: "1 hour 30 minutes", or in short
	/// form the unit's "_Short" term ("1 h 30 min").
	/// </summary>
	public static class ValueFormat
	{
		private static readonly string[] CountSuffixes = { "", "K", "M", "B" };

		private static readonly string[] Units = { "Day", "Hour", "Minute", "Second" };
		private static readonly long[] UnitSeconds = { 86400, 3600, 60, 1 };
		private static readonly Func<int, string>[] UnitPlurals = { Terms.Days_Plural, Terms.Hours_Plural, Terms.Minutes_Plural, Terms.Seconds_Plural };

		private const int HourUnit = 1;
		private const int MinuteUnit = 2;
		private const int SecondUnit = 3;

		public static string FollowersCount(int count)
		{
			return Count(count);
		}

		public static string ViewsCount(int count)
		{
			return Count(count);
		}

		public static string FollowersGrowth(float growth)
		{
			return Growth(growth);
		}

		public static string ViewsGrowth(float growth)
		{
			return Growth(growth);
		}

		public static string FollowersGrowthRate(float rate)
		{
			return "x" + Number(rate);
		}

		public static string AttractionRate(float rate)
		{
			return Number(rate * 100f) + "%";
		}

		public static string SecondsToString(int seconds, bool shortForm)
		{
			return Duration(seconds, SecondUnit, shortForm);
		}

		public static string MinutesToString(int minutes, bool shortForm)
		{
			return Duration(minutes * 60L, MinuteUnit, shortForm);
		}

		public static string HoursToString(int hours)
		{
			return Duration(hours * 3600L, HourUnit, false);
		}

		/// <summary>
		/// Below a thousand the whole number; above, one decimal and a suffix (999950 is "1M").
		/// </summary>
		private static string Count(double value)
		{
			int suffix = 0;
			while (Math.Abs(value) >= 999.95 && suffix < CountSuffixes.Length - 1)
			{
				value /= 1000;
				suffix++;
			}
			return value.ToString(suffix == 0 ? "0" : "0.#", CultureInfo.InvariantCulture) + CountSuffixes[suffix];
		}

		/// <summary>
		/// Up to two decimals; a thousand and more as a count.
		/// </summary>
		private static string Number(double value)
		{
			return Math.Abs(value) >= 1000 ? Count(value) : value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		private static string Growth(float growth)
		{
			return (growth >= 0 ? "+" : "") + Number(growth) + "/s";
		}

		/// <summary>
		/// Nonzero units from days down to smallestUnit; zero time is "0" of the smallest unit.
		/// Leftover time below the smallest unit is dropped.
		/// </summary>
		private static string Duration(long seconds, int smallestUnit, bool shortForm)
		{
			seconds = Math.Max(0, seconds);
			var parts = new List<string>();
			for (int unit = 0; unit <= smallestUnit; unit++)
			{
				long count = seconds / UnitSeconds[unit];
				seconds -= count * UnitSeconds[unit];
				if (count > 0 || (unit == smallestUnit && parts.Count == 0))
				{
					string term = shortForm ? Terms.TimeInterval_Short(Units[unit]) : UnitPlurals[unit]((int)count);
					parts.Add(count.ToString(CultureInfo.InvariantCulture) + " " + LocalizationManager.GetTranslation(term));
				}
			}
			return string.Join(" ", parts);
		}
	}
}
