using System.Configuration;

namespace AspNetPlatform.Function.OptionAccess
{
	/// <summary>
	/// Reads options from the appSettings of the site's configuration file.
	/// </summary>
	public class ConfigAccess : IReadOption
	{
		/// <summary>
		/// Returns the appSettings value of the key, or null when it is not set.
		/// </summary>
		/// <param name="key">appSettings key</param>
		public string Read(string key)
		{
			return ConfigurationManager.AppSettings[key];
		}
	}
}
