using System;

using System.Data;
using System.Data.OleDb;

namespace LorvoRia.Utilities
{
	/// <summary>
	/// Class provides some useful utilities for working with OleDb.
	/// </summary>
	public static class OleDbUtils
	{
		/// <summary>
		/// Creates a new OleDbParameter for a DateTime value.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="dt">Datetime.</param>
		/// <returns>OleDbParameter for use with a query.</returns>
		public static OleDbParameter CreateDateTimeOleDbParameter(string parameterName, DateTime dt)
		{
			return new OleDbParameter(parameterName, OleDbType.DBTimeStamp) { Direction = ParameterDirection.Input, Value = DateTimeUtils.RoundToSeconds(dt) };
		}
	}
}
