using System;
using System.Web.UI.WebControls;
using AspNetPlatform.Framework.Security;
using AspNetPlatform.Framework.WebUI;

namespace AspNetSite
{
	/// <summary>
	/// Logs the user in (LoginManager keeps the identity and rights in the session) and goes back to ReturnUrl.
	/// </summary>
	public class LoginPage : PageBase
	{
		protected TextBox UserCode;
		protected TextBox Password;

		public LoginPage()
		{
			NeedCheckIdentity = false;
		}

		protected void LoginButton_Click(object sender, EventArgs e)
		{
			try
			{
				new LoginManager(UserCode.Text, Password.Text, this);
			}
			catch (ApplicationException)
			{
				// LoginManager has put the alert on the page.
				return;
			}
			string returnUrl = Request.QueryString["ReturnUrl"];
			Response.Redirect(returnUrl != null ? returnUrl : "List.aspx");
		}
	}
}
