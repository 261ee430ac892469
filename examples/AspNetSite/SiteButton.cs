/*
 * Renders as a submit input named by its UniqueID, so a click posts back to this control. On that
 * postback the page calls RaisePostBackEvent, which gives the assigned function this button's
 * InterfaceName and then raises Click.
 */
using System;
using System.Web.UI;
using AspNetPlatform.Framework.CommonFunction;
using AspNetPlatform.Framework.WebUI;

namespace AspNetSite
{
	/// <summary>
	/// The site's button: a submit input that runs its function, on the procedure named by InterfaceName.
	/// </summary>
	public class SiteButton : ButtonBase, IPostBackEventHandler
	{
		private string text;

		public override string Text
		{
			get { return text; }
			set { text = value; }
		}

		public CommonFunctionBase Function
		{
			get { return function; }
			set { function = value; }
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Input; }
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
			// ReleaseCheckData returning false stops the submit.
			if (NeedSubmitCheck)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "return ReleaseCheckData();");
			}
			base.AddAttributesToRender(writer);
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			// Item.aspx assigns Function in OnLoad on every request, which runs before postback
			// events, so the function is set by now.
			function.InterfaceName = InterfaceName;
			OnClick(this, EventArgs.Empty);
		}
	}
}
