/*
 * Measures elapsed time as milliseconds since midnight on the local clock. StartTimer and Stop
 * record the current time of day, and GetTime reports the difference in seconds as a string.
 */
using System;

namespace LorvoRia.Utilities.Performance {
	public class Watch {
		#region Properties

		private int _StartTime;
		private int _StopTime;

		private int StartTime {
			get { return _StartTime; }
			set { _StartTime = value; }
		}

		private int StopTime {
			get { return _StopTime; }
			set { _StopTime = value; }
		}

		#endregion Properties
		public Watch() {
			StartTime = 0;
			StopTime = 0;
		}

		public void StartTimer() {
			// A new start clears an earlier Stop or Reset, so GetTime reports the running time.
			_StartTime = MillisecondsSinceMidnight();
			_StopTime = 0;
		}

		public void Stop() {
			_StopTime = MillisecondsSinceMidnight();
		}

		public void Reset() {
			// One reading of the clock, so a reset watch reads 0.
			StartTime = StopTime = System.DateTime.Now.Millisecond;
		}

		public string GetTime() {
			int iNow;
			float fElapsed;

			iNow = MillisecondsSinceMidnight();

			// A StopTime of 0 means Stop has not been called since the start, so the time elapsed up
			// to now is returned. Example: a start at 10:00:00.250 is 36000250 ms; stopping at
			// 10:00:01.750 gives 36001750, so the result is 1.5.
			if (StopTime == 0) {
				fElapsed = (iNow - StartTime) / 1000.0f;
			}
			else {
				fElapsed = (StopTime - StartTime) / 1000.0f;
			}
			// A negative difference means the interval spanned midnight, so one day is added back.
			if (fElapsed < 0) {
				fElapsed += 24 * 60 * 60;
			}
			return fElapsed.ToString();
		}

		/// <summary>
		/// The local time of day in milliseconds, from one reading of the clock.
		/// </summary>
		private static int MillisecondsSinceMidnight() {
			DateTime dtNow = System.DateTime.Now;
			return dtNow.Hour * 60 * 60 * 1000 +
				   dtNow.Minute * 60 * 1000 +
				   dtNow.Second * 1000 +
				   dtNow.Millisecond;
		}
	}
}
