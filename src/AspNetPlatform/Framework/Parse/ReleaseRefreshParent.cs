/*
 * Release step that registers a startup script which reloads the window that opened this one, by
 * assigning the opener's own address back to it. The data table is ignored.
 */
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AspNetPlatform.Function.OptionAccess;

namespace AspNetPlatform.Framework.Parse
{
	public class ReleaseRefreshParent:IDataRelease
	{
		private Page releasePage;

		public ReleaseRefreshParent(Page page)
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
			// The try/catch hides script errors when there is no opener or its location cannot be
			// read.
			string ScriptString="<script language='javascript'>try{window.opener.location.href=window.opener.location.href;}catch(e){}</script>";
			this.ReleasePage.RegisterStartupScript("ReleaseRefreshParentScript",ScriptString);
		}

		public void Release() {this.Release(null);}

		#endregion

	}

}
