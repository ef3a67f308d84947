/*
 * Extends List<T> with Sort overloads that take a SortExpression, a member name, or a name and a
 * direction. Each overload wraps its argument in a MemberComparer<T> and hands that comparer to
 * List<T>.Sort. The list is reordered in place, and the ordering rules come entirely from
 * MemberComparer<T>.
 */
using System;
using System.Collections.Generic;

namespace LorvoRia.Utilities {
	/// <summary>
	/// Represents a strongly-typed list of elements that can be accessed by index and sorted
	/// based on member values using reflection.  Reflection is used to access the members
	/// at run time so that the member's values can be used to sort the enumerable items.
	/// </summary>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
	public class MemberSortableList<T> : List<T> {
		public MemberSortableList(IEnumerable<T> collection) : base(collection) { }

		public MemberSortableList(int capacity) : base(capacity) { }

		public MemberSortableList() { }

		/// <summary>
		/// Sorts the elements in the entire <see cref="List&lt;T&gt;"/> using the specified
		/// object implementing <see cref="SortExpression"/>.
		/// </summary>
		/// <param name="sortExpression">The object to sort the list by.</param>
		public void Sort(SortExpression sortExpression) {
			// An empty expression, such as SortExpression.Empty or a default value, leaves the
			// list untouched instead of failing.
			if (!sortExpression.IsEmpty) {
				MemberComparer<T> comparer = new MemberComparer<T>(sortExpression);
				// List<T>.Sort is not stable, so elements that compare equal may change their
				// relative order.
				base.Sort(comparer);
			}
		}

		/// <summary>
		/// Sorts the elements in the entire <see cref="List&lt;T&gt;"/> using the specified
		/// member name sorted in ascending order.
		/// </summary>
		/// <param name="memberName">The name of the member to sort on</param>
		public void Sort(string memberName) {
			// An empty name is rejected with the same ArgumentNullException as a null one.
			if (string.IsNullOrEmpty(memberName)) {
				throw new ArgumentNullException("memberName");
			}
			MemberComparer<T> comparer = new MemberComparer<T>(memberName);
			base.Sort(comparer);
		}

		/// <summary>
		/// Sorts the elements in the entire <see cref="List&lt;T&gt;"/> using the specified
		/// <see cref="SortDirection"/>.
		/// </summary>
		/// <param name="memberName">The name of the member to sort on</param>
		/// <param name="sortDirection">Whether to sort ascending of descending.</param>
		public void Sort(string memberName, SortDirection sortDirection) {
			if (string.IsNullOrEmpty(memberName)) {
				throw new ArgumentNullException("memberName");
			}
			MemberComparer<T> comparer = new MemberComparer<T>(memberName, sortDirection);
			base.Sort(comparer);
		}
	}
}
