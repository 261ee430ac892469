/*
 * Writes one named value into a TextBox whose ID exactly equals the given name, decoding it with
 * StringFunction.StringDecode.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using AspNetPlatform.Function.Text ;


namespace AspNetPlatform.Framework.Parse
{	
	public class ControlReleaseTextBox:IControlRelease
	{
		public ControlReleaseTextBox()
		{
		
		}

		public void SetRelease(string releaseName,string releaseValue,Control control)
		{
			// The cast demands a TextBox; any other control throws InvalidCastException.
			if(((TextBox)control).ID.ToString()==releaseName)
			{
				// The literal text NULL shows as an empty box.
				if(releaseValue=="NULL")
				{
					releaseValue="";
				}
				((TextBox)control).Text=StringFunction.StringDecode(releaseValue);
			}
		}


	}
}
