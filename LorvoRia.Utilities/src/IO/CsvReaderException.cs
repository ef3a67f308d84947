using System;
using System.Runtime.Serialization;

namespace LorvoRia.Utilities.IO {
	/// <summary>
	/// The exception that is thrown when there is an error reading the delimited field.
	/// </summary>
	[Serializable]
	public class CsvReaderException : Exception {
		/// <summary>
		/// Initializes a new instance of the <see cref="CsvReaderException"/> class.
		/// </summary>
		public CsvReaderException() : this("The CSV Reader encountered an error.") { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CsvReaderException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public CsvReaderException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CsvReaderException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception. </param>
		public CsvReaderException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="CsvReaderException"/> class.
		/// </summary>
		/// <param name="info">
		/// The <see cref="System.Runtime.Serialization.SerializationInfo"/>
		/// that holds the serialized object data about the exception being thrown.
		/// </param>
		/// <param name="context">
		/// The <see cref="System.Runtime.Serialization.StreamingContext"/>
		/// that contains contextual information about the source or destination.
		/// </param>
		protected CsvReaderException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
