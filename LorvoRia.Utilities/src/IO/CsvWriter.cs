/*
 * Writes delimited text records on top of StreamWriter. It uses a comma unless another separator
 * is passed in or set later through Separator. WriteFields emits one record per call and ends it
 * with the writer's NewLine.
 */
using System;
using System.IO;
using System.Text;

namespace LorvoRia.Utilities.IO {
	public class CsvWriter : StreamWriter {
		private char separator;

		#region Constructors

		public CsvWriter(string fileName)
			: this(fileName, ',', false) { }
		public CsvWriter(string fileName, bool append) : this(fileName, ',', append) { }
		public CsvWriter(string fileName, Encoding enc, bool append)
			: this(fileName, enc, ',', append) { }
		public CsvWriter(string fileName, char separator, bool append)
			: base(fileName, append) { this.separator = separator; }
		public CsvWriter(string fileName, Encoding enc, char separator, bool append)
			: base(fileName, append, enc) { this.separator = separator; }
		public CsvWriter(Stream theStream) : this(theStream, ',') { }
		public CsvWriter(Stream theStream, char separator) : base(theStream) { this.separator = separator; }
		public CsvWriter(Stream theStream, Encoding enc, char separator) : base(theStream, enc) { this.separator = separator; }

		#endregion

		public char Separator { get { return separator; } set { separator = value; } }

		/// <summary>
		/// Null becomes an empty field. A value containing the separator or a double quote is
		/// wrapped in quotes with its inner quotes doubled, e.g. He said "hi" becomes "He said
		/// ""hi""". Calling with no arguments writes only a line break.
		/// </summary>
		public void WriteFields(params object[] content) {
			string strValue;
			for (int iCol = 0; iCol < content.Length; iCol++) {
				strValue = (content[iCol] != null ? content[iCol].ToString() : "");
				if (strValue.IndexOfAny(new char[] { Separator, '\"' }) >= 0) { // must delimit a value that contains a quote, or the delimiter string!
					strValue = "\"" + strValue.Replace("\"", "\"\"") + "\"";
				}
				base.Write(strValue);
				if (iCol < content.Length - 1) {
					base.Write(separator);
				}
			}
			base.Write(this.NewLine);
		}
	}
}
