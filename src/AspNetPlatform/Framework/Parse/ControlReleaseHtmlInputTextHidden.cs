/*
 * Writes a released value into a hidden input, only when the release name equals the control's ID,
 * passing the value through StringDecode.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseHtmlInputTextHidden : IControlRelease
	{
		public ControlReleaseHtmlInputTextHidden()
		{
		}

		public void SetRelease(string releaseName, string releaseValue, Control control)
		{
			if ( ((HtmlInputHidden)control).ID.ToString() == releaseName )
			{
				// The literal text NULL is treated as no value and becomes an empty string before
				// decoding.
				if ( releaseValue == "NULL")
				{
					releaseValue = "";
				}
				((HtmlInputHidden)control).Value = StringFunction.StringDecode(releaseValue);
			}
		}
	}
}
