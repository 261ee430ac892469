/*
 * Contract for handing a data set result to whatever consumes it.
 */
using System.Data;

namespace AspNetPlatform.Framework.Parse
{
	//出口,返回执行的数据
	public interface IExit
	{
		void  Execute(DataSet dataSource);
	}
}
