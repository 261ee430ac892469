/*
 * Reads an HTML checkbox into a one-entry collection keyed by its ID, with the value 1 when
 * checked and 0 otherwise.
 */
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlCollectHtmlCheckBox : IControlCollect
	{
		public ControlCollectHtmlCheckBox()
		{
		}

		public NameValueCollection GetNameValueCollection(Control control)
		{
			NameValueCollection nameValue = new NameValueCollection();
			// Any control other than an HtmlInputCheckBox leaves cb null, and the Checked read
			// then throws.
			HtmlInputCheckBox cb = control as HtmlInputCheckBox;
			string checkString;
			if (cb.Checked)
			{
				checkString = "1";
			}
			else
			{
				checkString = "0";
			}
			nameValue.Add(cb.ID, checkString);
			return nameValue;
		}
	}
}
