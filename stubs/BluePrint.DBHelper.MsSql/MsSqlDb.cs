// Stands in for the BluePrint.DBHelper.MsSql library: runs SQL text on an open SqlConnection.
using System.Data.SqlClient;

namespace BluePrint.DBHelper.MsSql
{
	public class MsSqlDb
	{
		private SqlConnection conn;

		public MsSqlDb(SqlConnection conn)
		{
			this.conn = conn;
		}

		public SqlDataReader ExecuteDataReader(string sql)
		{
			return new SqlCommand(sql, conn).ExecuteReader();
		}

		// Returns the number of rows affected.
		public int Execute(string sql)
		{
			return new SqlCommand(sql, conn).ExecuteNonQuery();
		}

		public void Close()
		{
			conn.Close();
		}
	}
}
