/*
 * Checks that Watch reports elapsed seconds as text while running, freezes its reading once
 * stopped, and reads zero after a reset until started again.
 */
using System;
using System.Threading;
using LorvoRia.Utilities.Performance;
using Xunit;

namespace LorvoRia.Utilities.Tests.Performance {
	public class WatchTests {
		[Fact]
		public void TimesAnOperationInSeconds() {
			Watch watch = new Watch();
			watch.StartTimer();
			Thread.Sleep(300);
			// The bound sits below the 300 ms slept to allow for clock granularity.
			Assert.True(float.Parse(watch.GetTime()) >= 0.25f, "running");
			watch.Stop();
			string stopped = watch.GetTime();
			Assert.True(float.Parse(stopped) >= 0.25f, "stopped");
			Thread.Sleep(50);
			// The same text after a further sleep shows the stopped watch no longer advances.
			Assert.Equal(stopped, watch.GetTime());
		}

		[Fact]
		public void ResetReadsZeroAndTheNextStartTimesAgain() {
			// Reset keeps only the clock's milliseconds, so stay clear of a second's edges.
			while (DateTime.Now.Millisecond < 10 || DateTime.Now.Millisecond > 990) Thread.Sleep(1);
			Watch watch = new Watch();
			watch.StartTimer();
			Thread.Sleep(20);
			watch.Reset();
			Assert.Equal("0", watch.GetTime());
			watch.StartTimer();
			Thread.Sleep(100);
			Assert.InRange(float.Parse(watch.GetTime()), 0.08f, 5f);
		}
	}
}
