/*
 * Every load, postback or not, does three things in turn. It shows the last item opened, from a
 * cookie. It runs the name query on the procedure ex_spItemList, with ItemGrid as the grid its
 * rows are released to. It fills StateGrid from a grouped count taken straight from SQL.
 */
using System;
using System.Web.UI.WebControls;
using AspNetPlatform.Framework.CommonFunction;
using AspNetPlatform.Framework.DataAccess;
using AspNetPlatform.Framework.Parse;
using AspNetPlatform.Framework.Security;
using AspNetPlatform.Framework.WebUI;
using AspNetPlatform.Function.Text;

namespace AspNetSite
{
	/// <summary>
	/// The items whose name matches the query (all for an empty one), and the count of items by state.
	/// </summary>
	public class ListPage : PageBase
	{
		protected Label LastItem;
		protected TextBox QueryName;
		protected DataGrid ItemGrid;
		protected DataGrid StateGrid;

		public ListPage()
		{
			PageFuncIDs = "ITEM";
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Reads LastItem only when the request carries a PF_Security cookie; otherwise the
			// label is left unchanged.
			if (Request.Cookies["PF_Security"] != null)
			{
				LastItem.Text = "Last item opened: " + new Cookie(this).LoadObject("LastItem");
			}

			// The query text becomes one name/value item; for "abc" it is "Name|=abc".
			FunctionQueryList query = new FunctionQueryList("Name" + Seperator.Seperator2 + QueryName.Text, new DataGridReleaseAdapter(ItemGrid));
			query.InterfaceName = "ex_spItemList";
			new FunctionRunner(this).Run(query);

			FillDataGrid("SELECT StateValue, COUNT(*) AS Items FROM ex_Item GROUP BY StateValue ORDER BY StateValue", StateGrid);
		}
	}
}
