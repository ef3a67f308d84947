using System;
using System.IO;

namespace LorvoRia.Utilities.IO
{
	/// <summary>
	/// Delegate for an event that is raised when the value of the writer is modified.
	/// </summary>
	/// <param name="sender">The instance of the object that raised the event.</param>
	/// <param name="e">An instance of WriteEventArgs that describes the modification that was made.</param>
	public delegate void WriteEventHandler(object sender, WriteEventArgs e);

	/// <summary>
	/// Class that raises an event when the value of the string being written is modified.
	/// </summary>
	/// <remarks>
	/// This class is especially useful in UI's that are designed to display the current 
	/// output of a console application, such as a console output window like the one in 
	/// developer studio.
	/// </remarks>
	public class OutputEventWriter : StringWriter
	{
		private TextWriter _OriginalWriter;

		private bool _WriteTimeStamps;

		/// <summary>
		/// Event is raised when the value of the string being written by the class is modified.
		/// </summary>
		public event WriteEventHandler WriteEvent = delegate { };


		/// <summary>
		/// Constructs a new OutputEventWriter instance by defaulting the standard output to the Console.Out instance.
		/// </summary>
		public OutputEventWriter()
			: this(Console.Out)
		{ }

		/// <summary>
		/// Constructs a new OutputEventWriter instance by defaulting the standard output to the Console.Out instance and properly setting the writeTimeStamps flag.
		/// </summary>
		/// <param name="writeTimeStamps">A boolean value indicating whether to write time stamps before the output.  True will cause time stamps to be writen.</param>
		public OutputEventWriter(bool writeTimeStamps)
			: this(Console.Out, writeTimeStamps)
		{ }

		/// <summary>
		/// Constructs a new object with the specified standard output.
		/// </summary>
		/// <param name="standardOutput">TextWriter containing the default output.</param>
		public OutputEventWriter(TextWriter standardOutput)
		{
			_OriginalWriter = standardOutput;
		}

		/// <summary>
		/// Constructs a new object with the specified standard output and with the writeTimeStamps flag properly set.
		/// </summary>
		/// <param name="standardOutput">TextWriter containing the default output.</param>
		/// <param name="writeTimeStamps">A boolean value indicating whether to write time stamps before the output.  True will cause time stamps to be writen.</param>
		public OutputEventWriter(TextWriter standardOutput, bool writeTimeStamps)
		{
			_OriginalWriter = standardOutput;
			_WriteTimeStamps = writeTimeStamps;
		}

		/// <summary>
		/// Gets or sets a boolean flag that indicates whether to write time stamps for each command written.  True indicates that time stamps should be written.
		/// </summary>
		public bool WriteTimeStamps
		{
			get { return _WriteTimeStamps; }
			set { _WriteTimeStamps = value; }
		}

		/// <summary>
		/// Gets or sets the original writer instance.
		/// </summary>
		public System.IO.TextWriter OriginalWriter
		{
			get { return _OriginalWriter; }
			set { _OriginalWriter = value; }
		}





