using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using AspNetPlatform.Framework.Security;
using AspNetPlatform.Function.DatabaseAccess;
using SqlServer;
using Xunit;

namespace SqlServer.Tests
{
	// Starts the SQL Server stand-in on the port of App.config's ConnectionString and loads the
	// platform's schema and a user with two departments of one filiale and two function IDs.
	public class DatabaseFixture : IDisposable
	{
		private readonly SqlServerStub server = SqlServerStub.Start(14331, null);

		public DatabaseFixture()
		{
			IDatabaseAccess db = new SqlDatabaseManager();
			db.ExecuteDataSet(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AspNetPlatformSchema.sql")));
			db.ExecuteDataSet(@"
INSERT INTO PF_Filiale (FilialeName, FilialeFullPathName) VALUES ('North', 'Head/North');
INSERT INTO PF_Department (DepName, DepFullPathName, FilialeID) VALUES ('Sales', 'Head/North/Sales', 1);
INSERT INTO PF_Department (DepName, DepFullPathName, FilialeID) VALUES ('Stock', 'Head/North/Stock', 1);
INSERT INTO PF_User (UserCode, UserName, Password) VALUES ('ann', 'Ann Lee', 'pw');
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (1, 1);
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (1, 2);
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (1, '12');
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (1, '5');
CREATE TABLE Sample (ID int, Price decimal(18,2), Rate float, Name nvarchar(20), Made datetime, Active bit, Note nvarchar(20));
INSERT INTO Sample VALUES (7, 12.5, 0.25, N'Box', '2024-01-05 10:30:00', 1, NULL);");
			db.CloseConnection();
		}

		public void Dispose()
		{
			server.Dispose();
		}
	}

	public class DatabaseTests : IClassFixture<DatabaseFixture>
	{
		private static DataSet Run(string sql)
		{
			IDatabaseAccess db = new SqlDatabaseManager();
			try
			{
				return db.ExecuteDataSet(sql);
			}
			finally
			{
				db.CloseConnection();
			}
		}

		[Fact]
		public void ExecByPositionReturnsEachResultSetOfTheProcedure()
		{
			DataSet ds = Run("EXEC PF_spGetUserInfo 'ann', 'pw'");

			Assert.Equal(3, ds.Tables.Count);
			Assert.Equal("Ann Lee", ds.Tables[0].Rows[0]["UserName"]);
			Assert.Equal(new[] { "Sales", "Stock" }, new[] { ds.Tables[1].Rows[0]["DepName"], ds.Tables[1].Rows[1]["DepName"] });
			Assert.Equal("North", ds.Tables[2].Rows[0]["FilialeName"]);
		}

		[Fact]
		public void ExecByNameBindsEachValueToItsParameter()
		{
			DataSet ds = Run("EXEC PF_spGetUserInfo @Password = 'pw', @UserCode = 'ann'");

			Assert.Equal(1, ds.Tables[0].Rows[0]["UserID"]);
		}

		[Fact]
		public void FailingStatementRaisesSqlException()
		{
			SqlException e = Assert.Throws<SqlException>(() => Run("EXEC PF_spMissing 1"));

			Assert.Equal(2812, e.Number);
		}

		[Fact]
		public void ColumnsComeBackWithTheirSqlServerTypes()
		{
			DataTable table = Run("SELECT * FROM Sample").Tables[0];

			DataRow row = table.Rows[0];
			Assert.Equal(7, row["ID"]);
			Assert.Equal(12.5m, row["Price"]);
			Assert.Equal(0.25, row["Rate"]);
			Assert.Equal("Box", row["Name"]);
			Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), row["Made"]);
			Assert.Equal(true, row["Active"]);
			Assert.Equal(DBNull.Value, row["Note"]);
		}

		[Fact]
		public void IdentityBuildsFromTheUserRows()
		{
			Identity identity = new Identity("ann", "pw");

			Assert.Equal("1", identity.UserID);
			Assert.Equal("Ann Lee", identity.UserName);
			Assert.Equal(2, identity.Departments.Length);
			Assert.Equal("Head/North", identity.Filiales[0].DepFullPathName);
		}

		[Fact]
		public void IdentityRefusesAWrongPassword()
		{
			Assert.Throws<IndexOutOfRangeException>(() => new Identity("ann", "wrong"));
		}

		[Fact]
		public void PrincipalHoldsTheUsersFunctionIDs()
		{
			Principal principal = new Principal(new Identity("ann", "pw"));

			Assert.True(principal.IsAuthorized("7|!5"));
			Assert.False(principal.IsAuthorized("1"));
		}
	}
}
