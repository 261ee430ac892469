/*
 * Turns a single-row table into column-name/value pairs. Each value is formatted by a ColumnFormat
 * chosen from the value's runtime type name.
 */
using System.Data; 
using System.Collections.Specialized;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{	
	public class DataSourceAnalyserRow:IDataSourceAnalyser
	{
		//在行是执行分析数据源
		public	NameValueCollection  Analyse(DataTable dataSource)
		{
			//包含需要绑定的名称-值对
			NameValueCollection nameValueCollection=new NameValueCollection();
			// Zero rows or more than one row both produce an empty collection.
			if(dataSource.Rows.Count==1)
			{
				DataRow dataRow=dataSource.Rows[0];
				// Null cells become empty strings. A ColumnFormat is still built for them, from
				// the type name System.DBNull.
				foreach(DataColumn dataColumn in dataSource.Columns)
				{
					//列名
					string columnName=dataColumn.ColumnName;
					//格式化字符
					ColumnFormat  columnFormat=new ColumnFormat(dataRow[columnName].GetType().ToString());
					//取空域将值的显示为空
					nameValueCollection.Add(columnName,dataRow.IsNull(columnName)?"":columnFormat.ToFormatValue(dataRow[columnName].ToString()));
				}
			}
			return nameValueCollection;
		}
	}
}
