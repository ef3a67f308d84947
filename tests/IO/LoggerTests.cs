/*
 * Exercises the Logger life cycle: BeginLogging starts a dispatch thread that hands queued
 * messages to the listener and raises the start and stop callbacks, Abort stops it while later
 * messages stay queued, and dispatching with no listener throws.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LorvoRia.Utilities.IO;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO {
	public class LoggerTests {
		[Fact]
		public void DispatchThreadHandsEveryMessageToTheListener() {
			List<LogMessage> received = new List<LogMessage>();
			bool started = false;
			ManualResetEvent stopped = new ManualResetEvent(false);
			Logger logger = new Logger(m => received.Add(m), (s, e) => started = true, (s, e) => stopped.Set());
			logger.BeginLogging();
			Assert.True(started);
			// A second BeginLogging while the logger is active throws.
			Assert.Throws<InvalidOperationException>(() => logger.BeginLogging());
			logger.Log("one");
			// A null message reaches the listener as an empty string, as asserted below.
			logger.Log(LogMessageLevel.Error, null);
			logger.EndLogging();
			// The test waits up to 30 seconds for the stop callback before reading received.
			Assert.True(stopped.WaitOne(TimeSpan.FromSeconds(30)), "LoggingStopped");
			Assert.False(logger.IsActive);
			Assert.Equal(new[] { "one", "" }, received.ConvertAll(m => m.Message));
			Assert.Equal(LogMessageLevel.Error, received[1].Level);
			Assert.Throws<InvalidOperationException>(() => logger.EndLogging());
		}

		[Fact]
		public void AbortStopsTheThreadAndLeavesMessagesQueued() {
			List<string> received = new List<string>();
			Logger logger = new Logger(m => received.Add(m.Message));
			logger.BeginLogging();
			Thread.Sleep(100); // the dispatch thread is now waiting on the queue's monitor
			logger.Abort();
			Assert.False(logger.IsActive);
			Thread.Sleep(100);
			// Log runs on another task with a time limit, so a blocked call fails the test instead
			// of hanging it.
			Assert.True(Task.Run(() => logger.Log("kept")).Wait(TimeSpan.FromSeconds(10)), "Log after Abort");
			Thread.Sleep(100);
			Assert.Empty(received);
			logger.DispatchAllMessages();
			Assert.Equal(new[] { "kept" }, received);
		}

		[Fact]
		public void DispatchWithNoListenerThrows() {
			Logger logger = new Logger();
			logger.Log("lost");
			Assert.Throws<InvalidOperationException>(() => logger.DispatchAllMessages());
		}
	}
}
