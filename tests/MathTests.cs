/*
 * Checks that PercentChange measures change against its first argument and throws on a zero
 * starting value.
 */
using System;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class MathTests {
		[Fact]
		public void PercentChangeIsRelativeToTheInitialValue() {
			Assert.Equal(50m, Math.PercentChange(50m, 75m));
			Assert.Equal(-25m, Math.PercentChange(80m, 60m));
			Assert.Throws<DivideByZeroException>(() => Math.PercentChange(0m, 1m));
		}
	}
}
