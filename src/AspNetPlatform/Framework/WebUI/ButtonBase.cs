/*
 * Base for framework buttons. On click, a button runs a CommonFunctionBase through a
 * FunctionRunner. Before rendering, it hides itself when the user or the page state does not allow
 * it. Subclasses set the protected function field and supply Text.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AspNetPlatform.Framework.DataAccess;
using AspNetPlatform.Framework.Security;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.WebUI
{

	public abstract class ButtonBase : WebControl ,INamingContainer
	{
		protected AspNetPlatform.Framework.CommonFunction.CommonFunctionBase function;
		private string interfaceName;
		private string functionID;
		private string stateValues;
		private string stateValueControlID;
		private bool needSubmitCheck;

		public ButtonBase()
		{
			CssClass="PF_Button";
			StateValueControlID="StateValue";
		}

		#region Properties

		public string InterfaceName
		{
			get { return interfaceName; }
			set { interfaceName=value; }
		}

		public string FunctionID
		{
			get { return functionID; }
			set
			{
				// Empty IDs are stored as null, so later checks treat them as having no function
				// ID.
				if (value==null || value.Length==0)
				{
					value=null;
				}
				functionID=value;
			}
		}

		[Description("可以使用“|!”将多个StateValue值连起来。")]
		public string StateValues
		{
			get { return stateValues; }
			set { stateValues=value; }
		}

		public string StateValueControlID
		{
			get { return stateValueControlID; }
			set { stateValueControlID=value;}
		}
		[Description("是否需要在提交时校验")]
		public bool NeedSubmitCheck
		{
			get { return needSubmitCheck; }
			set { needSubmitCheck=value; }
		}

		#endregion

		public abstract string Text 
		{
			get;
			set;
		}

		#region OnClick

		public virtual void OnClick(Object sender,EventArgs e)
		{
			FunctionRunner runner = new FunctionRunner(this.Page);
			runner.Run(function);
		}

		#endregion

		#region OnPreRender

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);

			if (!ToBeShown())
			{
				Visible = false;
			}
		}

		protected virtual bool ToBeShown()
		{
			PageBase page=this.Page as PageBase;

			// On a page that is not a PageBase, every check is skipped and the button is shown.
			if (page==null)
			{
				return true;
			}

			// A button with a FunctionID is hidden unless the page has a principal that authorizes
			// that ID.
			if (FunctionID!=null&&FunctionID.Length!=0&&(page.UserPrincipal==null||!page.UserPrincipal.IsAuthorized(FunctionID)))
			{
				return false;
			}

			if (StateValues!=null && StateValues.Length!=0)
			{
				// The state field is found by StateValueControlID, which defaults to "StateValue".
				// If it is missing or is not a hidden input, the button is hidden.
				HtmlInputHidden stateValue=page.FindControl(StateValueControlID) as HtmlInputHidden;

				if (stateValue==null || !StateIsMatched(stateValue.Value))
				{
					return false;
				}
			}

			// When the page limits work to one function, only buttons with no FunctionID or with
			// that exact ID stay visible.
			if (page.NeedCheckNowWorkingFuncID && page.NowWorkingFuncID!=null)
			{
				if (FunctionID!=null&&FunctionID!=page.NowWorkingFuncID)
				{
					return false;
				}
			}
			return true;
		}

		private bool StateIsMatched(string stateValue)
		{
			// Wrapping both sides in Seperator1 matches whole entries only. E.g. with StateValues
			// "AB" + Seperator1 + "C", state "C" matches but "A" does not. An empty state never
			// matches.
			return ( stateValue!=null && stateValue.Length != 0 && (Seperator.Seperator1 + StateValues + Seperator.Seperator1).IndexOf(Seperator.Seperator1 + stateValue + Seperator.Seperator1) != -1 );
		}

		#endregion
	}

}
