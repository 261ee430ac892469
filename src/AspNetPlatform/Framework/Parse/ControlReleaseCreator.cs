/*
 * Picks the object that writes a released value into a given control by testing the control's type
 * in a fixed order. The first match wins, and an unlisted type gets null. The name and value
 * arguments are not used here.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseCreator
	{
		public static IControlRelease CreateControlRelease(string releaseName,string releaseValue,Control control)
		{
			IControlRelease cr=null;

			if(control is HtmlInputText)
			{
				cr = new ControlReleaseHtmlInputText();
			}
			else if(control is TextBox)
			{
				cr=new ControlReleaseTextBox();
			}
			else if(control is HtmlTextArea)
			{
				cr=new ControlReleaseHtmlTextArea();
			}
			else if(control is HtmlSelect)
			{
				cr=new ControlReleaseHtmlSelect();
			}
			else if(control is HtmlInputHidden)
			{
				cr=new ControlReleaseHtmlInputTextHidden();
			}
			else if(control is IDataReleaseDefine)
			{
				// A control implementing IDataReleaseDefine reaches this branch only when it is
				// none of the types tested above.
				cr=new ControlReleaseDefine();
			}
			else if(control is DropDownList)
			{
				cr=new ControlReleaseDropDownList();
			}
			else if(control is HtmlInputCheckBox)
			{
				cr=new ControlReleaseHtmlCheckBox();
			}
			else if(control is HtmlInputRadioButton)
			{
				cr=new ControlReleaseHtmlRadio();
			}
			
			return ( cr );
		}
		
	}

}
