/*
 * Verifies that CsvWriter writes one separator-joined line per WriteFields call and quotes fields
 * when needed.
 */
using System.IO;
using System.Text;
using LorvoRia.Utilities.IO;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO {
	public class CsvWriterTests {
		/// <summary>
		/// The bytes are read only after the using block, so all output has been flushed;
		/// MemoryStream.ToArray still works after the stream is closed.
		/// </summary>
		private static string Write(char separator, params object[][] records) {
			MemoryStream stream = new MemoryStream();
			using (CsvWriter writer = new CsvWriter(stream)) {
				writer.NewLine = "\n";
				writer.Separator = separator;
				foreach (object[] record in records) writer.WriteFields(record);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		[Fact]
		public void WritesOneRecordPerCall() {
			// A null field is written as nothing, which leaves a trailing comma.
			Assert.Equal("a,1,\nb\n", Write(',', new object[] { "a", 1, null }, new object[] { "b" }));
			Assert.Equal("a;b\n", Write(';', new object[] { "a", "b" }));
		}

		[Fact]
		public void QuotesValuesHoldingTheSeparatorOrAQuote() {
			// Only the current separator forces quotes: with ';', the text x,y stays bare.
			Assert.Equal("\"x;y\";x,y\n", Write(';', new object[] { "x;y", "x,y" }));
			// An embedded quote is doubled inside the surrounding quotes.
			Assert.Equal("\"He said \"\"hi\"\"\",\"1,5\"\n", Write(',', new object[] { "He said \"hi\"", "1,5" }));
		}
	}
}
