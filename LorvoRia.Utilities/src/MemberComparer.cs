/*
 * Compares two items by the value of one public property or field, found by name through
 * reflection when the comparer is made. The two values go to Comparer.Default, which puts null
 * first and otherwise uses IComparable; a descending comparer compares them the other way round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace LorvoRia.Utilities {
	/// <summary>
	/// Compares objects of type T by the value of one of their public members.
	/// </summary>
	/// <typeparam name="T">The type of objects to compare.</typeparam>
	public class MemberComparer<T> : IComparer<T> {
		private readonly PropertyInfo property;
		private readonly FieldInfo field;
		private readonly SortDirection sortDirection;

		public MemberComparer(SortExpression sortExpression)
			: this(sortExpression.Field, sortExpression.SortDirection) { }

		public MemberComparer(string memberName) : this(memberName, SortDirection.Ascending) { }

		/// <exception cref="ArgumentException">T has no public property or field named <paramref name="memberName"/>.</exception>
		public MemberComparer(string memberName, SortDirection sortDirection) {
			property = typeof(T).GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
			if (property == null) {
				field = typeof(T).GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
				if (field == null) {
					throw new ArgumentException("The type " + typeof(T).Name + " has no public property or field named '" + memberName + "'.", "memberName");
				}
			}
			this.sortDirection = sortDirection;
		}

		public int Compare(T x, T y) {
			if (sortDirection == SortDirection.Descending) {
				return Comparer.Default.Compare(GetValue(y), GetValue(x));
			}
			return Comparer.Default.Compare(GetValue(x), GetValue(y));
		}

		private object GetValue(T item) {
			return (property != null) ? property.GetValue(item, null) : field.GetValue(item);
		}
	}
}
