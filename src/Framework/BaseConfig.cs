/*
 * Reads application settings from the appSettings section of the configuration file through static
 * properties. Each access fetches the value again, with no caching. String values come back as
 * stored, numeric ones pass through Convert.ToInt32, and the connection string is assembled from
 * four separate keys.
 */
using System;
using System.Configuration;

namespace Framework
{
	public class BaseConfig
	{
		public static string DefaultCulture
		{
			get
			{
				return ConfigurationSettings.AppSettings["cultureName"].ToString();
			}
		}
		public static string ConnectionString
		{
			get
			{
				string dbServer=ConfigurationSettings.AppSettings["dbServer"].ToString();
				string dbUsername=ConfigurationSettings.AppSettings["dbUsername"].ToString();
				string dbPassword=ConfigurationSettings.AppSettings["dbPassword"].ToString();
				string dbName=ConfigurationSettings.AppSettings["dbName"].ToString();
				return string.Format("server={0};uid={1};pwd={2};database={3}",dbServer,dbUsername,dbPassword,dbName);
			}
		}
		public static int PageSize
		{
			get
			{
				// Convert.ToInt32 turns a missing key, which reads as null, into 0 rather than
				// throwing, while text that is not a number throws a FormatException.
				return Convert.ToInt32(ConfigurationSettings.AppSettings["pageSize"]);
			}
		}
		public static string PageTitle
		{
			get
			{
				return ConfigurationSettings.AppSettings["pageTitle"];
			}
		}
		public static int Jbtsh
		{
			get
			{
				return Convert.ToInt32(ConfigurationSettings.AppSettings["para1"]);
			}
		}
		public static int Lttsh
		{
			get
			{
				return Convert.ToInt32(ConfigurationSettings.AppSettings["para2"]);
			}
		}
		public static int DemoPP
		{
			get
			{
				return Convert.ToInt32(ConfigurationSettings.AppSettings["para3"]);
			}
		}
		public static int KcPP
		{
			get
			{
				return Convert.ToInt32(ConfigurationSettings.AppSettings["para4"]);
			}
		}
	}
}
