/*
 * Pairs a field name with a sort direction, either from both parts or parsed from text of the form
 * "Field", "Field asc" or "Field desc", with the direction word matched in any case. The default
 * value, exposed as Empty, has a null field, and IsEmpty, ToString and GetHashCode test for it
 * before touching the field. Parse and TryParse offer the same parsing as static methods. For
 * fields without spaces, the text ToString produces parses back to an equal value.
 */
using System;
using System.ComponentModel;

namespace LorvoRia.Utilities {
	[ImmutableObject(true)]
	public struct SortExpression {
		/// <summary>
		/// A default struct: null field and the direction enum's default value. Neither constructor
		/// produces a null field, so only this value and default(SortExpression) report IsEmpty.
		/// </summary>
		public static readonly SortExpression Empty = new SortExpression();

		private string _Field;
		private SortDirection _SortDirection;

		public SortExpression(string field, SortDirection sortDirection) {
			if (string.IsNullOrEmpty(field)) {
				throw new ArgumentNullException("field", "The field of a sort expression cannot be null or empty.");
			}
			_Field = field;
			_SortDirection = sortDirection;
		}
		public SortExpression(string sortExpression) {
			if (string.IsNullOrEmpty(sortExpression)) {
				throw new ArgumentNullException("sortExpression", "The sortExpression argument cannot be null or empty.");
			}
			// Splitting on single spaces means extra or leading spaces change the parts. "Name
			// desc" has three parts and is rejected as malformed, while " desc" yields an empty
			// field with descending order.
			string[] splitExp = sortExpression.Split(' ');
			if (splitExp.Length == 1) {
				_Field = splitExp[0];
				_SortDirection = SortDirection.Ascending;
			}
			else if (splitExp.Length == 2) {
				if (splitExp[1].ToLower() == "asc") {
					_Field = splitExp[0];
					_SortDirection = SortDirection.Ascending;
				}
				else if (splitExp[1].ToLower() == "desc") {
					_Field = splitExp[0];
					_SortDirection = SortDirection.Descending;
				}
				else {
					throw new ArgumentException("Unable to parse the sortExpression argument.  Sort direction component not recognized.", "sortExpression");
				}
			}
			else {
				throw new ArgumentException("Unable to parse the sortExpression argument.  The argument provided was in a malformed format.", "sortExpression");
			}
		}

		/// <summary>
		/// Gets the field name, to be used as the sorting key.
		/// </summary>
		public string Field {
			get { return _Field; }
		}

		/// <summary>
		/// Gets the sort direction used by the sort expression.
		/// </summary>
		public SortDirection SortDirection {
			get { return _SortDirection; }
		}

		/// <summary>
		/// Determines whether the object's properties have been initialized.
		/// </summary>
		public bool IsEmpty {
			get { return Equals(Empty); }
		}

		public override string ToString() {
			return (IsEmpty) ? "" : _Field + ' ' + ConvertSortDirectionToSql(_SortDirection);
		}

		public override bool Equals(object obj) {
			if (obj == null || GetType() != obj.GetType()) return false;
			SortExpression se = (SortExpression)obj;
			// Field names compare case-sensitively, so "Name asc" and "name asc" are different
			// expressions.
			return (_Field == se._Field && _SortDirection.Equals(se._SortDirection));
		}

		public override int GetHashCode() {
			// The fixed hash for the empty value avoids calling GetHashCode on its null field.
			// Non-empty values combine the field and direction hashes, so equal expressions hash
			// alike.
			return (IsEmpty) ? 182391 : _Field.GetHashCode() + _SortDirection.GetHashCode();
		}

		private static string ConvertSortDirectionToSql(SortDirection sortDirection) {
			switch (sortDirection) {
				case SortDirection.Ascending:
					return "ASC";
				case SortDirection.Descending:
					return "DESC";
				default:
					// A direction other than Ascending or Descending gives null here, so ToString
					// ends with just the field and a space.
					return null;
			}
		}

		/// <summary>
		/// Parse an sort expression string into a SortExpression object.
		/// </summary>
		/// <param name="expression">
		/// The sort expression to be parsed into an instace of
		/// <see cref="SortExpression"/>.
		/// </param>
		/// <returns>
		/// Returns a <see cref="SortExpression"/> expression.
		/// </returns>
		public static SortExpression Parse(string expression) {
			if (String.IsNullOrEmpty(expression)) {
				throw new ArgumentNullException("expression",
					"The sortExpression argument cannot be null or empty.");
			}
			SortExpression result;
			// The splitting rules are the same as in the string constructor, but results go
			// through the two-argument constructor. As a result, " desc" throws
			// ArgumentNullException here because its field part is empty.
			string[] splitExp = expression.Split(' ');
			if (splitExp.Length == 1) {//Just the fieldName, so assume ascending
				result = new SortExpression(splitExp[0], SortDirection.Ascending);
			}
			else if (splitExp.Length == 2) {
				if (splitExp[1].ToLower() == "asc") {
					result = new SortExpression(splitExp[0], SortDirection.Ascending);
				}
				else if (splitExp[1].ToLower() == "desc") {
					result = new SortExpression(splitExp[0], SortDirection.Descending);
				}
				else {
					throw new ArgumentException("Unable to parse the expression " +
						"argument.  Sort direction component not recognized.",
						"sortExpression");
				}
			}
			else {
				throw new ArgumentException("Unable to parse the expression " +
					"argument.  The argument provided was in a malformed format.",
					"sortExpression");
			}
			return result;
		}

		/// <summary>
		/// Parse an sort expression string into a SortExpression object
		/// and return true if successful, otherwise returns false.
		/// </summary>
		/// <param name="expression">
		/// The sort expression to be parsed into an instace of
		/// <see cref="SortExpression"/>.
		/// </param>
		/// <param name="result">
		/// Returns a <see cref="SortExpression"/> expression.
		/// </param>
		public static bool TryParse(string expression, out SortExpression result) {
			try {
				result = Parse(expression);
			}
			catch (Exception) {
				result = SortExpression.Empty;
				return false;
			}
			return true;
		}
	}
}
