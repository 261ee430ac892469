/*
 * Turns an HTML radio button into one name/value pair keyed by its ID, but only when the button is
 * checked; an unchecked button gives an empty collection. With the IsString attribute present, the
 * value is encoded by StringFunction.StringEncode and wrapped in single quotes; otherwise it is
 * passed through as is.
 */
using System.Collections.Specialized;
using System.Web.UI;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// ControlCollectHtmlRadio 控件输入类
	/// </summary>
	public class ControlCollectHtmlRadio:IControlCollect
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ControlCollectHtmlRadio()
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

			System.Web.UI.HtmlControls.HtmlInputRadioButton radioButton = control as System.Web.UI.HtmlControls.HtmlInputRadioButton;
			bool isString = false;
			// Only whether the attribute exists counts; its value is never read, so an empty
			// attribute still marks the value as a string.
			if (radioButton.Attributes[ParseAttributes.IsString] != null)
			{
				isString = true;
			}

			// 选中时取单选按钮的值
			if(radioButton.Checked==true)
			{
				string optionValue;
				if (isString)
				{
					optionValue = "'" +  StringFunction.StringEncode(radioButton.Value.ToString()) + "'";
				}
				else
				{
					optionValue = radioButton.Value.ToString();
				}
			
				nvc.Add(radioButton.ID,optionValue);
			}
			
			return nvc;
		}
	}
}
