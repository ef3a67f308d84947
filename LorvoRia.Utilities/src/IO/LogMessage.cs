using System;

namespace LorvoRia.Utilities.IO
{
	/// <summary>
	/// Delegate for an event that is raised when a log message is written.
	/// </summary>
	/// <param name="logItem">The log message that was written.</param>
	public delegate void LogEventHandler(LogMessage logItem);

	/// <summary>
	/// Severity of a log message.
	/// </summary>
	public enum LogMessageLevel
	{
		/// <summary>
		/// Meaningless.
		/// </summary>
		Whitespace,
		/// <summary>
		/// Informational only.
		/// </summary>
		Information,
		/// <summary>
		/// A warning has occured.
		/// </summary>
		Warning,
		/// <summary>
		/// An error has occured.
		/// </summary>
		Error,
		/// <summary>
		/// A critical error has occured.
		/// </summary>
		CriticalError
	}
}
