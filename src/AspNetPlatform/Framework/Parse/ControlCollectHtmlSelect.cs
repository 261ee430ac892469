/*
 * Reads an HTML select control's current value into a one-entry collection keyed by the control's
 * ID. The value is quoted and encoded when the IsString attribute is present. Unlike the radio
 * collector, an entry is added on every call, whatever is selected.
 */
using System.Collections.Specialized;
using System.Web.UI;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// ControlCollectHtmlSelect 控件输入类
	/// </summary>
	public class ControlCollectHtmlSelect : IControlCollect
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ControlCollectHtmlSelect()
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

			System.Web.UI.HtmlControls.HtmlSelect ddl = control as System.Web.UI.HtmlControls.HtmlSelect;
			
			bool isString = false;
			if (ddl.Attributes[ParseAttributes.IsString] != null)
			{
				isString = true;
			}

			string value;
			if (isString)
			{
				// For example, with the attribute set, a value abc comes out as 'abc' after
				// encoding.
				value = "'" + StringFunction.StringEncode(ddl.Value) + "'";
			}
			else
			{
				value = ddl.Value;
			}
			nvc.Add(ddl.ID, value);

			return nvc;
		}
	}
}
