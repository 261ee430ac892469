/*
 * Reads a DropDownList's selected value into a one-entry collection keyed by the control's ID.
 */
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlCollectDropDownList : IControlCollect
	{
		public ControlCollectDropDownList()
		{
		}

		public NameValueCollection GetNameValueCollection(Control control)
		{
			NameValueCollection nameValue = new NameValueCollection();
			DropDownList ddl = control as DropDownList;
			bool isString= false;
			string SelectedValue;
			// Only the presence of the IsString attribute counts, not its value. When it is
			// present, the value is encoded and wrapped in single quotes; otherwise it is passed
			// on unchanged. The control must be a DropDownList, since the as cast otherwise leaves
			// ddl null.
			if (ddl.Attributes[ParseAttributes.IsString]!= null)
			{
				isString = true;
			}
			if (isString)
			{
				SelectedValue = "'" + StringFunction.StringEncode(ddl.SelectedValue.ToString()) + "'";
			}
			else
			{
				SelectedValue = ddl.SelectedValue.ToString();
			}

			nameValue.Add(ddl.ID, SelectedValue);
			return nameValue;
		}
	}
}
