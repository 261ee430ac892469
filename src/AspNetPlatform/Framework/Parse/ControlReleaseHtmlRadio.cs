/*
 * Checks the radio button whose ID equals the release name and sets its value to the decoded
 * release value. Here the literal "NULL" becomes "1" rather than an empty string.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseHtmlRadio : IControlRelease
	{
		public ControlReleaseHtmlRadio()
		{
		}

		public void SetRelease(string releaseName,string releaseValue,Control control)
		{
			if(((HtmlInputRadioButton)control).ID.ToString()==releaseName)
			{
				if(releaseValue=="NULL")
				{
					releaseValue="1";
				}
				((HtmlInputRadioButton)control).Value=StringFunction.StringDecode(releaseValue);
				((HtmlInputRadioButton)control).Checked=true;
			}
		}
	}

}
