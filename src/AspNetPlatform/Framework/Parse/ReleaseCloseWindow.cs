/*
 * Release step that registers a startup script which closes the browser window; the data table is
 * ignored.
 */
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AspNetPlatform.Function.OptionAccess;

namespace AspNetPlatform.Framework.Parse
{
	public class ReleaseCloseWindow : IDataRelease
	{
		private Page releasePage;

		public ReleaseCloseWindow(Page page)
		{
			this.ReleasePage=page;
		}

		public Page ReleasePage
		{
			get
			{
				return releasePage;
			}
			set
			{
				releasePage=value;
			}
		}

		#region IDataRelease 成员

		public void Release(DataTable dataSource)
		{
			string ScriptString="<script language='javascript'>window.close()</script>";
			// The fixed key means the script is registered at most once per page, even if Release
			// runs more than once.
			this.ReleasePage.RegisterStartupScript("ReleaseCloseWindowScript",ScriptString);
		}

		public void Release() {this.Release(null);}
		#endregion

	}

}
