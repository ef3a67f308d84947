/*
 * Checks that MemberSortableList reorders its own items by a member named in text, whether
 * property or field and in either direction, and rejects names the item type lacks.
 */
using System;
using System.Linq;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class MemberSortableListTests {
		public class Person {
			public string Name { get; set; }
			public int Age;
		}

		private static MemberSortableList<Person> People() {
			return new MemberSortableList<Person>(new[] {
				new Person { Name = "Bo", Age = 50 },
				new Person { Name = "Al", Age = 30 },
				new Person { Name = "Cy", Age = 20 } });
		}

		[Fact]
		public void SortsByPropertyOrFieldInEitherDirection() {
			var list = People();
			list.Sort("Name");
			Assert.Equal(new[] { "Al", "Bo", "Cy" }, list.Select(p => p.Name));
			// Age is a field, not a property; descending ages 50, 30, 20 give Bo, Al, Cy.
			list.Sort("Age", SortDirection.Descending);
			Assert.Equal(new[] { "Bo", "Al", "Cy" }, list.Select(p => p.Name));
			list.Sort(new SortExpression("Name desc"));
			Assert.Equal(new[] { "Cy", "Bo", "Al" }, list.Select(p => p.Name));
		}

		[Fact]
		public void UnknownMemberIsRefused() {
			Assert.Throws<ArgumentException>(() => People().Sort("Height"));
		}
	}
}
