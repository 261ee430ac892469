/*
 * Sets an HTML select's value when its ID equals the release name. The literal "NULL" becomes an
 * empty string, and other values are decoded first.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseHtmlSelect : IControlRelease
	{
		public ControlReleaseHtmlSelect()
		{
		}

		public void SetRelease(string releaseName,string releaseValue,Control control)
		{
			if(((HtmlSelect)control).ID.ToString()==releaseName)
			{
				if(releaseValue=="NULL")
				{
					releaseValue="";
				}
				((HtmlSelect)control).Value=StringFunction.StringDecode(releaseValue);
			}
		}
	}

}
