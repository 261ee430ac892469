using System;
using System.Data;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 页面重定向类
	/// </summary>
	public class ReleaseRedirect : IDataRelease
	{
		private Page releasePage;
		private string url;
		private IDataSourceAnalyser analyser;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="page">源页</param>
		/// <param name="url">重定向地址</param>
		/// <param name="analyser">数据源分析类</param>
		public ReleaseRedirect(Page page, string url, IDataSourceAnalyser analyser)
		{
			ReleasePage = page;
			Url = url;
			Analyser = analyser;
		}

		/// <summary>
		/// Gets or sets the page to release to
		/// </summary>
		public Page ReleasePage
		{
			set
			{
				releasePage = value;
			}
			get
			{
				return releasePage;
			}
		}	

		/// <summary>
		/// Gets or sets the page to redirect to
		/// </summary>
		public string Url
		{
			set
			{
				url = value;
			}
			get
			{
				return url;
			}
		}

		/// <summary>
		/// Gets or sets the analyser for analysing the releasing data source
		/// </summary>
		public IDataSourceAnalyser Analyser
		{
			set
			{
				analyser = value;
			}
			get
			{
				return analyser;
			}
		}

		/// <summary>
		/// Do release with the given data source
		/// </summary>
		/// <param name="dataSource">Released data source</param>
		public void Release(DataTable dataSource)
		{
			System.Text.StringBuilder url = new System.Text.StringBuilder(Url);

			NameValueCollection nvc = new NameValueCollection();
			// The analyser receives the data source as given, including the null passed by
			// Release().
			nvc = Analyser.Analyse(dataSource);

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if(nvc.Count > 0)
			{
				for(int i = 0 ; i <= nvc.Count - 1 ; i ++)
				{
					// Keys and values are URL-encoded. {id:5, n:"a b"} becomes "&id=5&n=a+b", and
					// the leading "&" is removed below.
					sb.Append("&" + HttpUtility.UrlEncode(nvc.Keys[i]) + "=" + HttpUtility.UrlEncode(nvc[i]));
				}
				sb.Remove(0 , 1);
			}

			// "p.aspx" becomes "p.aspx?id=5". "p.aspx?x=1" becomes "p.aspx?x=1&id=5". With no
			// parameters, "p.aspx" becomes "p.aspx?".
			if(url.ToString().IndexOf("?") == -1)
			{
				url.Append("?");
			}
			else if(sb.Length > 0 && !url.ToString().EndsWith("?"))
			{
				url.Append("&");
			}
			url.Append(sb.ToString());

			string sScript = "<script language='javascript'>document.location.href = '" + url.ToString() + "';</script>";
		
			// The key is fixed, so a page gets one redirect script. The page keeps the first one
			// registered under this key.
			ReleasePage.RegisterStartupScript("RedirectScript", sScript);
		}

		/// <summary>
		/// Release with no data source
		/// </summary>
		public void Release()
		{
			Release(null);
		}
	}
}
