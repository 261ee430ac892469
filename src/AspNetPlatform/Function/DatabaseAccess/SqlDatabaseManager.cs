using System.Data;
using System.Data.SqlClient;

using AspNetPlatform.Function.OptionAccess;

namespace AspNetPlatform.Function.DatabaseAccess
{
	/// <summary>
	/// Runs SQL text on SQL Server. The connection string is the appSettings value "ConnectionString".
	/// </summary>
	public class SqlDatabaseManager : IDatabaseAccess
	{
		private SqlConnection connection;

		/// <summary>
		/// Constructor; the connection opens when a query runs.
		/// </summary>
		public SqlDatabaseManager()
		{
			IReadOption option = new ConfigAccess();
			connection = new SqlConnection(option.Read("ConnectionString"));
		}

		/// <summary>
		/// Runs the SQL and returns every result set it gives, in order.
		/// </summary>
		/// <param name="sql">SQL text</param>
		public DataSet ExecuteDataSet(string sql)
		{
			DataSet dataSet = new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sql, connection);
			adapter.Fill(dataSet);
			return dataSet;
		}

		/// <summary>
		/// Runs the SQL and returns its first result set.
		/// </summary>
		/// <param name="sql">SQL text</param>
		public DataTable ExecuteDataTable(string sql)
		{
			return ExecuteDataSet(sql).Tables[0];
		}

		/// <summary>
		/// Closes the connection to the database.
		/// </summary>
		public void CloseConnection()
		{
			connection.Close();
		}
	}
}
