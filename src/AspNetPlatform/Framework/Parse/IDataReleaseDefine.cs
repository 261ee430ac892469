using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 自定义发布接口
	/// </summary>
	public interface IDataReleaseDefine
	{	
		//对控件进行数据绑定
		void SetValue(string releaseName,string releaseValue,Control control);
	}
}
