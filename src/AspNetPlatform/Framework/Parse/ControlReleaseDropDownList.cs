/*
 * Sets a drop-down list's selected value when its ID equals the release name. The literal "NULL"
 * becomes an empty string, and other values are decoded first.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseDropDownList : IControlRelease
	{
		public ControlReleaseDropDownList()
		{
		}

		public void SetRelease(string releaseName,string releaseValue,Control control)
		{
			if(((DropDownList)control).ID.ToString()==releaseName)
			{
				if(releaseValue=="NULL")
				{
					releaseValue="";
				}
				((DropDownList)control).SelectedValue=StringFunction.StringDecode(releaseValue);
			}
		}
	}

}
