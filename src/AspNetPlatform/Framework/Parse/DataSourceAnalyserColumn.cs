using System;
using System.Data;
using System.Collections.Specialized;
using AspNetPlatform.Function.Exception;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// data source analyser
	/// </summary>
	public class DataSourceAnalyserColumn : IDataSourceAnalyser
	{
		/// <summary>
		/// These column names are used by the parameterless constructor.
		/// </summary>
		private const string COLUMN_KEY = "Key";
		private const string COLUMN_VALUE = "Value";
		
		private string keyColumnName;
		private string valueColumnName;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="keyColName">Column name of the key</param>
		/// <param name="valueColName">Column name of the value</param>
		public DataSourceAnalyserColumn(string keyColName, string valueColName)
		{
			KeyColumnName = keyColName;
			ValueColumnName = valueColName;
		}

		/// <summary>
		/// Default Constructor:
		/// </summary>
		public DataSourceAnalyserColumn():this(COLUMN_KEY, COLUMN_VALUE)
		{
		}       
		
		/// <summary>
		/// Gets or sets the column name of the key
		/// </summary>
		public string KeyColumnName
		{
			set
			{
				keyColumnName = value;
			}
			get
			{
				return keyColumnName;
			}
		}

		/// <summary>
		/// Gets or sets the column name of the value
		/// </summary>
		public string ValueColumnName
		{
			set
			{
				valueColumnName = value;
			}
			get
			{
				return valueColumnName;
			}
		}

		/// <summary>
		/// Analyse the given data source
		/// </summary>
		/// <param name="dataSource">the data source to be analysed</param>
		/// <returns>A NameValueCollection of the analysed result</returns>
		public NameValueCollection Analyse(DataTable dataSource)
		{
			NameValueCollection nvc = new NameValueCollection();

			// Both columns must exist, or this throws before any row is read.
			if (!(dataSource.Columns.Contains(KeyColumnName) && dataSource.Columns.Contains(ValueColumnName)))
			{
				throw new ExceptionWriteLog(DateTime.Now, "AspNetPlatform.Framework.Parse.DataSourceAnalyserColumn", "Analyse()", "数据源表不包含指明的键、值列！", "数据源不符合要求！");
			}

			foreach (DataRow dr in dataSource.Rows)
			{
				// A null key throws and discards the rows collected so far.
				if (dr.IsNull(KeyColumnName))
				{
					throw new ExceptionWriteLog(DateTime.Now, "AspNetPlatform.Framework.Parse.DataSourceAnalyserColumn", "Analyse()", "键列不能为空！", "数据源不符合要求！");
				}
				// The format is chosen from the runtime type of the value cell.
				ColumnFormat f = new ColumnFormat(dr[ValueColumnName].GetType().ToString());
				// Add keeps repeated keys. Reading such a key joins its values with commas: key
				// "a" with values 1 and 2 reads as "1,2". A null value is stored as null.
				nvc.Add(dr[KeyColumnName].ToString(), dr.IsNull(ValueColumnName) ? null : f.ToFormatValue(dr[ValueColumnName].ToString()));
			}
			
			return nvc;
		}
	}
}
