/*
 * Checks how SortExpression parses a field name with an optional asc or desc keyword, prints
 * itself back and compares for equality, and how it refuses malformed text, with TryParse
 * returning false instead of throwing.
 */
using System;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class SortExpressionTests {
		[Fact]
		public void ParsesFieldAndDirectionInAnyCase() {
			SortExpression desc = new SortExpression("Name DeSc");
			Assert.Equal("Name", desc.Field);
			Assert.Equal(SortDirection.Descending, desc.SortDirection);
			// The keyword is matched in any case but printed in upper case, so the text
			// round-trips through Parse.
			Assert.Equal("Name DESC", desc.ToString());
			Assert.Equal(desc, SortExpression.Parse(desc.ToString()));
			Assert.Equal(new SortExpression("Name", SortDirection.Ascending), SortExpression.Parse("Name ASC"));
			Assert.Equal(SortDirection.Ascending, new SortExpression("Name").SortDirection);
			// Field names compare case-sensitively.
			Assert.NotEqual(new SortExpression("name"), new SortExpression("Name"));
		}

		[Fact]
		public void EmptyIsTheDefaultValue() {
			Assert.True(SortExpression.Empty.IsEmpty);
			Assert.True(default(SortExpression).IsEmpty);
			Assert.False(new SortExpression("Name").IsEmpty);
			Assert.Equal("", SortExpression.Empty.ToString());
		}

		[Fact]
		public void MalformedTextIsRefused() {
			// A doubled space between the parts is malformed, as is an unknown keyword.
			Assert.Throws<ArgumentException>(() => new SortExpression("Name  desc"));
			Assert.Throws<ArgumentException>(() => new SortExpression("Name up"));
			Assert.Throws<ArgumentNullException>(() => new SortExpression(""));
			Assert.Throws<ArgumentException>(() => SortExpression.Parse("Name up"));
			// A missing field before the keyword is reported as a null argument.
			Assert.Throws<ArgumentNullException>(() => SortExpression.Parse(" desc"));
			SortExpression result;
			Assert.False(SortExpression.TryParse("a b c", out result));
			Assert.True(result.IsEmpty);
			Assert.True(SortExpression.TryParse("Name desc", out result));
			Assert.Equal(SortDirection.Descending, result.SortDirection);
		}
	}
}
