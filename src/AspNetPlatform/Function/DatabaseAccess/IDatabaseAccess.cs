using System.Data;

namespace AspNetPlatform.Function.DatabaseAccess
{
	/// <summary>
	/// Runs SQL text against a database.
	/// </summary>
	public interface IDatabaseAccess
	{
		/// <summary>
		/// Runs the SQL and returns every result set it gives, in order.
		/// </summary>
		/// <param name="sql">SQL text</param>
		DataSet ExecuteDataSet(string sql);

		/// <summary>
		/// Runs the SQL and returns its first result set.
		/// </summary>
		/// <param name="sql">SQL text</param>
		DataTable ExecuteDataTable(string sql);

		/// <summary>
		/// Closes the connection to the database.
		/// </summary>
		void CloseConnection();
	}
}
