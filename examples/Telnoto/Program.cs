/*
 * Runs the framework's logging and settings once. It logs a login transaction, throws and catches
 * an exception to pass a real one to the error logger, then prints the SystemContext values and
 * the results of two of its methods.
 */
using System;
using Telnoto.iEQM.Framework;

namespace TelnotoExample
{
	/// <summary>
	/// Writes a transaction line and an error to the day's logs, then prints the settings.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			LogManager.TransLoger.LogTrans(ActionType.Login, "example user logged in");
			try
			{
				// Thrown rather than only constructed, so it has a stack trace when logged.
				throw new InvalidOperationException("example failure");
			}
			catch (Exception ex)
			{
				LogManager.ErrorLoger.LogError(ex);
			}
			Console.WriteLine("Log folder: " + SystemContext.strLogPath);
			Console.WriteLine("CurrentVersion: " + SystemContext.CurrentVersion);
			Console.WriteLine("FuncMenuXml: " + SystemContext.FuncMenuXml);
			Console.WriteLine("AllowInputOutputControlForm: " + SystemContext.AllowInputOutputControlForm);
			Console.WriteLine("ConnString: " + SystemContext.ConnString);
			Console.WriteLine("CreateOrgCode_Guid: " + SystemContext.CreateOrgCode_Guid());
			Console.WriteLine("GetBeforeDate: " + SystemContext.GetBeforeDate());
		}
	}
}
