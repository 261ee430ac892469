namespace AspNetPlatform.Function.OptionAccess
{
	/// <summary>
	/// Reads a named option of the site.
	/// </summary>
	public interface IReadOption
	{
		/// <summary>
		/// Returns the value of the option, or null when it is not set.
		/// </summary>
		/// <param name="key">name of the option</param>
		string Read(string key);
	}
}
