using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Function.DatabaseAccess
{
	/// <summary>
	/// Builds SQL text from SQL with @name placeholders, putting each filled value in place of its
	/// placeholder as a SQL literal.
	/// </summary>
	public class SqlBuilder
	{
		private string sql;
		private Hashtable parameters;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sql">SQL with @name placeholders</param>
		public SqlBuilder(string sql)
		{
			this.sql = sql;
			parameters = new Hashtable(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Fills a placeholder; the value goes in quoted unless it is a number.
		/// </summary>
		/// <param name="name">placeholder, e.g. "@UserID"</param>
		/// <param name="value">value; null gives NULL</param>
		public void FillParameter(string name, object value)
		{
			FillParameter(name, value, false);
		}

		/// <summary>
		/// Fills a placeholder; the value goes in quoted when isString is set or it is not a number.
		/// </summary>
		/// <param name="name">placeholder, e.g. "@UserCode"</param>
		/// <param name="value">value; null gives NULL</param>
		/// <param name="isString">whether the value is text</param>
		public void FillParameter(string name, object value, bool isString)
		{
			parameters[name] = ToLiteral(value, isString);
		}

		/// <summary>
		/// Returns the SQL with every filled placeholder replaced by its literal. Placeholders not
		/// filled stay as they are.
		/// </summary>
		/// <returns>the SQL text</returns>
		public string BuildSql()
		{
			return Regex.Replace(sql, @"@\w+", delegate(Match m)
			{
				string literal = (string)parameters[m.Value];
				return literal != null ? literal : m.Value;
			});
		}

		private static string ToLiteral(object value, bool isString)
		{
			if (value == null || value is DBNull)
			{
				return "NULL";
			}
			if (!isString && IsNumber(value))
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			string text = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
			return "'" + StringFunction.StringEncode(text) + "'";
		}

		private static bool IsNumber(object value)
		{
			return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is float || value is double || value is decimal;
		}
	}
}
