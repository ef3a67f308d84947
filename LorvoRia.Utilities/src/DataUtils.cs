/*
 * Helpers for ADO.NET data. They build detached typed rows from value arrays, copy the distinct
 * combinations of chosen columns into a new table, and convert between DBNull and CLR null when
 * reading values and setting parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LorvoRia.Utilities {
	public static class DataUtils {
		/// <summary>
		/// Converts an array of objects to a strongly typed array of DataRow objects.
		/// </summary>
		/// <typeparam name="DataRowType">The type of DataRow object to convert to.</typeparam>
		/// <typeparam name="DataTableType">The type of the DataTable object associated with the  DataRow object used above.</typeparam>
		/// <param name="array">An array of row objects to convert.</param>
		/// <returns>An array of DataRow objects of the specified type.</returns>
		public static DataRowType[] ObjectArrayToDataRowArray<DataRowType, DataTableType>(object[] array)
			where DataRowType : DataRow
			where DataTableType : DataTable, new() {
			List<DataRowType> rows = new List<DataRowType>();
			DataTableType dt = new DataTableType();
			foreach (object[] item in array) {
				// Each element of array must itself be an object[] holding values in column order.
				// Rows come from a new, empty DataTableType and are never added to it, so they
				// stay detached.
				DataRowType drRow = (DataRowType)dt.NewRow();
				drRow.ItemArray = item;
				rows.Add(drRow);
			}
			return rows.ToArray();
		}

		public static DataTable SelectDistinct(DataTable sourceTable, params string[] fieldNames) {
			if (fieldNames == null || fieldNames.Length == 0) throw new ArgumentNullException("fieldNames");

			object[] lastValues = new object[fieldNames.Length];
			DataTable newTable = new DataTable();

			foreach (string fieldName in fieldNames) {
				newTable.Columns.Add(fieldName, sourceTable.Columns[fieldName].DataType);
			}

			// Sorting by the selected fields puts equal combinations next to each other, so
			// comparing each row with the last kept row is enough to drop duplicates. Example:
			// rows (1,A), (1,A), (1,B) keep (1,A) and (1,B).
			DataRow[] rows = sourceTable.Select("", string.Join(", ", fieldNames));

			foreach (DataRow row in rows) {
				if (!fieldValuesAreEqual(lastValues, row, fieldNames)) {
					newTable.Rows.Add(CreateRowClone(row, newTable.NewRow(), fieldNames));
					setLastValues(lastValues, row, fieldNames);
				}
			}
			return newTable;
		}

		private static bool fieldValuesAreEqual(object[] lastValues, DataRow currentRow, string[] fieldNames) {
			for (int i = 0; i < fieldNames.Length; i++) {
				// lastValues starts as all null, so the first row always counts as different.
				// DBNull values are compared with Equals like any other value.
				if (lastValues[i] == null || !lastValues[i].Equals(currentRow[fieldNames[i]])) return false;
			}
			return true;
		}

		private static DataRow CreateRowClone(DataRow sourceRow, DataRow newRow, string[] fieldNames) {
			foreach (string field in fieldNames) {
				newRow[field] = sourceRow[field];
			}
			return newRow;
		}

		private static void setLastValues(object[] lastValues, DataRow sourceRow, string[] fieldNames) {
			for (int i = 0; i < fieldNames.Length; i++) {
				lastValues[i] = sourceRow[fieldNames[i]];
			}
		}

		/// <summary>
		/// Returns a database value as a Nullable type.
		/// </summary>
		/// <typeparam name="T">The struct type T stored in Nullable&lt;T&gt;</typeparam>
		/// <param name="o">The database value to evaluate</param>
		/// <returns>A Nullable&lt;T&gt; object set to null if the database value is DBNull.Value.</returns>
		public static T? GetNullableDbValue<T>(object o) where T : struct {
			// (T)o unboxes, so the boxed value must be exactly T. For example, a boxed int read as
			// long? throws InvalidCastException, and a C# null (rather than DBNull) throws
			// NullReferenceException.
			return o is DBNull ? new Nullable<T>() : (T)o;
		}

		/// <summary>
		/// Returns a database value as the reference type T, or null if the database
		/// value is DBNull.Value.
		/// </summary>
		/// <typeparam name="T">The reference type T.</typeparam>
		/// <param name="o">The database value to evaluate</param>
		public static T GetDbValue<T>(object o) where T : class {
			return o is DBNull ? (T)null : (T)o;
		}

		/// <summary>
		/// Maps only null to the default; DBNull and all other values pass through unchanged.
		/// </summary>
		public static object AsParamValue(object value, object defaultValue) {
			if (value == null) {
				return defaultValue;
			}
			return value;
		}

		/// <summary>
		/// DBNull.Value is the default because an ADO.NET parameter whose Value is null is treated
		/// as not supplied rather than as a database NULL.
		/// </summary>
		public static object AsParamValue(object value) {
			return AsParamValue(value, DBNull.Value);
		}
	}
}
