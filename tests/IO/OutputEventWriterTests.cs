/*
 * Confirms that OutputEventWriter raises WriteEvent with the text of every Write and WriteLine
 * overload, and that an optional timestamp arrives as a separate event before a line.
 */
using System.Collections.Generic;
using System.IO;
using LorvoRia.Utilities.IO;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO {
	public class OutputEventWriterTests {
		[Fact]
		public void RaisesAnEventWithEachWrittenText() {
			List<string> values = new List<string>();
			OutputEventWriter writer = new OutputEventWriter(TextWriter.Null);
			writer.NewLine = "\n";
			writer.WriteEvent += (sender, e) => values.Add(e.Value);
			writer.Write("ab");
			writer.Write('c');
			writer.Write(5);
			writer.Write(new[] { 'd' });
			// Writing null raises an event with an empty string and adds nothing to the text.
			writer.Write((object)null);
			writer.Write("{0}-{1}", 1, 2);
			writer.WriteLine("line");
			writer.WriteLine(7);
			writer.WriteLine("{0}!", 8);
			writer.WriteLine();
			Assert.Equal(new[] { "ab", "c", "5", "d", "", "1-2", "line\n", "7\n", "8!\n", "\n" }, values);
			// ToString returns all the text written so far, even though the inner writer is
			// TextWriter.Null.
			Assert.Equal("abc5d1-2line\n7\n8!\n\n", writer.ToString());
		}

		[Fact]
		public void TimeStampsComeBeforeEachLine() {
			List<string> values = new List<string>();
			OutputEventWriter writer = new OutputEventWriter(TextWriter.Null, true);
			writer.NewLine = "\n";
			writer.WriteEvent += (sender, e) => values.Add(e.Value);
			writer.WriteLine("first");
			writer.WriteTimeStamps = false;
			writer.WriteLine("second");
			Assert.Equal(3, values.Count);
			// The timestamp arrives as its own 12-character event before the first line; turning
			// WriteTimeStamps off drops it for the second line.
			Assert.Equal(12, values[0].Length);
			Assert.Equal(new[] { "first\n", "second\n" }, values.GetRange(1, 2));
		}
	}
}
