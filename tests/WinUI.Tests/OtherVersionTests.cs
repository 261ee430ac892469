/*
 * Tests three helpers: serial-number checks and file reading, Monday-to-Sunday week arithmetic,
 * and database-backed ID generation and weekly entry lookup. The database test first loads a
 * schema into a local SQL Server stub, then seeds one row each for the ID counter and the weekly
 * lookup.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Framework;
using Xunit;

namespace WinUI.Tests
{
    public class OtherVersionTests
    {
        [Fact]
        public void SerialNumbersAreCheckedAndReadOnce()
        {
            // Only the last digit differs between the passing and failing 16-digit strings, so the
            // check depends on it; wrong length, a trailing letter and an empty string all fail.
            Assert.True(PPLogic.ValidateSN("1234567890123191"));
            Assert.True(PPLogic.ValidateSN("1234567890123000"));
            Assert.False(PPLogic.ValidateSN("1234567890123192"));
            Assert.False(PPLogic.ValidateSN("12345"));
            Assert.False(PPLogic.ValidateSN("1234567890123191x"));
            Assert.False(PPLogic.ValidateSN(""));

            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "1234567890123191", "1234567890123191", "bad" });
            HybridDictionary bad = new HybridDictionary();
            // Valid lines go into the returned set, each only once; a repeated line and an invalid
            // line are recorded in bad, each keyed by its text with a different message.
            HybridDictionary good = PPLogic.ReadSNfromFile(file, ref bad);
            File.Delete(file);
            Assert.Equal(1, good.Count);
            Assert.Equal("重复", bad["1234567890123191"]);
            Assert.Equal("条形码验证失败", bad["bad"]);
            // The file was deleted above, so this read fails and throws a plain Exception.
            Exception missing = Assert.Throws<Exception>(() => PPLogic.ReadSNfromFile(file, ref bad));
            Assert.Equal("格式非法", missing.Message);
        }

        [Fact]
        public void WeeksRunMondayToSunday()
        {
            DateTime wednesday = new DateTime(2024, 1, 3);
            // January 7, 2024 is a Sunday, so Sunday is day 7 and Monday is day 1.
            Assert.Equal(7, PSILogic.MyDayOfWeek(new DateTime(2024, 1, 7)));
            // January 9 falls in the week after January 3's week, giving 2 weeks; a date before
            // the start gives 0.
            Assert.Equal(2, PSILogic.GetWeekNum(wednesday, new DateTime(2024, 1, 9)));
            Assert.Equal(0, PSILogic.GetWeekNum(wednesday, new DateTime(2024, 1, 2)));
            // January 29 is the Monday of the fifth week from January 1; February 5 begins the
            // sixth.
            Assert.True(PSILogic.In4_5weeks(wednesday, new DateTime(2024, 1, 29)));
            Assert.False(PSILogic.In4_5weeks(wednesday, new DateTime(2024, 2, 5)));
            // Index 0 is the Monday of the start week, index 3 is the Sunday ending the second
            // week, and index 4 stays null because only two weeks are covered.
            string[] weeks = PSILogic.GetWeekParameter(wednesday, new DateTime(2024, 1, 9));
            Assert.Equal(new DateTime(2024, 1, 1).ToShortDateString(), weeks[0]);
            Assert.Equal(new DateTime(2024, 1, 14).ToShortDateString(), weeks[3]);
            Assert.Null(weeks[4]);
        }

        [Fact]
        public void IdsAndStockWeeksComeFromTheDatabase()
        {
            Assert.Equal("server=127.0.0.1,14330;uid=sa;pwd=sa;database=WinUI", BaseConfig.ConnectionString);
            using (SqlServer.SqlServerStub.Start(14330, null))
            {
                using (SqlConnection conn = new SqlConnection(BaseConfig.ConnectionString))
                {
                    conn.Open();
                    string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql"));
                    // SqlCommand cannot run GO separators, so the script is split on lines holding
                    // only GO.
                    foreach (string batch in Regex.Split(schema, @"^\s*GO\s*$", RegexOptions.Multiline))
                    {
                        if (batch.Trim() != "") new SqlCommand(batch, conn).ExecuteNonQuery();
                    }
                    new SqlCommand("insert into ManageID (tableName, ID, tChar, Charlong) values ('T', 42, 'A', 5)", conn).ExecuteNonQuery();
                    new SqlCommand("insert into tb_psi (psirq, chpxh, ys, fdbh) values ('2024-01-03', 1, 2, 'S1')", conn).ExecuteNonQuery();
                }
                // The seeded counter 42 is padded to the length 5 and prefixed with A; the next
                // call returns 43.
                Assert.Equal("A00042", ManageID.GetNewID("T"));
                Assert.Equal("A00043", ManageID.GetNewID("T"));
                Assert.Equal("", ManageID.GetNewID("X"));
                string[] ids = new string[200];
                // Running 200 calls in parallel must still give 200 distinct IDs.
                System.Threading.Tasks.Parallel.For(0, ids.Length, i => ids[i] = ManageID.GetNewID("T"));
                Assert.Equal(ids.Length, new System.Collections.Generic.HashSet<string>(ids).Count);

                // The seeded row on January 3 is found in the week ending January 7 but not in the
                // next week, and not under a different store code.
                Assert.True(PSILogic.InputInWeek("S1", 1, 2, new DateTime(2024, 1, 7)));
                Assert.False(PSILogic.InputInWeek("S1", 1, 2, new DateTime(2024, 1, 8)));
                Assert.False(PSILogic.InputInWeek("S2", 1, 2, new DateTime(2024, 1, 7)));
            }
        }
    }
}
