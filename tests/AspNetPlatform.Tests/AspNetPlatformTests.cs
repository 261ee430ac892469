/*
 * xUnit tests for the AspNetPlatform framework. They check how an Entrance turns collected page
 * fields or name/value strings into procedure parameter text, and how an Exit hands each table of
 * a DataSet to its IDataRelease objects by index. They also check how releasers and helpers such
 * as ReleaseRedirect, FormulaAnalyser, Cookie, CollectString, SqlBuilder, ButtonBase and
 * FunctionRunner behave. Small nested classes record what the framework hands them, a released
 * table or a registered script, so assertions can read it back. One test changes the process-wide
 * AppSettings through reflection.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AspNetPlatform.Framework.DataAccess;
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Framework.Security;
using AspNetPlatform.Framework.WebUI;
using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Function.Exception;
using Xunit;

public class AspNetPlatformTests
{
	// Records the table an Exit hands it.
	class TableReleaser : IDataRelease
	{
		/// <summary>
		/// Starts as a table named "unset", so a test can tell a release of null apart from no
		/// release at all.
		/// </summary>
		public DataTable Table = new DataTable("unset");
		public void Release(DataTable dataSource) { Table = dataSource; }
		public void Release() { Release(null); }
	}

	// Keeps the last startup script registered on it.
	class ScriptPage : Page
	{
		public string Script;
		/// <summary>
		/// Marked Obsolete like the Page method it overrides, so the override draws no warning.
		/// </summary>
		[Obsolete] public override void RegisterStartupScript(string key, string script) { Script = script; }
	}

	class RightButton : ButtonBase
	{
		public override string Text { get; set; }
		/// <summary>
		/// Makes the protected ToBeShown callable from a test.
		/// </summary>
		public bool Shown() { return ToBeShown(); }
	}

	// Saves two objects in the cookie and clears the first.
	class CookiePage : Page
	{
		protected override void OnLoad(EventArgs e)
		{
			// Each call builds a new Cookie on the same page. The test below expects all three to
			// act on one response cookie.
			new Cookie(this).SaveObject("LastItem", 1);
			new Cookie(this).SaveObject("Other", 2);
			new Cookie(this).ClearObject("LastItem");
		}
	}

	/// <summary>
	/// Runs the exit on a fresh T0/T1 set and lists each releaser's table name in argument order,
	/// with "null" for a null release.
	/// </summary>
	static string Tables(Exit exit, params TableReleaser[] releasers)
	{
		exit.Execute(TwoTables());
		return string.Join(",", releasers.Select(r => r.Table == null ? "null" : r.Table.TableName));
	}

	static DataSet TwoTables()
	{
		DataSet ds = new DataSet();
		ds.Tables.Add("T0");
		ds.Tables.Add("T1");
		return ds;
	}

	[Fact]
	public void Entrance_builds_procedure_parameters_from_page_fields()
	{
		Page page = new Page();
		TextBox name = new TextBox { ID = "Name", Text = "O'Neil" };
		name.Attributes[ParseAttributes.IsString] = "1";
		TextBox note = new TextBox { ID = "Note", Text = "" };
		note.Attributes[ParseAttributes.IsString] = "1";
		page.Controls.Add(name);
		page.Controls.Add(new TextBox { ID = "Qty", Text = "12" });
		page.Controls.Add(note);
		page.Controls.Add(new TextBox { ID = "Code", Text = "A1" });

		Entrance entrance = new Entrance();
		entrance.Add(new CollectPageField(page));

		// Per the expected text: the apostrophe is doubled and Qty is left unquoted as a number.
		// The empty string field becomes NULL, and Code is quoted because "A1" is not a number.
		Assert.Equal("@Name = 'O''Neil', @Qty = 12, @Note = NULL, @Code = 'A1'", entrance.GetParams());
	}

	[Theory]
	[InlineData("", "@v = NULL")]
	[InlineData("''", "@v = NULL")]
	[InlineData("-1.5e3", "@v = -1.5e3")]
	[InlineData("'it''s'", "@v = 'it''s'")]
	[InlineData("'a'b'", "@v = '''a''b'''")]
	[InlineData("1; DROP TABLE t", "@v = '1; DROP TABLE t'")]
	public void Entrance_quotes_values_by_kind(string value, string expected)
	{
		Entrance entrance = new Entrance();
		entrance.Add(new CollectString("|!", "|=", "v|=" + value));
		Assert.Equal(expected, entrance.GetParams());
	}

	[Theory]
	[InlineData(1, "T1")]
	[InlineData(-1, null)]
	public void Exit_hands_each_releaser_its_table(int sourceIndex, string expectedTable)
	{
		TableReleaser releaser = new TableReleaser();
		Exit exit = new Exit();
		exit.Add(releaser, sourceIndex);
		exit.Execute(TwoTables());
		Assert.Equal(expectedTable, releaser.Table == null ? null : releaser.Table.TableName);
	}

	[Fact]
	public void Exit_raises_logged_exception_for_missing_table()
	{
		Exit exit = new Exit();
		// Index 2 is past the two tables, so Execute is expected to raise ExceptionWriteLog with
		// this user message.
		exit.Add(new TableReleaser(), 2);
		ExceptionWriteLog e = Assert.Throws<ExceptionWriteLog>(() => exit.Execute(TwoTables()));
		Assert.Equal("数据发布对象无法与数据源中的表对应！", e.UserMessage);
	}

	[Fact]
	public void Exit_keeps_each_releasers_table_after_clear_insert_and_remove()
	{
		TableReleaser a = new TableReleaser(), b = new TableReleaser();
		Exit exit = new Exit();
		exit.Add(a, 0);
		// Clear drops the index-0 registration, so after the re-add a receives only T1.
		exit.Clear();
		exit.Add(a, 1);
		Assert.Equal("T1", Tables(exit, a));
		exit.Insert(0, b, -1);
		Assert.Equal("T1,null", Tables(exit, a, b));
		exit.Remove(b);
		Assert.Equal("T1", Tables(exit, a));
	}

	[Fact]
	public void Function_with_only_an_exit_hands_it_an_empty_key_value_table()
	{
		TableReleaser releaser = new TableReleaser();
		Exit exit = new Exit();
		exit.Add(releaser);
		new Function(exit).Execute();
		// With no Entrance, the expected table has Key as its first column and no rows.
		Assert.Equal("Key", releaser.Table.Columns[0].ColumnName);
		Assert.Equal(0, releaser.Table.Rows.Count);
	}

	[Fact]
	public void ReleaseRedirect_adds_encoded_fields_to_the_addresss_query()
	{
		DataTable table = new DataTable();
		table.Columns.Add("Name");
		table.Rows.Add("Tom's & Co");
		ScriptPage page = new ScriptPage();
		new ReleaseRedirect(page, "Item.aspx?Mode=1", new DataSourceAnalyserRow()).Release(table);
		// The field joins the existing query with '&' and is URL-encoded: ' as %27, space as + and
		// & as %26.
		Assert.Equal("<script language='javascript'>document.location.href = 'Item.aspx?Mode=1&Name=Tom%27s+%26+Co';</script>", page.Script);
	}

	[Fact]
	public void FormulaAnalyser_takes_only_braced_names_as_fields()
	{
		string script = new FormulaAnalyser().AnalyserFormula("Formula", "Amount", "2*{Qty}");
		Assert.Contains("if(IsNumber(document.all.Qty.value) == true)document.all.Amount.value = 2*parseFloat(document.all.Qty.value)", script);
		// Only {Qty} is a field. The bare text 2* must not be treated as one.
		Assert.DoesNotContain("for='2*'", script);
	}

	[Fact]
	public void Button_with_a_FunctionID_hides_when_no_user_is_loaded()
	{
		// NeedCheckIdentity is off, so the page demands no login and no user is loaded.
		PageBase page = new PageBase { NeedCheckIdentity = false };
		RightButton button = new RightButton { FunctionID = "ITEM_DEL" };
		page.Controls.Add(button);
		Assert.False(button.Shown());
	}

	[Fact]
	public void Cookie_ClearObject_removes_only_the_named_object()
	{
		HttpResponse response = new HttpResponse(new StringWriter());
		// ProcessRequest runs the page life cycle, so OnLoad saves and clears the objects.
		new CookiePage().ProcessRequest(new HttpContext(new HttpRequest("", "http://localhost/", ""), response));
		Assert.Null(response.Cookies["PF_Security"]["LastItem"]);
		Assert.NotNull(response.Cookies["PF_Security"]["Other"]);
	}

	[Theory]
	[InlineData("a|=1|!b|!c|=3|=x", null, "a=1;c=3")]
	[InlineData("a|=1|!a|=2", null, "a=1,2")]
	[InlineData("a|=1", "b|=2", "b=2")]
	public void CollectString_reads_name_value_pairs(string data, string keys, string expected)
	{
		NameValueCollection pairs = new CollectString("|!", "|=", data, keys).Collect();
		Assert.Equal(expected, string.Join(";", pairs.AllKeys.Select(k => k + "=" + pairs[k])));
	}

	[Theory]
	[InlineData("O'Neil", false, "EXEC p 'O''Neil', @UserCode")]
	[InlineData(42, false, "EXEC p 42, @UserCode")]
	[InlineData(42, true, "EXEC p '42', @UserCode")]
	[InlineData(null, true, "EXEC p NULL, @UserCode")]
	[InlineData("@UserCode", true, "EXEC p '@UserCode', @UserCode")]
	public void SqlBuilder_puts_safe_literals_in_place(object value, bool isString, string expected)
	{
		SqlBuilder sb = new SqlBuilder("EXEC p @User, @UserCode");
		sb.FillParameter("@User", value, isString);
		Assert.Equal(expected, sb.BuildSql());
	}

	[Theory]
	[InlineData("true")]
	[InlineData("false")]
	public void FunctionRunner_shows_or_rethrows_by_NeedErrorConver(string setting)
	{
		NameValueCollection settings = ConfigurationManager.AppSettings;
		// AppSettings is read-only, so reflection clears NameObjectCollectionBase's IsReadOnly
		// flag to set NeedErrorConver. The change lasts for the whole process.
		typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
		settings["NeedErrorConver"] = setting;

		Page page = new Page();
		Exit exit = new Exit();
		// No table has index 5, so running the function fails.
		exit.Add(new TableReleaser(), 5);
		FunctionRunner runner = new FunctionRunner(page);
		Function function = new Function(new Entrance(), exit);

		if (setting == "true")
		{
			// With "true", the runner is expected to register ExceptionHandlerScript instead of
			// throwing.
			runner.Run(function);
			Assert.True(page.IsStartupScriptRegistered("ExceptionHandlerScript"));
		}
		else
		{
			Assert.Throws<ExceptionWriteLog>(() => runner.Run(function));
		}
	}
}
