/*
 * Base page for the platform. During OnInit it restores the user's identity and rights from
 * session storage through Storer and rejects users who are not logged in or lack the page's
 * function rights. It then registers a title script, the stylesheet and script includes, and a
 * hidden user ID field. Unauthenticated users are sent by client script to the configured login
 * page with a ReturnUrl; unauthorized users get an alert and their window is closed. PageFuncIDs
 * and the NeedCheck flags must be set before OnInit runs.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.ComponentModel;

using AspNetPlatform.Framework.Security;
using AspNetPlatform.Function.DatabaseAccess;
using AspNetPlatform.Function.OptionAccess;
using AspNetPlatform.Function.Exception;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.WebUI
{
	public class PageBase : Page
	{
		/// <summary>
		/// Query string name read for the current function ID; PF_UserID names the hidden field
		/// that carries the user ID to the client.
		/// </summary>
		private const string nowWorkingParamName = "FuncID";
		private const string userHiddenName = "PF_UserID";

		private string	pageFuncIDs;
		private bool	needCheckIdentity;
		private bool	needCheckIdentityMessage;
		private bool	needCheckPrincipal;

		private string	nowWorkingFuncID;
		private bool	needCheckNowWorkingFuncID;

		private Identity	userIdentity;
		private Principal	userPrincipal;

		public PageBase()
		{
			// All checks start enabled. A page opts out by clearing them before OnInit, since
			// CheckUserAuthorization reads them there.
			NeedCheckIdentity		= true;
			NeedCheckPrincipal		= true;
			NeedCheckIdentityMessage= true;
			NeedCheckNowWorkingFuncID	= true;
		}

		/// <summary>
		/// Read only when both identity and principal checks are on. Null or empty means no
		/// function check, so any logged-in user may open the page.
		/// </summary>
		[Description("此页面所属的FuncID串。多个FuncID使用“|!”分隔")]
		public string PageFuncIDs
		{
			get
			{
				return pageFuncIDs;
			}
			set
			{
				pageFuncIDs = value;
			}
		}

		[Description("此页面是否需要验证用户身份")]
		public bool NeedCheckIdentity
		{
			get
			{
				return needCheckIdentity;
			}
			set
			{
				needCheckIdentity = value;
			}
		}

		[Description("如果用户没有通过身份验证，是否提示其需登录的消息")]
		public bool NeedCheckIdentityMessage
		{
			get
			{
				return needCheckIdentityMessage;
			}
			set
			{
				needCheckIdentityMessage = value;
			}
		}

		[Description("此页面是否需要验证用户授权")]
		public bool NeedCheckPrincipal
		{
			get
			{
				return needCheckPrincipal;
			}
			set
			{
				needCheckPrincipal = value;
			}
		}

		[Browsable(false)]
		public string NowWorkingFuncID
		{
			get
			{
				return nowWorkingFuncID;
			}
			set
			{
				// Empty strings are stored as null, so callers need only a null test; for example
				// ?FuncID= with no value gives null.
				if ( (value == null) ||
					(value.Length == 0) )
				{
					value = null;
				}
				nowWorkingFuncID = value;
			}
		}

		[Description("此页面是否需要验证工作上下文FuncID")]
		public bool NeedCheckNowWorkingFuncID
		{
			get
			{
				return needCheckNowWorkingFuncID;
			}
			set
			{
				needCheckNowWorkingFuncID = value;
			}
		}

		public string GetUserID()
		{
			// The user helpers need UserIdentity, which stays null when identity checking is off,
			// so they throw in that case.
			return UserIdentity.UserID;
		}

		public string GetDate()
		{
			return DateTime.Now.ToString("yyyy-MM-dd");
		}

		public string GetTime()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}

		public string GetUserName()
		{
			return UserIdentity.UserName;
		}

		public string GetUserFilialeID()
		{
			// A filiale is returned only when the user holds exactly one. None or several give
			// null, and GetUserFiliales returns the full list.
			if (UserIdentity.Filiales.Length == 1)
			{
				return UserIdentity.Filiales[0].DepID;
			}
			else
				return null;
		}
		public string GetUserFilialeName()
		{
			if (UserIdentity.Filiales.Length == 1)
			{
				return UserIdentity.Filiales[0].DepName;
			}
			else
				return null;
		}

		public Identity.Department[] GetUserFiliales()
		{
			return UserIdentity.Filiales;
		}

		/// <summary>
		/// 属性，指定或返回用户身份。
		/// </summary>
		/// <value>用户身份。</value>
		[Browsable(false)]
		public Identity UserIdentity
		{
			get
			{
				return userIdentity;
			}
			set
			{
				userIdentity = value;
			}
		}

		/// <summary>
		/// 属性，指定或返回用户授权。
		/// </summary>
		/// <value>用户授权。</value>
		[Browsable(false)]
		public Principal UserPrincipal
		{
			get
			{
				return userPrincipal;
			}
			set
			{
				userPrincipal = value;
			}
		}

		protected void SetCssFile()
		{
			ConfigAccess config = new ConfigAccess();
			
			// Config key PF_Standard names the stylesheet. ResolveUrl maps a ~ path to the
			// application root, and the link tag is emitted as a client script block near the top
			// of the form.
			string cssFile = config.Read("PF_Standard");
			cssFile = this.ResolveUrl(cssFile);
			if ( (cssFile != string.Empty) &&
				(cssFile != null) )
			{
				this.RegisterClientScriptBlock( this.ClientID + "_PF_Standard", "<link href=\"" + cssFile + "\" rel=\"stylesheet\" type=\"text/css\">");
			}
		}

		protected void SetJavaScript()
		{
			ConfigAccess config = new ConfigAccess();
			
			string jsFile = config.Read("PF_PubFunc");
			jsFile = this.ResolveUrl(jsFile);
			if ( (jsFile != string.Empty) &&
				 (jsFile != null) )
			{
				// PF_PubFunc goes at the top of the form, while PF_PubRelease is a startup script
				// placed at the form's end, so it runs after the form's controls exist.
				this.RegisterClientScriptBlock(this.ClientID + "_PF_PubFunc", "<script language='javascript' Src='" + jsFile + "'></script>");
			}

			jsFile = config.Read("PF_PubRelease");
			jsFile = this.ResolveUrl(jsFile);
			if ( (jsFile != string.Empty) &&
				(jsFile != null) )
			{
				this.RegisterStartupScript(this.ClientID + "_PF_PubRelease", "<script language='javascript' Src='" + jsFile + "'></script>");
			}
		}


		protected void FillDataGrid(string sSql,DataGrid dg)
		{
			// Runs the given SQL and binds the returned table to the grid in one step.
			SqlDatabaseManager SqlDB = new SqlDatabaseManager();
			dg.DataSource = SqlDB.ExecuteDataTable(sSql);
			dg.DataBind(); 
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);

			// Authorization runs first. It loads UserIdentity, which the title script and hidden
			// field below read, and it can end the response before anything else is registered.
			CheckUserAuthorization();
			InitNowWorkingFuncID();

			RegisterScriptToShowUserNameOnTitle();
			SetCssFile();
			SetJavaScript();
			SetUserIDHidden();
		}

		private void RegisterScriptToShowUserNameOnTitle()
		{
			if (UserIdentity != null)
			{
				StringBuilder jsCode = new StringBuilder(); 
				jsCode.Append("<script language=\"javascript\">\n");
				jsCode.Append("<!--\n");
				// The user name is escaped with JsStringEncode before it goes into the script
				// string.
				jsCode.Append("document.title = document.title + \" [" + JsStringEncode(UserIdentity.UserName) + "]\";\n");
				jsCode.Append("//-->\n");
				jsCode.Append("</script>\n");

				RegisterStartupScript("PF_ShowUserNameOnTitle", jsCode.ToString());
			}
			
		}

		private void InitNowWorkingFuncID()
		{
			// A missing or empty FuncID parameter leaves NowWorkingFuncID null.
			NowWorkingFuncID = Request.QueryString[nowWorkingParamName];
		}

		/// <summary>
		/// 判断此用户是否有权访问这个页面
		/// </summary>
		private void CheckUserAuthorization()
		{
			Storer storer = new Storer(this);
			try
			{
				// With identity checks off nothing is loaded, so UserIdentity stays null and the
				// title script and user ID field are skipped.
				if (NeedCheckIdentity)
				{
					storer.Load();
					if ( (UserIdentity == null) ||
						(! UserIdentity.IsAuthenticated) )
					{
						throw new ApplicationException("非法用户！");
					}
					// Function rights are checked only for pages that name their function IDs.
					if ( NeedCheckPrincipal 
						&& (PageFuncIDs != null) 
						&& (PageFuncIDs.Length != 0) )
					{
						if ( (UserPrincipal == null) ||
							(! UserPrincipal.IsAuthorized(PageFuncIDs)) )
						{
							DoUnauthorized();
						}
					}
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// Response.End in DoUnauthorized: the page stops there, not at the login redirect.
				throw;
			}
			catch (Exception)
			{
				// Any other failure sends the user to the login page: a missing stored identity or
				// principal, a failed load, or the illegal-user exception thrown above.
				DoUnauthenticated();
			}
		}

		/// <summary>
		/// 当用户授权没有通过的时候，执行的函数
		/// </summary>
		private void DoUnauthorized()
		{
			// The alert and window.close script is written straight to the response, and
			// Response.End then stops the page.
			StringBuilder jsCode = new StringBuilder(256); 
			jsCode.Append("<script language=\"javascript\">\n");
			jsCode.Append("<!--\n");
			jsCode.Append("alert(\"对不起，您无权访问此页面！\");\n");
			jsCode.Append("window.close();\n");
			jsCode.Append("//-->\n");
			jsCode.Append("</script>\n");

			Response.Write(jsCode.ToString());
			Response.End();
		}

		/// <summary>
		/// 当用户身份没有经过验证而跳转到这个函数
		/// </summary>
		private void DoUnauthenticated()
		{
			ConfigAccess config	= new ConfigAccess();
			string loginPage	= config.Read("LoginUrl");
			loginPage			= this.ResolveUrl(loginPage);

			// The current raw URL is URL-encoded into ReturnUrl, so /app/a.aspx?x=1 becomes
			// %2fapp%2fa.aspx%3fx%3d1.
			loginPage			= loginPage + "?ReturnUrl=" + Server.UrlEncode(Request.RawUrl);
			
			StringBuilder jsCode = new StringBuilder(256); 
			jsCode.Append("<script language=\"javascript\">\n");
			jsCode.Append("<!--\n");
			if (NeedCheckIdentityMessage)
			{
				jsCode.Append("alert(\"您还没有登录，不能访问此页面！\");\n");
			}
			jsCode.Append("window.location.href = \"" + JsStringEncode(loginPage) + "\"\n");
			jsCode.Append("//-->\n");
			jsCode.Append("</script>\n");

			Response.Write(jsCode.ToString());
			// This runs from inside the catch block, so the ThreadAbortException from Response.End
			// leaves OnInit and the page stops here.
			Response.End();
		}

		private static string JsStringEncode(string value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\\' || c == '"' || c == '\'' || c == '<' || c == '>' || c == '&' || c < ' ')
				{
					sb.AppendFormat("\\u{0:x4}", (int)c);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// 格式化金钱字段
		/// </summary>
		/// <param name="strOld">源金钱字段值</param>
		/// <returns>去除后两位的金钱字段</returns>
		protected string FormatMoney(string strOld)
		{
			string strNewString;
			// Empty input gives null and 0 is returned as it is. The input must not be null,
			// because IndexOf would then throw.
			if (strOld == "")
				return null;
			if (strOld != "0")
			{
				// Values with no point, or fewer than three digits after it, are left alone;
				// otherwise the last two characters are dropped. So 12.3456 (point at index 2,
				// length 7) becomes 12.34, 12.345 becomes 12.3, and 12.34 stays as it is.
				if (strOld.IndexOf(".")==-1||strOld.IndexOf(".")> strOld.Length-4)
					return strOld;
				strNewString =strOld.Remove(strOld.Length-2,2);
			}
			else
				strNewString =strOld;
			return strNewString;
		}

		private void SetUserIDHidden()
		{
			// The user ID is exposed as hidden field PF_UserID only when an identity has been
			// loaded.
			if (UserIdentity != null)
			{
				RegisterHiddenField(userHiddenName, UserIdentity.UserID);
			}
		}

		#region -- 控制客户端回车换页并输入焦点落到下一个TextBox中函数--

		/// <summary>
		/// 控制客户端回车换页并输入焦点落到下一个TextBox中
		/// </summary>
		/// <param name="control">控制客户端回车换页并输入焦点落到下一个TextBox中</param>
		private void SetControlEnter(Control control)
		{
			StringBuilder MyClientScript = new StringBuilder();
			
			// Walks the control tree and collects an Enter-to-Tab script for each text input,
			// registering the result under a key built from the page's ClientID.
			foreach (Control myControl in control.Controls)
			{
				if (SetControlEnterChildren(myControl)!= null)
					MyClientScript.Append(SetControlEnterChildren(myControl));

				if (myControl.HasControls())
				{
					SetControlEnter(myControl);
				}
			}


			if (MyClientScript.ToString()!= null)
			{
				this.RegisterStartupScript(this.ClientID + "_OnKeyDown", MyClientScript.ToString());
			}
		}

		/// <summary>
		/// 得到某个HtmlInputText或者TextBox的脚本，让回车变制表符。
		/// </summary>
		/// <param name="objInput">HtmlInputText或者TextBox</param>
		/// <returns>让回车变制表符的脚本</returns>
		private string SetControlEnterChildren(Control objInput)
		{
			StringBuilder clientScript = new StringBuilder();
			string scriptObj = null;

			if (objInput is HtmlInputText )
			{
				scriptObj = (((HtmlInputText)objInput).ClientID).ToString();
			}
			else
			{
				if (objInput is TextBox)
				{
					scriptObj = (((TextBox)objInput).ID).ToString();	
				}
			}
				
			if (scriptObj != null)
			{
				// The script is bound to the control's onkeydown event and turns key code 13
				// (Enter) into 9 (Tab), moving focus to the next field. Controls of other types
				// yield an empty string.
				clientScript.Append("<Script language='javascript' for='" + scriptObj + "' event='onkeydown'>");
				clientScript.Append("if(event.keyCode==13)");
				clientScript.Append("{");
				clientScript.Append("event.keyCode = 9");
				clientScript.Append("}");
				clientScript.Append("</Script>");
			}

			return clientScript.ToString();
		}

		#endregion
	}
	
	

}
