/*
 * Starts a database server with SqlServerStub on a free loopback port, runs the platform schema
 * and the example's two scripts on it, then copies the example site to a temporary folder, points
 * its Web.config at that port and runs the site's host under mono on a second free port. The
 * constructor blocks until the host prints its first line, so BaseUrl can be used as soon as
 * construction ends. Dispose works in reverse order: it kills the host, stops the database and
 * deletes the copied folder.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SqlServer;

namespace AspNetSite.Tests
{
	// Starts the SQL Server stand-in with the platform's schema and the example's tables and data, and
	// the example site's host on a copy of the site whose Web.config names the stand-in's port.
	public class SiteFixture : IDisposable
	{
		public readonly string BaseUrl;
		private readonly SqlServerStub database;
		private readonly Process host;
		private readonly string siteDir;

		public SiteFixture()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs parent folders from the test output folder until it reaches the one holding
			// examples/AspNetSite/Web.config.
			while (!File.Exists(Path.Combine(root, "examples", "AspNetSite", "Web.config")))
			{
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			string example = Path.Combine(root, "examples", "AspNetSite");

			int dbPort = FreePort();
			database = SqlServerStub.Start(dbPort, null);
			string connectionString = "Server=127.0.0.1," + dbPort + ";Database=AspNetSite;User ID=sa;Password=example";
			using (SqlConnection connection = new SqlConnection(connectionString))
			{
				connection.Open();
				// The order matters: the platform schema runs first, then the example's tables,
				// then its data. Each script is sent as a single command.
				foreach (string script in new[] { Path.Combine(root, "src", "AspNetPlatform", "Database", "Schema.sql"), Path.Combine(example, "Example.sql"), Path.Combine(example, "ExampleData.sql") })
				{
					new SqlCommand(File.ReadAllText(script), connection).ExecuteNonQuery();
				}
			}

			int webPort = FreePort();
			siteDir = Path.Combine(Path.GetTempPath(), "AspNetSite" + webPort);
			Copy(example, siteDir, "bin", "Scripts", "Styles");
			File.WriteAllText(Path.Combine(siteDir, "Web.config"), File.ReadAllText(Path.Combine(example, "Web.config")).Replace("127.0.0.1,14330", "127.0.0.1," + dbPort));
			host = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(siteDir, "bin", "AspNetSiteHost.exe") + "\" " + webPort) { UseShellExecute = false, RedirectStandardOutput = true });
			host.StandardOutput.ReadLine(); // "Serving ..." once it listens
			BaseUrl = "http://127.0.0.1:" + webPort + "/";
		}

		public void Dispose()
		{
			host.Kill();
			host.WaitForExit();
			database.Dispose();
			Directory.Delete(siteDir, true);
		}

		private static int FreePort()
		{
			// Port 0 lets the system pick a free loopback port. The listener is stopped at once so
			// the number can be handed to the database or the host.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Copies the top-level files of from, and recurses only into the named subfolders. The
		/// nested calls pass no dirs, so inside bin, Scripts and Styles only files are copied, not
		/// deeper folders.
		/// </summary>
		private static void Copy(string from, string to, params string[] dirs)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string dir in dirs)
			{
				Copy(Path.Combine(from, dir), Path.Combine(to, dir));
			}
		}
	}
}
