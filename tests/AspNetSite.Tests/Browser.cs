using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace AspNetSite.Tests
{
	// A browser's part in the tests: keeps the site's cookies, follows redirects, posts forms back.
	public class Browser
	{
		public readonly CookieContainer Cookies = new CookieContainer();
		private readonly string baseUrl;

		public Browser(string baseUrl)
		{
			this.baseUrl = baseUrl;
		}

		public string Get(string path)
		{
			return Send(path, null);
		}

		// Opens the page, then posts its form back with the hidden state fields and the given
		// name=value fields (a button's name=value among them).
		public string Post(string path, params string[] fields)
		{
			string page = Get(path);
			StringBuilder form = new StringBuilder();
			foreach (Match m in Regex.Matches(page, "name=\"(__\\w+)\" id=\"__\\w+\" value=\"([^\"]*)\""))
			{
				form.Append(m.Groups[1].Value + "=" + WebUtility.UrlEncode(m.Groups[2].Value) + "&");
			}
			foreach (string field in fields)
			{
				int eq = field.IndexOf('=');
				form.Append(field.Substring(0, eq) + "=" + WebUtility.UrlEncode(field.Substring(eq + 1)) + "&");
			}
			return Send(path, form.ToString());
		}

		private string Send(string path, string form)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseUrl + path);
			request.CookieContainer = Cookies;
			if (form != null)
			{
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				byte[] body = Encoding.UTF8.GetBytes(form);
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(body, 0, body.Length);
				}
			}
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
