/*
 * Turns a delimited string into name/value pairs. The text is cut into entries by Sep1, and each
 * entry into a name and a value by Sep2, with each pair added to a NameValueCollection.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class CollectString : IDataCollect
	{
		private string sep1;
		private string sep2;
		private string dataString;
		private string keyString;

		public CollectString(string sep1, string sep2, string dataString, string keyString)
		{
			Sep1 = sep1;
			Sep2 = sep2;
			DataString = dataString;
			KeyString = keyString;
		}

		public CollectString(string sep1, string sep2, string dataString) : this(sep1, sep2, dataString, null)
		{
		}

		public string Sep1
		{
			get
			{
				return sep1;
			}
			set
			{
				sep1 = value;
			}
		}

		public string Sep2
		{
			get
			{
				return sep2;
			}
			set
			{
				sep2 = value;
			}
		}

		public string DataString
		{
			get
			{
				return dataString;
			}
			set
			{
				dataString = value;
			}
		}

		public string KeyString
		{
			set
			{
				keyString = value;
			}
			get
			{
				return keyString;
			}
		}

		/// <returns>发布的数据表</returns>
		public NameValueCollection Collect()
		{
			string[] fValue, bValue;
			NameValueCollection param = new NameValueCollection();
			// When KeyString is set it is parsed in place of DataString, which is then ignored.
			if ( keyString != null )
			{
				fValue = StringFunction.Split(keyString, sep1);
			}
			else
			{
				fValue = StringFunction.Split(dataString, sep1);
			}
			for ( int i = 0; i <= fValue.Length - 1; i++)
			{
				bValue = StringFunction.Split(fValue[i], sep2);
				// Entries with no second part are skipped and parts after the second are dropped.
				// A repeated name adds another value under the same key of the NameValueCollection
				// rather than replacing it.
				if (bValue.Length > 1)
				{
					param.Add(bValue[0], bValue[1].ToString());
				}
			}
			return param;
		}
	}
}
