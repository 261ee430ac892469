/*
 * Drives the running example site over HTTP with Browser, checking login, the page guard,
 * Item.aspx's load, save and delete, and List.aspx's query and cookie handling by matching the
 * returned HTML and script text. One SiteFixture, and so one database and site, is shared by every
 * test in the class. A record changed by one test, such as item 10 saved or item 3 deleted, stays
 * changed for the others. LogIn gives each test its own cookie jar and session.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace AspNetSite.Tests
{
	// Each platform job through the example site, as a browser meets it.
	public class SiteTests : IClassFixture<SiteFixture>
	{
		private readonly SiteFixture site;

		public SiteTests(SiteFixture site)
		{
			this.site = site;
		}

		/// <summary>
		/// Posts the login form with the password secret. The returned Browser carries the session
		/// cookies, and the page that comes back is not checked here.
		/// </summary>
		private Browser LogIn(string user)
		{
			Browser browser = new Browser(site.BaseUrl);
			browser.Post("Login.aspx", "UserCode=" + user, "Password=secret", "LoginButton=Login");
			return browser;
		}

		/// <summary>
		/// Returns the value attribute of the element with this id, matching only when no '&lt;'
		/// lies between the id and the value, so a value in a later tag is not picked up; returns
		/// null when nothing matches. For id="Name" ... value="Desk" it returns Desk.
		/// </summary>
		private static string Field(string page, string id)
		{
			Match m = Regex.Match(page, "id=\"" + id + "\"[^<]*?value=\"([^\"]*)\"");
			return m.Success ? m.Groups[1].Value : null;
		}

		[Fact]
		public void LoginRefusesAWrongPasswordAndKeepsTheUserForTheReturnPage()
		{
			Browser browser = new Browser(site.BaseUrl);
			// A wrong password leaves the user on the login page with an alert script rather than
			// an error status.
			Assert.Contains("alert(\"请检查用户名和密码是否正确！\")", browser.Post("Login.aspx", "UserCode=alice", "Password=wrong", "LoginButton=Login"));

			// The ReturnUrl is the encoded /Item.aspx?ItemID=2. HttpWebRequest follows the
			// redirect after login, so page is item 2, with the user's name added to the title and
			// PF_UserID set to 1.
			string page = browser.Post("Login.aspx?ReturnUrl=%2fItem.aspx%3fItemID%3d2", "UserCode=alice", "Password=secret", "LoginButton=Login");
			Assert.Contains("document.title = document.title + \" [Alice Smith]\"", page);
			Assert.Equal("1", Field(page, "PF_UserID"));
			Assert.Contains("ASP.NET_SessionId=", browser.Cookies.GetCookieHeader(new Uri(site.BaseUrl)));
		}

		[Fact]
		public void GuardSendsStrangersToLoginAndClosesTheWindowForUsersWithoutThePagesFunction()
		{
			// With no session, the guard answers with a script that sends the window to Login.aspx
			// with the encoded return path, not with an HTTP redirect.
			string stranger = new Browser(site.BaseUrl).Get("Item.aspx?ItemID=1");
			Assert.Contains("window.location.href = \"/Login.aspx?ReturnUrl=%2fItem.aspx%3fItemID%3d1\"", stranger);

			// bob is logged in but lacks the page's function, so he gets an alert and
			// window.close() and no link to the login page.
			string bob = LogIn("bob").Get("Item.aspx?ItemID=1");
			Assert.Contains("alert(\"对不起，您无权访问此页面！\");\nwindow.close();", bob);
			Assert.DoesNotContain("Login.aspx", bob);
		}

		[Fact]
		public void LoadShowsTheRecordWithItsFormulaAndCheckScripts()
		{
			// Item 2 comes back with its stored fields formatted, Price as 120.00, along with the
			// client scripts built from the page's formula and check.
			string page = LogIn("alice").Get("Item.aspx?ItemID=2");
			Assert.Equal("Desk", Field(page, "Name"));
			Assert.Equal("120.00", Field(page, "Price"));
			Assert.Equal("Closed", Field(page, "StateValue"));
			Assert.Contains("document.all.Amount.value = (parseFloat(document.all.Qty.value))*(parseFloat(document.all.Price.value))", page);
			Assert.Contains("if(parseFloat(document.all.Amount.value)>1000)", page);
		}

		[Fact]
		public void DeleteButtonShowsOnlyWithItsFunctionIDAndAnOpenState()
		{
			// alice sees Delete on item 1 but not on item 2, whose state is Closed. carol does not
			// see it even on item 1.
			Assert.Contains("name=\"DeleteButton\"", LogIn("alice").Get("Item.aspx?ItemID=1"));
			Assert.DoesNotContain("name=\"DeleteButton\"", LogIn("alice").Get("Item.aspx?ItemID=2"));
			Assert.DoesNotContain("name=\"DeleteButton\"", LogIn("carol").Get("Item.aspx?ItemID=1"));
		}

		[Fact]
		public void SavePassesTheFieldsToTheProcedureAndShowsAFailureAsAMessage()
		{
			Browser alice = LogIn("alice");
			// The apostrophe in Tom's cup goes through the procedure and comes back HTML-encoded
			// as &#39;. The Amount of 7.5 is read back as 7.50.
			string saved = alice.Post("Item.aspx", "ItemID=10", "Name=Tom's cup", "Qty=3", "Price=2.5", "Amount=7.5", "SaveButton=Save");
			Assert.Contains("window.opener.location.href=window.opener.location.href", saved);
			Assert.Contains("alert('The item is saved.')", saved);
			Assert.Contains("document.location.href = 'Item.aspx?ItemID=10'", saved);
			string page = alice.Get("Item.aspx?ItemID=10");
			Assert.Equal("Tom&#39;s cup", Field(page, "Name"));
			Assert.Equal("7.50", Field(page, "Amount"));

			// The test expects the save with an empty Name to fail, the failure to show as an
			// alert script, and the success text to be absent.
			string failed = alice.Post("Item.aspx", "ItemID=10", "Name=", "SaveButton=Save");
			Assert.Contains("<script language='javascript'>alert('", failed);
			Assert.DoesNotContain("The item is saved.", failed);
		}

		[Fact]
		public void DeleteRemovesTheRecordAndClosesTheWindow()
		{
			Browser alice = LogIn("alice");
			// Post first loads this URL to collect the page's hidden state fields, so the URL
			// names item 3 as well as the posted ItemID. Afterwards item 3 has no Name field.
			string deleted = alice.Post("Item.aspx?ItemID=3", "ItemID=3", "DeleteButton=Delete");
			Assert.Contains("alert('The item is deleted.')", deleted);
			Assert.Contains("window.opener.location.href=window.opener.location.href", deleted);
			Assert.Contains("window.close()", deleted);
			Assert.Null(Field(alice.Get("Item.aspx?ItemID=3"), "Name"));
		}

		[Fact]
		public void ListBindsTheQueriedRowsAndFillDataGridTheCounts()
		{
			Browser alice = LogIn("alice");
			// Grid rows are matched as adjacent td cells. The last check expects a count row with
			// Closed and 1.
			string all = alice.Get("List.aspx");
			Assert.Contains("<td>1</td><td>Pen</td>", all);
			Assert.Contains("<td>2</td><td>Desk</td>", all);
			Assert.Contains("<td>Closed</td><td>1</td>", all);

			// A query by the name Desk narrows the grid to that single row.
			string desk = alice.Post("List.aspx", "QueryName=Desk", "QueryButton=Query");
			Assert.Contains("<td>2</td><td>Desk</td>", desk);
			Assert.DoesNotContain("<td>Pen</td>", desk);
		}

		[Fact]
		public void LoadWithoutAProcedureFillsTheFieldsFromTheQueryString()
		{
			// With no record to load, the fields are filled from the query string. %27 decodes to
			// an apostrophe, which the page encodes again as &#39;.
			string page = LogIn("alice").Get("Item.aspx?Name=Gear%27s&Qty=2&Price=5");
			Assert.Equal("Gear&#39;s", Field(page, "Name"));
			Assert.Equal("2", Field(page, "Qty"));
			Assert.Equal("5", Field(page, "Price"));
		}

		[Fact]
		public void CookieStorageKeepsTheLastItemOpenedAndRefusesAnAlteredCookie()
		{
			Browser alice = LogIn("alice");
			alice.Get("Item.aspx?ItemID=2");
			Assert.Contains("Last item opened: 2", alice.Get("List.aspx"));

			// Changing the PF_Security cookie's value in the jar makes the next request answer
			// with an error status, which HttpWebRequest raises as WebException.
			alice.Cookies.GetCookies(new Uri(site.BaseUrl))["PF_Security"].Value = "LastItem=00";
			Assert.Throws<WebException>(() => alice.Get("List.aspx"));
		}
	}
}
