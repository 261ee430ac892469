using System.Data;
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 数据绑定接口
	/// </summary>
	public interface IDataRelease
	{	
		//发布数据
		void Release(DataTable dataSource);

		//无参数发布
		void Release();
	}
}
