namespace AspNetPlatform.Function.Text
{
	/// <summary>
	/// Separators of the platform's list strings.
	/// </summary>
	public class Seperator
	{
		/// <summary>
		/// Separates the items of a list, e.g. function IDs and state values.
		/// </summary>
		public const string Seperator1 = "|!";

		/// <summary>
		/// Separates a name from its value inside one item, e.g. "name|=value".
		/// </summary>
		public const string Seperator2 = "|=";
	}
}
