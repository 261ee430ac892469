/*
 * Checks that Identity and Principal build a user from the platform tables on a database served by
 * SqlServerStub. The fixture loads the schema once and adds one user, ann, in two departments of
 * one filiale, with function IDs 12 and 5. Every test in the class shares that data.
 */
using System;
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
		/// <summary>
		/// A field initializer runs before the constructor body, so the server is listening before
		/// the schema script is sent.
		/// </summary>
		private readonly SqlServerStub server = SqlServerStub.Start(14331, null);

		public DatabaseFixture()
		{
			IDatabaseAccess db = new SqlDatabaseManager();
			// The schema is loaded first, then the inserts. The inserts refer to FilialeID 1,
			// DepID 1 and 2 and UserID 1, so the identity columns of the empty tables must start
			// at 1.
			db.ExecuteDataSet(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AspNetPlatformSchema.sql")));
			db.ExecuteDataSet(@"
INSERT INTO PF_Filiale (FilialeName, FilialeFullPathName) VALUES ('North', 'Head/North');
INSERT INTO PF_Department (DepName, DepFullPathName, FilialeID) VALUES ('Sales', 'Head/North/Sales', 1);
INSERT INTO PF_Department (DepName, DepFullPathName, FilialeID) VALUES ('Stock', 'Head/North/Stock', 1);
INSERT INTO PF_User (UserCode, UserName, Password) VALUES ('ann', 'Ann Lee', 'pw');
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (1, 1);
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (1, 2);
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (1, '12');
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (1, '5');");
			db.CloseConnection();
		}

		public void Dispose()
		{
			server.Dispose();
		}
	}

	public class DatabaseTests : IClassFixture<DatabaseFixture>
	{
		[Fact]
		public void IdentityBuildsFromTheUserRows()
		{
			Identity identity = new Identity("ann", "pw");

			Assert.Equal("1", identity.UserID);
			Assert.Equal("Ann Lee", identity.UserName);
			// Both department rows are returned, and Filiales[0] carries the filiale's full path,
			// Head/North.
			Assert.Equal(2, identity.Departments.Length);
			Assert.Equal("Head/North", identity.Filiales[0].DepFullPathName);
		}

		[Fact]
		public void IdentityRefusesAWrongPassword()
		{
			// The test expects the constructor to throw IndexOutOfRangeException when the password
			// does not match.
			Assert.Throws<IndexOutOfRangeException>(() => new Identity("ann", "wrong"));
		}

		[Fact]
		public void PrincipalHoldsTheUsersFunctionIDs()
		{
			Principal principal = new Principal(new Identity("ann", "pw"));

			// With ann's IDs 12 and 5, the test expects 7|!5 to be authorized and 1 not to be.
			Assert.True(principal.IsAuthorized("7|!5"));
			Assert.False(principal.IsAuthorized("1"));
		}
	}
}
