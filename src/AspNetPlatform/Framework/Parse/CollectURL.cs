/*
 * Reads query-string values from the page's request. With ParamString set, only the names listed
 * in it, split on Seperator1, are read, in that order. Otherwise every query-string pair is copied
 * as it appears.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class CollectURL : IDataCollect
	{
		private Page collectPage;
		private string paramString;

		public CollectURL(Page page,string paramsString)
		{
			this.CollectPage=page;
			this.ParamString=paramsString;
		}
		public CollectURL(Page page): this(page,null){}

		public Page CollectPage
		{
			get
			{
				return collectPage;
			}
			set
			{
				collectPage=value;
			}
		}
		public string ParamString
		{
			get
			{
				return paramString;
			}
			set
			{
				paramString=value;
			}
		}

		#region IDataCollect 成员

		public NameValueCollection Collect()
		{
			NameValueCollection collection = new NameValueCollection();

			// An empty ParamString still takes this branch, not the copy-all branch.
			if(ParamString!=null)
			{
				string[] tempStr=StringFunction.Split(ParamString,Seperator.Seperator1);
				for(int i=0;i<tempStr.Length;i++)
				{
					// A listed name that is missing from the URL is still added, with a null
					// value.
					collection.Add(tempStr[i],this.CollectPage.Request.QueryString[tempStr[i]]);
				}
			}
			else
			{
				for(int i=0;i<this.CollectPage.Request.QueryString.Count;i++)
				{
					collection.Add(this.CollectPage.Request.QueryString.GetKey(i),this.CollectPage.Request.QueryString[i]);
				}
			}
			return collection;
		}

		#endregion
	}

}
