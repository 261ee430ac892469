/*
 * Writes a released value into the HTML text input whose ID equals the release name. The literal
 * "NULL" becomes an empty string, and anything else is decoded.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseHtmlInputText:IControlRelease
	{
		public ControlReleaseHtmlInputText()
		{
		}

		public void SetRelease(string releaseName,string releaseValue,Control control)
		{
			if(((HtmlInputText)control).ID.ToString()==releaseName)
			{
				if(releaseValue=="NULL")
				{
					releaseValue="";
				}
				((HtmlInputText)control).Value=StringFunction.StringDecode(releaseValue);
			}
		}
	}

}
