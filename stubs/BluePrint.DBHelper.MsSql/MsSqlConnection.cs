// Stands in for the BluePrint.DBHelper.MsSql library: the SQL Server connection helper the client's
// ManageID and PSILogic use, handing on to System.Data.SqlClient.
using System.Data.SqlClient;

namespace BluePrint.DBHelper.MsSql
{
	public class MsSqlConnection
	{
		// Returns an open connection for the connection string.
		public static SqlConnection GetConn(string connectionString)
		{
			SqlConnection conn = new SqlConnection(connectionString);
			conn.Open();
			return conn;
		}
	}
}
