/*
 * Tests HtmlParser on a fixed page: reading chosen cells from each table row after a start marker,
 * and GetInnerText finding an element by tag name.
 */
using System;
using System.IO;
using System.Text;
using LorvoRia.Utilities.IO.Web;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO.Web {
	public class HtmlParserTests {
		private const string Html = "<html><h1 class=t>Prices</h1><table><tr><td>skip</td></tr></table><table id=data>" +
			"<tr><td>a</td><td>1</td><td>x</td></tr><tr><td>short</td></tr><tr></tr><TR><TD>b</TD><TD>2</TD><TD>y</TD></TR></table></html>";

		[Fact]
		public void ReadsTheWantedCellsOfEachRowAfterTheStart() {
			// Cells 2 and 0 are requested, but the result keeps cell order (a, then x); the first
			// table is skipped because it lies before id=data.
			HtmlParser parser = new HtmlParser(new MemoryStream(Encoding.UTF8.GetBytes(Html)), new[] { 2, 0 },
				"id=data", "<tr>.*?</tr>", "<td>(.*?)</td>");
			Assert.Equal(new[] { "a", "x" }, parser.ReadFields());
			// A row with too few cells, or with none, gives null without ending the reading, and
			// the upper-case TR/TD row still matches.
			Assert.Null(parser.ReadFields());
			Assert.Null(parser.ReadFields());
			Assert.Equal(new[] { "b", "y" }, parser.ReadFields());
			Assert.Null(parser.ReadFields());
		}

		[Fact]
		public void GetInnerTextReadsTheFirstElementWithTheTag() {
			Assert.Equal("Prices", HtmlParser.GetInnerText(Html, "h1"));
			Assert.Equal("skip", HtmlParser.GetInnerText(Html, "TD"));
			// An absent tag gives an empty string, but null HTML throws.
			Assert.Equal("", HtmlParser.GetInnerText(Html, "h2"));
			Assert.Throws<ArgumentNullException>(() => HtmlParser.GetInnerText(null, "h1"));
		}
	}
}
