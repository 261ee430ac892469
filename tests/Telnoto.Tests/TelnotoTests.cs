/*
 * Checks the Telnoto day log files and the SystemContext helpers. LogTests writes through
 * LogManager's loggers and reads back today's file, named by prefix, yyyy-MM-dd and Loger.LOGEXT,
 * as UTF-16 text split on Environment.NewLine. SystemContextTests checks the rewritten connection
 * string, the saving of CurrentVersion to the program's configuration, and the org code and date
 * helpers.
 */
using System;
using System.IO;
using System.Text;
using Telnoto.iEQM.Framework;
using Xunit;

namespace Telnoto.Tests
{
	public class LogTests
	{
		static LogTests()
		{
			// The test host's application base has no trailing separator, unlike a program's.
			SystemContext.strLogPath = Path.Combine(SystemContext.strAppPath, "Log");
		}

		static string[] ReadDayFile(string prefix)
		{
			string file = Path.Combine(SystemContext.strLogPath, prefix + DateTime.Now.ToString("yyyy-MM-dd") + Loger.LOGEXT);
			// FileShare.ReadWrite lets the file be read while the logger may still hold it open
			// for writing.
			using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (var reader = new StreamReader(stream, Encoding.Unicode))
				return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
		}

		[Fact]
		public void TransLogerWritesTimestampActionAndContentToTheDaysFile()
		{
			string content = "trans " + Guid.NewGuid();
			LogManager.TransLoger.LogTrans(ActionType.MODIFY, content);

			// The GUID makes the content unique, so the line found is this test's own even when
			// the file holds older entries.
			string line = Array.Find(ReadDayFile("Trans"), l => l.EndsWith(content));
			string[] parts = line.Split('\t');
			Assert.Equal(3, parts.Length);
			DateTime.ParseExact(parts[0], "yyyy-MM-dd HH:mm:ss", null);
			Assert.Equal("MODIFY", parts[1]);
			// GetLoger with the same prefix-and-date name returns the very TransLoger object.
			Assert.Same(LogManager.TransLoger, LogManager.GetLoger("Trans" + DateTime.Now.ToString("yyyy-MM-dd")));
		}

		[Fact]
		public void ErrorLogerWritesTimestampThenSourceAndMessageThenStack()
		{
			string message = "error " + Guid.NewGuid();
			try { throw new InvalidOperationException(message); }
			catch (Exception ex) { LogManager.ErrorLoger.LogError(ex); }

			string[] lines = ReadDayFile("Error");
			// An error entry spans lines: the timestamp line comes just before the
			// source-and-message line, and the stack trace just after it.
			int i = Array.FindIndex(lines, l => l.EndsWith("\t" + message));
			DateTime.ParseExact(lines[i - 1], "yyyy-MM-dd HH:mm:ss", null);
			// The source is the throwing assembly's name, Telnoto.Tests, separated from the
			// message by a tab.
			Assert.Equal("Telnoto.Tests\t" + message, lines[i]);
			Assert.Contains("ErrorLogerWritesTimestampThenSourceAndMessageThenStack", lines[i + 1]);
		}
	}

	public class SystemContextTests
	{
		[Fact]
		public void ConnStringDropsTheProviderAndLowersOnlyTheKeys()
		{
			// Sorting makes the check independent of pair order. The expected keys are lowercase,
			// while values such as EQM and Pass keep their case.
			string[] pairs = SystemContext.ConnString.TrimEnd(';').Split(';');
			Array.Sort(pairs, StringComparer.Ordinal);
			Assert.Equal(new[] { "database=EQM", "password=Pass", "server=127.0.0.1", "user id=sa" }, pairs);
		}

		[Fact]
		public void CurrentVersionIsSavedToTheConfigurationFile()
		{
			SystemContext.CurrentVersion = "2.1";
			var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
			Assert.Equal("2.1", config.AppSettings.Settings["CurrentVersion"].Value);
		}

		[Fact]
		public void HelpersGiveOrgCodeGuidAndTheDateAWeekBefore()
		{
			string code = SystemContext.CreateOrgCode_Guid();
			// The code is 29 characters: the fixed prefix 999999000 and 20 lowercase hex digits.
			Assert.Matches("^999999000[0-9a-f]{20}$", code);
			Assert.NotEqual(code, SystemContext.CreateOrgCode_Guid());
			// The range of 6.99 to 7.01 days allows 0.01 day, about 14 minutes, of slack either
			// way.
			Assert.InRange((DateTime.Now - SystemContext.GetBeforeDate()).TotalDays, 6.99, 7.01);
		}
	}
}
