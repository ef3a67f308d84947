/*
 * Runs CollectionUtils helpers on small inputs: filtering a list in place or an enumerable into a
 * new sequence, searching with a predicate, and converting between collections, arrays and
 * comma-separated text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class CollectionUtilsTests {
		[Fact]
		public void FiltersInPlaceOrIntoNewList() {
			List<int> numbers = new List<int> { 1, 2, 3, 4 };
			// The return value of the list overload is ignored; the assertion below shows that the
			// odd numbers were removed from numbers itself.
			CollectionUtils.Filter(numbers, i => i % 2 == 0);
			Assert.Equal(new[] { 2, 4 }, numbers);

			Assert.Equal(new[] { 3, 4 }, CollectionUtils.Filter(new[] { 3, 4 }.AsEnumerable(), i => i > 2));
			// An ArrayList is not generic, so the element type is given explicitly for the
			// predicate to receive strings.
			Assert.Equal(new[] { "bb" }, CollectionUtils.Filter<string>(new ArrayList { "a", "bb" }, s => s.Length > 1));
		}

		[Fact]
		public void ExistsAndFindSearchWithAPredicate() {
			List<string> words = new List<string> { "ant", "bee", "bat" };
			Assert.True(CollectionUtils.Exists(words, w => w.StartsWith("b")));
			Assert.False(CollectionUtils.Exists(words, w => w.StartsWith("c")));
			Assert.Equal("bee", CollectionUtils.Find(words, w => w.StartsWith("b")));
			// Find gives null, not an exception, when no element matches.
			Assert.Null(CollectionUtils.Find(words, w => w.StartsWith("c")));
		}

		/// <summary>
		/// An iterator has no Count, so this checks that CollectionToArray also accepts a plain
		/// lazy sequence.
		/// </summary>
		private static IEnumerable<int> Yielded() {
			yield return 7;
			yield return 8;
		}

		[Fact]
		public void ConvertsBetweenCollectionsArraysAndText() {
			List<int> numbers = new List<int> { 1, 2, 3 };
			StringCollection strings = new StringCollection { "4", "5" };
			Assert.Equal("1,2,3", CollectionUtils.ToCommaSeparatedString(numbers));
			// An empty list gives an empty string with no separator.
			Assert.Equal("", CollectionUtils.ToCommaSeparatedString(new List<int>()));
			Assert.Equal(new[] { "1", "2" }, CollectionUtils.ArrayToCollection(new[] { 1, 2 }, i => i.ToString()));
			Assert.Equal(new[] { 2, 4, 6 }, CollectionUtils.CollectionToArray(numbers, i => i * 2));
			Assert.Equal(new[] { 4, 5 }, CollectionUtils.CollectionToArray(strings, int.Parse));
			Assert.Equal(new[] { 1, 2, 3 }, CollectionUtils.CollectionToArray((ICollection<int>)numbers));
			Assert.Equal(new[] { "4", "5" }, CollectionUtils.CollectionToArray(strings));
			Assert.Equal(new[] { 7, 8 }, CollectionUtils.CollectionToArray(Yielded()));
		}
	}
}
