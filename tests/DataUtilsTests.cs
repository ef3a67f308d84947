/*
 * Covers three DataUtils features: building detached rows of a typed table from arrays of column
 * values, copying the distinct combinations of chosen columns into a new table, and mapping
 * between DBNull and null for reads and command parameters.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace LorvoRia.Utilities.Tests {
	public class DataUtilsTests {
		/// <summary>
		/// Supplies the Id and Name columns to the table type that ObjectArrayToDataRowArray
		/// receives as a type argument.
		/// </summary>
		public class PeopleTable : DataTable {
			public PeopleTable() {
				Columns.Add("Id", typeof(int));
				Columns.Add("Name", typeof(string));
			}
		}

		[Fact]
		public void BuildsDetachedTypedRowsFromValueArrays() {
			DataRow[] rows = DataUtils.ObjectArrayToDataRowArray<DataRow, PeopleTable>(
				new object[] { new object[] { 1, "Al" }, new object[] { 2, "Bo" } });
			Assert.Equal(new[] { "Al", "Bo" }, rows.Select(r => (string)r["Name"]));
			Assert.Equal(2, rows[1]["Id"]);
			// Detached means the rows follow the table's columns but were not added to its Rows.
			Assert.All(rows, r => Assert.Equal(DataRowState.Detached, r.RowState));
		}

		[Fact]
		public void SelectDistinctKeepsEachCombinationOnce() {
			DataTable table = new PeopleTable();
			table.Columns.Add("Town", typeof(string));
			table.Rows.Add(2, "Bo", "X");
			table.Rows.Add(1, "Al", "X");
			table.Rows.Add(1, "Al", "Y");
			table.Rows.Add(1, "Bo", "X");
			DataTable distinct = DataUtils.SelectDistinct(table, "Id", "Name");
			Assert.Equal(new[] { "Id", "Name" }, distinct.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			// The pair (1, Al) from two towns appears once, and the expected rows are ordered by
			// Id then Name rather than by input order.
			Assert.Equal(new[] { "1 Al", "1 Bo", "2 Bo" }, distinct.Rows.Cast<DataRow>().Select(r => r["Id"] + " " + r["Name"]));
			// With no column names the call throws ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => DataUtils.SelectDistinct(table));
		}

		[Fact]
		public void ConvertsBetweenDbNullAndNull() {
			Assert.Null(DataUtils.GetNullableDbValue<int>(DBNull.Value));
			Assert.Equal(5, DataUtils.GetNullableDbValue<int>(5));
			Assert.Null(DataUtils.GetDbValue<string>(DBNull.Value));
			Assert.Equal("x", DataUtils.GetDbValue<string>("x"));
			Assert.Equal(DBNull.Value, DataUtils.AsParamValue(null));
			Assert.Equal(7, DataUtils.AsParamValue(null, 7));
			// DBNull.Value counts as a value, so the default 7 is used only for a real null.
			Assert.Equal(DBNull.Value, DataUtils.AsParamValue(DBNull.Value, 7));
			Assert.Equal("a", DataUtils.AsParamValue("a"));
		}
	}
}
