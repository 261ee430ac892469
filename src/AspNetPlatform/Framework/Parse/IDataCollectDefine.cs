/*
 * Contract for a custom collection routine returning name-value pairs.
 */
using System.Collections.Specialized; 

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 自定义收集方式接口
	/// </summary>
	public interface IDataCollectDefine
	{	
		NameValueCollection GetCollect();  
	}
}
