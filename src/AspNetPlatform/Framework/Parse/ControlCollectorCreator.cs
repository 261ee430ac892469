/*
 * Picks the collector that reads a control's value by testing the control against a fixed chain of
 * types. It returns a new instance for the first match, or null when none matches. Because the
 * tests run in order, a control that matches more than one type gets the collector of the earlier
 * test.
 */
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 根据控件类型创建控件输入对象的控件输入工厂
	/// </summary>
	public class ControlCollectorCreator
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ControlCollectorCreator()
		{	
		}

		/// <summary>
		/// 创建控件输入对象
		/// </summary>
		/// <param name="control">控件引用</param>
		/// <returns>新创建的控件输入对象</returns>
		public static IControlCollect CreateControlCollector(Control control)
		{
			IControlCollect collector;

			if (control is System.Web.UI.HtmlControls.HtmlInputText)
			{
				collector = new ControlCollectHtmlInputText();
			}
			else if (control is System.Web.UI.HtmlControls.HtmlInputHidden)
			{
				collector = new ControlCollectHtmlInputHidden();
			}
			else if (control is System.Web.UI.WebControls.TextBox)
			{
				collector = new ControlCollectTextBox();
			}
			else if (control is System.Web.UI.HtmlControls.HtmlTextArea)
			{
				collector = new ControlCollectHtmlTextArea();
			}
            else if (control is IDataCollectDefine)
			{
				collector = new ControlCollectTableDetail();
			}
			else if (control is System.Web.UI.HtmlControls.HtmlSelect)
			{
				collector = new ControlCollectHtmlSelect();
			}
			else if (control is System.Web.UI.WebControls.DropDownList)
			{
				collector = new ControlCollectDropDownList();
			}
			else if (control is System.Web.UI.HtmlControls.HtmlInputCheckBox)
			{
				collector = new ControlCollectHtmlCheckBox();
			}
			else if (control is System.Web.UI.HtmlControls.HtmlInputRadioButton)
			{
				collector = new ControlCollectHtmlRadio();
			}
			else
			{
				// Unsupported control types give null rather than an exception.
				collector = null;
			}

			return collector;
		}
	}
}