		#region Write Overrides

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(string value)
		{
			base.Write(value);
			WriteEvent(this, new WriteEventArgs(value));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(bool value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(char value)
		{
			base.Write(value);
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(decimal value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(double value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(float value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(int value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(long value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void Write(object value)
		{
			base.Write(Convert.ToString(value));
			WriteEvent(this, new WriteEventArgs(Convert.ToString(value)));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="buffer">The value to write</param>
		public override void Write(char[] buffer)
		{
			base.Write(new string(buffer));
			WriteEvent(this, new WriteEventArgs(new string(buffer)));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="buffer">The character array to write data from</param>
		/// <param name="index">Starting index in the buffer</param>
		/// <param name="count">The number of characters to write</param>
		public override void Write(char[] buffer, int index, int count)
		{
			base.Write(buffer, index, count);
			WriteEvent(this, new WriteEventArgs(new string(buffer, index, count)));
		}

		/// <summary>
		/// Writes the specified formatted value.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg0">The object to process using the formatting string</param>
		public override void Write(string format, object arg0)
		{
			Write(string.Format(format, arg0));
		}

		/// <summary>
		/// Writes the specified formatted value.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg0">The first object to process using the formatting string</param>
		/// <param name="arg1">The second object to process using the formatting string</param>
		public override void Write(string format, object arg0, object arg1)
		{
			Write(string.Format(format, arg0, arg1));
		}

		/// <summary>
		/// Writes the specified formatted value.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg0">The first object to process using the formatting string</param>
		/// <param name="arg1">The second object to process using the formatting string</param>
		/// <param name="arg2">The third object to process using the formatting string</param>
		public override void Write(string format, object arg0, object arg1, object arg2)
		{
			Write(string.Format(format, arg0, arg1, arg2));
		}

		/// <summary>
		/// Writes the specified formatted value.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg">Object array containing the objects to process using the formatting string</param>
		public override void Write(string format, params object[] arg)
		{
			Write(string.Format(format, arg));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		/// <remarks>This function isn't compliant according to FxCop</remarks>
		[CLSCompliant(false)]
		public override void Write(uint value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		/// <summary>
		/// Writes the specified value.
		/// </summary>
		/// <param name="value">The value to write</param>
		/// <remarks>This function isn't compliant according to FxCop</remarks>
		[CLSCompliant(false)]
		public override void Write(ulong value)
		{
			base.Write(value.ToString());
			WriteEvent(this, new WriteEventArgs(value.ToString()));
		}

		#endregion

		#region WriteLine Overrides

		/// <summary>
		/// Writes a new line to the output.
		/// </summary>
		public override void WriteLine()
		{
			base.Write(NewLine);
			FireWriteEventForLine(null);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(string value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(int value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(bool value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(char value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="buffer">The value to write</param>
		public override void WriteLine(char[] buffer)
		{
			DoWriteTimeStamp();
			base.Write(new string(buffer) + NewLine);
			FireWriteEventForLine(new string(buffer));
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="buffer">The character array to write data from</param>
		/// <param name="index">Starting index in the buffer</param>
		/// <param name="count">The number of characters to write</param>
		public override void WriteLine(char[] buffer, int index, int count)
		{
			DoWriteTimeStamp();
			base.Write(new string(buffer, index, count) + NewLine);
			FireWriteEventForLine(new string(buffer, index, count));
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(decimal value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(double value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(float value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(long value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		public override void WriteLine(object value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg0">The object to process using the formatting string</param>
		public override void WriteLine(string format, object arg0)
		{
			DoWriteTimeStamp();
			base.Write(string.Format(format, arg0) + NewLine);
			FireWriteEventForLine(string.Format(format, arg0));
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg0">The first object to process using the formatting string</param>
		/// <param name="arg1">The second object to process using the formatting string</param>
		public override void WriteLine(string format, object arg0, object arg1)
		{
			DoWriteTimeStamp();
			base.Write(string.Format(format, arg0, arg1) + NewLine);
			FireWriteEventForLine(string.Format(format, arg0, arg1));
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg0">The first object to process using the formatting string</param>
		/// <param name="arg1">The second object to process using the formatting string</param>
		/// <param name="arg2">The third object to process using the formatting string</param>
		public override void WriteLine(string format, object arg0, object arg1, object arg2)
		{
			DoWriteTimeStamp();
			base.Write(string.Format(format, arg0, arg1, arg2) + NewLine);
			FireWriteEventForLine(string.Format(format, arg0, arg1, arg2));
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="format">The formatting string to use</param>
		/// <param name="arg">Object array containing the objects to process using the formatting string</param>
		public override void WriteLine(string format, params object[] arg)
		{
			DoWriteTimeStamp();
			base.Write(string.Format(format, arg) + NewLine);
			FireWriteEventForLine(string.Format(format, arg));
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		/// <remarks>This function isn't compliant according to FxCop</remarks>
		[CLSCompliant(false)]
		public override void WriteLine(uint value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		/// <summary>
		/// Writes the value to the output followed by a new line.
		/// </summary>
		/// <param name="value">The value to write</param>
		/// <remarks>This function isn't compliant according to FxCop</remarks>
		[CLSCompliant(false)]
		public override void WriteLine(ulong value)
		{
			DoWriteTimeStamp();
			base.Write(value + NewLine);
			FireWriteEventForLine(value);
		}

		#endregion

		#region Local Helper Functions

		private void DoWriteTimeStamp()
		{
			if (!_WriteTimeStamps) { return; }
			string timeStamp = string.Format("{0,-12}", DateTime.Now.ToLongTimeString());
			base.Write(timeStamp);
			WriteEvent(this, new WriteEventArgs(timeStamp));
		}

		private void FireWriteEventForLine(object value)
		{
			if (value == null) WriteEvent(this, new WriteEventArgs(this.NewLine));
			else WriteEvent(this, new WriteEventArgs(value.ToString() + this.NewLine));
		}

		#endregion
	}

	#region WriteEventArgs class

	/// <summary>
	/// Event arguments for the write event.
	/// </summary>
	public class WriteEventArgs : EventArgs
	{
		private string _Value;

		/// <summary>
		/// Gets or sets the value written.
		/// </summary>
		public string Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		/// <summary>
		/// Constructs a new instance of the object with a default value.
		/// </summary>
		/// <param name="value">The value written.</param>
		public WriteEventArgs(string value)
		{
			_Value = value;
		}
	}
	#endregion
}
