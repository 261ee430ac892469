/*
 * Maps a server TextBox to one entry, keyed by its ID, that holds its text. The text is quoted and
 * encoded when the box is marked as string, date or time. A control that is not a TextBox gives an
 * empty collection.
 */
using System.Collections.Specialized;
using System.Web.UI;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// ControlCollectTextBox 控件输入类
	/// </summary>
	public class ControlCollectTextBox : IControlCollect
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ControlCollectTextBox()
		{
		}

		/// <summary>
		/// 用于映射输入类
		/// </summary>
		/// <param name="control">控件引用</param>
		/// <returns></returns>
		public NameValueCollection GetNameValueCollection(Control control)
		{
			NameValueCollection nvc = new NameValueCollection();

			System.Web.UI.WebControls.TextBox txt = control as System.Web.UI.WebControls.TextBox;
			if (txt == null)
			{
				return nvc;
			}

			bool isString = false;
			// Date and time boxes are quoted just like strings, so any one of the three attributes
			// being present is enough.
			if (txt.Attributes[ParseAttributes.IsString] != null 
				|| txt.Attributes[ParseAttributes.IsDate] != null 
				|| txt.Attributes[ParseAttributes.IsTime] != null)
			{
				isString = true;
			}

			string value;
			if (isString)
			{
				value = "'" + StringFunction.StringEncode(txt.Text) + "'";
			}
			else
			{
				value = txt.Text;
			}
			nvc.Add(txt.ID, value);

			return nvc;
		}
	}
}
