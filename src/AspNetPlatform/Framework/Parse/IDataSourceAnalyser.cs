/*
 * Contract for turning a data table into name-value pairs for display.
 */
using System.Data;
using System.Collections.Specialized;

namespace AspNetPlatform.Framework.Parse
{	
	//对数据源进行分析，以使数据源发布出任意的显示格式
	public interface IDataSourceAnalyser
	{
		NameValueCollection  Analyse(DataTable dataSource);
	}
}
