/*
 * Checks that SleepUntil keeps calling the condition until it holds and returns true, or returns
 * false once the timeout has passed.
 */
using System;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class ThreadingUtilsTests {
		[Fact]
		public void SleepUntilWaitsForTheConditionOrTheTimeout() {
			int calls = 0;
			Assert.True(ThreadingUtils.SleepUntil(() => ++calls == 3, 10, TimeSpan.FromSeconds(30)));
			Assert.Equal(3, calls);

			DateTime start = DateTime.Now;
			Assert.False(ThreadingUtils.SleepUntil(() => false, 20, TimeSpan.FromMilliseconds(200)));
			Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(200));
		}
	}
}
