using System;

namespace AspNetPlatform.Function.Text
{
	/// <summary>
	/// Formats the text of a data column's value for display, by the column's .NET type.
	/// </summary>
	public class ColumnFormat
	{
		private string typeName;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="typeName">full name of the value's .NET type, e.g. "System.DateTime"</param>
		public ColumnFormat(string typeName)
		{
			this.typeName = typeName;
		}

		/// <summary>
		/// Returns the text to show for the value. A date shows as "yyyy-MM-dd", or as
		/// "yyyy-MM-dd HH:mm:ss" when it has a time of day; other values show as they are.
		/// </summary>
		/// <param name="text">the value as DataRow's ToString() gives it</param>
		/// <returns>the text to show</returns>
		public string ToFormatValue(string text)
		{
			if (typeName == typeof(DateTime).FullName)
			{
				DateTime date = DateTime.Parse(text);
				return date.TimeOfDay == TimeSpan.Zero ? date.ToString("yyyy-MM-dd") : date.ToString("yyyy-MM-dd HH:mm:ss");
			}
			return text;
		}
	}
}
