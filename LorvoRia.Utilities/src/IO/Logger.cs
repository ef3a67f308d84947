/*
 * Queues log messages from any thread and hands them one at a time to DispatchMessage listeners.
 * BeginLogging starts a dispatch thread that waits on the queue's monitor until Log pulses it.
 * EndLogging clears the active flag and pulses, so the thread sends what is left, raises
 * LoggingStopped and exits. The queue itself is the lock object for every producer and consumer.
 * DispatchAllMessages can also empty it synchronously on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorvoRia.Utilities.IO
{
    /// <summary>
    /// Mutable value type, so the copy held in the queue is independent of the one passed to Log.
    /// </summary>
    public struct LogMessage
    {
        private LogMessageLevel _Level;
        private DateTime _Time;
        private String _Message;

        public LogMessageLevel Level
        {
            get
            {
                return _Level;
            }
            set
            {
                _Level = value;
            }
        }

        public DateTime Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
            }
        }

        public String Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
            }
        }

        public LogMessage(LogMessageLevel level, DateTime time, String message)
        {
            this._Level = level;
            this._Time = time;
            this._Message = message;
        }
    }

    public class Logger
    {
        private Boolean _IsActive;
        private Thread dispatchThread = null;
        /// <summary>
        /// Guarded by its own monitor; every dequeue must hold that lock.
        /// </summary>
        Queue<LogMessage> messageQueue = new Queue<LogMessage>();

        public event LogEventHandler DispatchMessage;
        public event EventHandler LoggingStarted;
        public event EventHandler LoggingStopped;

        public Logger()
        {
        }

        public Logger(LogEventHandler writeToLog)
            : this()
        {
            DispatchMessage += writeToLog;
        }

        public Logger(LogEventHandler writeToLog, EventHandler loggingStarted, EventHandler loggingStopped)
            : this (writeToLog)
        {
            LoggingStarted += loggingStarted;
            LoggingStopped += loggingStopped;
        }

        public Boolean IsActive
        {
            get
            {
                return this._IsActive;
            }
        }

        public void BeginLogging()
        {
            if (this._IsActive)
                throw new InvalidOperationException("Asynchronous logging has already begun.");

            this._IsActive = true;

            // The thread is not marked as background, so it keeps the process alive until
            // EndLogging or Abort ends it.
            dispatchThread = new Thread(DispatchMessages);
            dispatchThread.Priority = ThreadPriority.BelowNormal;
            dispatchThread.Name = "Log Message Dispatch Thread";
            // LoggingStarted runs on the caller's thread before the dispatch thread starts.
            if (LoggingStarted != null)
                LoggingStarted(this, new EventArgs());
            dispatchThread.Start();
        }

        public void EndLogging()
        {
            if (_IsActive == false)
                throw new InvalidOperationException("No asynchronous logging operation is currently active.");

            // Returns without waiting; the final sending of messages and LoggingStopped happen
            // later, on the dispatch thread.
            _IsActive = false;
            Monitor.Enter(messageQueue);
            Monitor.PulseAll(messageQueue);
            Monitor.Exit(messageQueue);
        }

        public void Abort()
        {
            if (_IsActive == false)
                throw new InvalidOperationException("No asynchronous logging operation is currently active.");

            _IsActive = false;
            // The thread abort skips the final sending of messages, LoggingStopped and the reset
            // of dispatchThread, so queued messages stay queued.
            dispatchThread.Abort();
        }

        public void Log()
        {
            Log(LogMessageLevel.Whitespace, System.DateTime.Now, String.Empty);
        }

        public void Log(String message)
        {
            Log(LogMessageLevel.Information, System.DateTime.Now, message);
        }

        public void Log(LogMessageLevel level, String message)
        {
            Log(level, System.DateTime.Now, message);
        }

        public void Log(LogMessageLevel level, DateTime time, string message)
        {
            if (message == null)
                message = String.Empty;

            Log(new LogMessage(level, time, message));

            return;
        }

        public void Log(LogMessage message)
        {
            Monitor.Enter(messageQueue);
            this.messageQueue.Enqueue(message);
            // The pulse wakes the dispatch thread if it is waiting on an empty queue.
            Monitor.PulseAll(messageQueue);
            Monitor.Exit(messageQueue);
        }

        public void DispatchAllMessages()
        {
            DispatchAllMessagesFromQueue();
        }

        protected void DispatchMessages()
        {
            do
            {
                while (_IsActive && messageQueue.Count > 0)
                {
                    // The lock is taken once per message and the count is checked again inside it,
                    // so producers can enqueue between dispatches.
                    lock (messageQueue)
                    {
                        if (messageQueue.Count > 0)
                        {
                            DispatchMessageFromQueue();
                        }
                    }
                }

                // Wait until pulsed before retrying
                if (_IsActive && messageQueue.Count == 0)
                {
                    // lock releases the monitor when Abort ends the thread inside it, so Log can
                    // still enqueue afterwards.
                    lock (messageQueue)
                    {
                        // Checking again under the lock avoids waiting after a message arrived, or
                        // EndLogging pulsed, between the outer check and taking the lock; neither
                        // can pulse until Wait releases the lock.
                        if (_IsActive && this.messageQueue.Count == 0)
                            Monitor.Wait(messageQueue);
                    }
                }
            } while (_IsActive);

            // Messages still queued when the flag cleared are sent here, on the dispatch thread,
            // before LoggingStopped.
            DispatchAllMessagesFromQueue();

            if (LoggingStopped != null)
                LoggingStopped(this, new EventArgs());

            // Clears the reference only while it is still this thread, so a BeginLogging that came
            // after EndLogging keeps its new thread.
            Interlocked.CompareExchange(ref dispatchThread, null, Thread.CurrentThread);
        }

        protected void DispatchMessageFromQueue()
        {
            // With no listeners, this throws on whichever thread is dispatching and leaves the
            // message queued.
            if (this.DispatchMessage == null)
                throw new InvalidOperationException("No listeners are registered to handle the WriteToLog event.");

            this.DispatchMessage(this.messageQueue.Dequeue());
        }

        private void DispatchAllMessagesFromQueue()
        {
            lock (messageQueue)
            {
                while (messageQueue.Count > 0)
                {
                    DispatchMessageFromQueue();
                }
            }
        }
    }
}
