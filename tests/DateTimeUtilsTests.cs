/*
 * Tests parsing date strings into a list, checking whether text is a date, and truncating a
 * DateTime to whole seconds.
 */
using System;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class DateTimeUtilsTests {
		[Fact]
		public void ReadsDatesFromStrings() {
			Assert.Equal(new[] { new DateTime(2020, 1, 2), new DateTime(2021, 3, 4, 5, 6, 7) },
				DateTimeUtils.StringArrayToDateTimeTypedList(new[] { "2020-01-02", "2021-03-04 05:06:07" }));
			// An empty first entry gives an empty list even though the next one is valid, while
			// unparsable text throws FormatException.
			Assert.Empty(DateTimeUtils.StringArrayToDateTimeTypedList(new[] { "", "2020-01-02" }));
			Assert.Throws<FormatException>(() => DateTimeUtils.StringArrayToDateTimeTypedList(new[] { "2020-01-02", "soon" }));
			Assert.True(DateTimeUtils.IsDateTime("2020-01-02 10:00"));
			Assert.False(DateTimeUtils.IsDateTime("soon"));
		}

		[Fact]
		public void RoundToSecondsDropsSubSecondParts() {
			DateTime rounded = DateTimeUtils.RoundToSeconds(new DateTime(2020, 1, 2, 10, 15, 30, 900).AddTicks(5));
			Assert.Equal(new DateTime(2020, 1, 2, 10, 15, 30), rounded);
		}
	}
}
