/*
 * Logs a user in entirely within the constructor. It builds an Identity from the code and
 * password, then a Principal from that identity, and stores both through a Storer on the login
 * page. If either step fails, it registers an alert script on the page and throws
 * ApplicationException. The alert appears only if the page still renders after the caller handles
 * the exception.
 */
using AspNetPlatform.Framework.WebUI;

namespace AspNetPlatform.Framework.Security
{
	public class LoginManager
	{
		private Identity identity;
		private Principal principal;
		private string userCode;
		private string passWord;
		private PageBase loginPage;

		public LoginManager(string userCode,string passWord,PageBase loginPage)
		{
			this.UserCode=userCode;
			this.PassWord=passWord;
			this.LoginPage=loginPage;

			bool ok;

			ok=this.GetIdentity();
			if(!ok)
			{
				loginPage.RegisterStartupScript(loginPage.ClientID + "_GetIdentity","<script language=\"javascript\">alert(\"请检查用户名和密码是否正确！\");</script>");
				throw(new System.ApplicationException("非法用户！"));
			}
			ok=this.GetPrincipal();
			if(!ok)
			{
				loginPage.RegisterStartupScript(loginPage.ClientID + "_GetPrincipal","<script language=\"javascript\">alert(\"您没有访问权限！！\");window.close();</script>");
				throw(new System.ApplicationException("无效授权！"));
			}
			// Reached only when both the identity and the principal were created.
			this.StoreToClient();
		}
		
		public string UserCode
		{
			get
			{
				return userCode;
			}
			set
			{
				userCode=value;
			}
		}

	 
		public string PassWord
		{
			get
			{
				return passWord;
			}
			set
			{
				passWord=value;
			}
		}

		public AspNetPlatform.Framework.WebUI.PageBase LoginPage
		{
			get
			{
				return loginPage;
			}
			set
			{
				loginPage=value;
			}
		}

		/// <summary>
		/// Any exception from Identity counts as failed credentials; the exception itself is
		/// discarded.
		/// </summary>
		private bool GetIdentity()
		{
			try
			{
				identity=new Identity(userCode,passWord);
			}
			catch(System.Exception)
			{
				return false;
			}
			return true;
		}
			
		/// <summary>
		/// Any exception while building the Principal counts as missing authorization.
		/// </summary>
		private bool GetPrincipal()
		{
			try
			{
				principal=new Principal(identity);
			}
			catch(System.Exception)
			{
				return false;
			}
			return true;
		}
		
		private void StoreToClient()
		{
			Storer storer = new Storer(loginPage);
			storer.Save(identity,principal);
		}
	}

}
