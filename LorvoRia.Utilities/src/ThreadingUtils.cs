/*
 * Polls a condition until it holds or a timeout passes, and declares delegate types for methods
 * that return or take a string.
 */
using System;
using System.Threading;

namespace LorvoRia.Utilities
{
    public static class ThreadingUtils
    {
        public delegate bool Condition();

        public static bool SleepUntil(Condition eval, Int32 sleepIntervalMsTimeout, TimeSpan timeout)
        {
            DateTime failTime = DateTime.Now.Add(timeout);
            // The deadline is checked only after a false result: with a 1 s timeout and 400 ms
            // sleeps, the condition is evaluated at about 0, 400, 800 and 1200 ms, and false is
            // returned at 1200.
            while (!eval.Invoke())
			{
                if (failTime > DateTime.Now)
                    Thread.Sleep(sleepIntervalMsTimeout);
                else
                    return false;
			}

            return true;
        }

        public delegate string StringMethodCallback();
        public delegate void SetStringMethodCallback(string s);
    }
}
