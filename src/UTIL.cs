/*
 * Formats numbers and server times for display: digits with group separators, a short form with a
 * unit suffix, and a rough time elapsed since a server timestamp.
 */
using UnityEngine;
using System;
using System.Globalization;

public static class UTIL
{
	// 1,234,567
	public static string GetNumberString(long number)
	{
		// N0 groups with the current culture's separator, so the mark between groups depends on
		// the device's culture.
		return string.Format("{0:N0}", number);
	}

	// 단위 붙인 숫자 : 500, 1.5K, 20M, 3B
	public static string GetNumberUnit(long number)
	{
		// The largest unit is tested first, so 1,500 gives "1.5K", 1,234,567 gives "1.23M" and 999
		// gives "999"; a negative number always takes the plain form.
		if (number >= 1000000000)
			return (number / 1000000000.0).ToString("0.##") + "B";
		if (number >= 1000000)
			return (number / 1000000.0).ToString("0.##") + "M";
		if (number >= 1000)
			return (number / 1000.0).ToString("0.##") + "K";
		return number.ToString();
	}

	/// <summary>
	/// 서버 시간("yyyy-MM-dd HH:mm:ss.0", 현지 시간)부터 지난 시간
	/// </summary>
	public static string GetPassTime(string time)
	{
		// Everything from the first '.' on is dropped before parsing; text in any other form
		// throws a FormatException.
		DateTime sendTime = DateTime.ParseExact(time.Split('.')[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		TimeSpan pass = DateTime.Now - sendTime;

		if (pass.TotalDays >= 1)
			return (int)pass.TotalDays + "d ago";
		if (pass.TotalHours >= 1)
			return (int)pass.TotalHours + "h ago";
		if (pass.TotalMinutes >= 1)
			return (int)pass.TotalMinutes + "m ago";
		return "Just now";
	}
}
