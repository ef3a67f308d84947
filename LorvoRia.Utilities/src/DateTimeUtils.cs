/*
 * Small date helpers: bulk conversion of strings to DateTime, a check for whether a string parses
 * as a date, and removal of sub-second parts.
 */
using System;
using System.Collections.Generic;

namespace LorvoRia.Utilities {
	public static class DateTimeUtils {

		/// <summary>
		/// Converts an Array of strings into a Type List and ensure Dates returned in 'CORRECT format' (namely .NET DateTime)
		/// </summary>
		public static List<DateTime> StringArrayToDateTimeTypedList(string[] dateArray) {
			List<DateTime> dates = null;
			// Only the first element is tested. When it is null or empty the result is an empty
			// list; otherwise every element goes through Convert.ToDateTime, which throws
			// FormatException on an entry it cannot parse.
			if (dateArray.Length > 0 && !string.IsNullOrEmpty(dateArray[0])) {
				Converter<string, DateTime> cvt = Convert.ToDateTime;
				dates = new List<string>(dateArray).ConvertAll<DateTime>(cvt);
			} else {
				dates = new List<DateTime>();
			}
			return dates;
		}

		public static bool IsDateTime(string dateString) {
			bool validFormat = true;
			try {
				DateTime.Parse(dateString);
			}
			catch (FormatException) {
				validFormat = false;
			}
			return validFormat;
		}

		/// <summary>
		/// The DateTime.Equals() method requires the two DateTime instances to be an EXACT match down to the last millisecond.
		/// This method can be used to convert a DateTime to a Date time rounded to the nearest second.
		/// </summary>
		public static DateTime RoundToSeconds(DateTime dt) {
			// Drops milliseconds rather than rounding, e.g. 10:15:30.900 becomes 10:15:30. The
			// result's Kind is Unspecified whatever the input's Kind was.
			return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
		}
	}
}
