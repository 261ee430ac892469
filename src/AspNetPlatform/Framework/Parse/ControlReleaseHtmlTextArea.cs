/*
 * Writes a released value into an HTML text area when the release name matches the control's ID,
 * decoding it with StringDecode.
 */
using System.Web.UI.HtmlControls;
using System.Web.UI;

using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseHtmlTextArea : IControlRelease
	{
		public ControlReleaseHtmlTextArea()
		{
		}

		public void SetRelease(string releaseName, string releaseValue, Control control)
		{
			if ( ((HtmlTextArea)control).ID.ToString() == releaseName )
			{
				// The literal NULL clears the area by becoming an empty string.
				if ( releaseValue == "NULL")
				{
					releaseValue = "";
				}
				((HtmlTextArea)control).Value = StringFunction.StringDecode(releaseValue);
			}
		}
	}
}
