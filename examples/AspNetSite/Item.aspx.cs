using System;
using AspNetPlatform.Framework.CommonFunction;
using AspNetPlatform.Framework.DataAccess;
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Framework.Security;
using AspNetPlatform.Framework.WebUI;

namespace AspNetSite
{
	/// <summary>
	/// One item: loaded from Item.aspx?ItemID=n (or filled from the query string, with no procedure,
	/// for a new one), saved and deleted through the site's buttons.
	/// </summary>
	public class ItemPage : PageBase
	{
		protected SiteButton SaveButton;
		protected SiteButton DeleteButton;

		public ItemPage()
		{
			PageFuncIDs = "ITEM";
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			SaveButton.Function = new FunctionSaveData(this, "Item.aspx", "Save", "The item is saved.");
			DeleteButton.Function = new FunctionDeleteData(this, null, "Delete", "The item is deleted.");
			if (IsPostBack)
			{
				return;
			}

			string itemID = Request.QueryString["ItemID"];
			FunctionLoadPage load = new FunctionLoadPage(this, itemID != null ? "ItemID" : null);
			if (itemID != null)
			{
				load.InterfaceName = "ex_spItemLoad";
				// The list page shows the last item opened, kept in a cookie.
				new Cookie(this).SaveObject("LastItem", itemID);
			}
			else
			{
				// No procedure: the query string's values come back as Key/Value rows.
				load.AddExit(new ReleasePageField(this, new DataSourceAnalyserColumn()));
			}
			new FunctionRunner(this).Run(load);
		}
	}
}
