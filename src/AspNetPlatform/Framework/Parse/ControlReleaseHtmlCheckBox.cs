/*
 * Sets an HTML checkbox's checked state from a released value, but only when the control's ID
 * equals the release name. Only the exact strings "1" and "True" check it; any other value,
 * including "true", "0" or null, unchecks it.
 */
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 用于发布checkbox状态的类
	/// </summary>
	public class ControlReleaseHtmlCheckBox:IControlRelease
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public ControlReleaseHtmlCheckBox()
		{
			
		}
		
		/// <summary>
		/// 发布值到指定checkbox
		/// </summary>
		/// <param name="releaseName">目标checkbox名称</param>
		/// <param name="releaseValue">目标checkbox值</param>
		/// <param name="control">checkbox控件的引用</param>
		public void SetRelease(string releaseName, string releaseValue, Control control)
		{
			if (((System.Web.UI.HtmlControls.HtmlInputCheckBox)control).ID.ToString() == releaseName)
			{
				if((releaseValue =="1") || (releaseValue =="True"))
					((System.Web.UI.HtmlControls.HtmlInputCheckBox)control).Checked=true;
				else
					((System.Web.UI.HtmlControls.HtmlInputCheckBox)control).Checked=false;
			}
		}
	}
}
