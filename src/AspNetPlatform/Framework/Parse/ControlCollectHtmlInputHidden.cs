/*
 * Turns a hidden input into one pair keyed by its ID. Values of inputs marked IsString, IsDate or
 * IsTime are encoded and wrapped in single quotes, so they stand as quoted literals in the EXEC
 * text. All other values pass through unchanged.
 */
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlCollectHtmlInputHidden : IControlCollect
	{
		public ControlCollectHtmlInputHidden()
		{
		}

		#region IControlCollect 成员

		public NameValueCollection GetNameValueCollection(Control control)
		{
			NameValueCollection collection = new NameValueCollection();

			HtmlInputHidden controlDetail = control as HtmlInputHidden;
			if(controlDetail==null)
			{
				// Any other control type yields an empty collection instead of an error.
				return collection;
			}

			bool isNeedString=false;

			if(controlDetail.Attributes[ParseAttributes.IsString]!=null
				||controlDetail.Attributes[ParseAttributes.IsDate]!=null
				||controlDetail.Attributes[ParseAttributes.IsTime]!=null)
			{
				isNeedString=true;
			}

			string stringValue;

			if(isNeedString)
			{
				stringValue="\'"+StringFunction.StringEncode(controlDetail.Value)+"\'";
			}
			else
			{
				stringValue=controlDetail.Value;
			}
			collection.Add(controlDetail.ID,stringValue);
			return collection;
		}

		#endregion
	}
}
