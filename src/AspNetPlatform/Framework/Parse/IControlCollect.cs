/*
 * Contract for reading one control's form field values as name-value pairs.
 */
using System.Collections.Specialized; 
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{	
	/// <summary>
	/// 获取控件收集表单字段的方法接口
	/// </summary>
	public interface IControlCollect
	{
		NameValueCollection GetNameValueCollection(Control control);
	}
}
