/*
 * Contract for binding a data table to a list-style display.
 */
using System.Data;

namespace AspNetPlatform.Framework.Parse
{	
	//对列表模式的显示而做的一个接口
	public interface IReleaseDataSource
	{
		void DataBind(DataTable dataSource);
	}
}
