/*
 * Adds client-side checking to a page. It registers a startup script tag that loads the file named
 * by the PF_ReleaseCheckScriptUrl option, resolved against the page. It then registers a second
 * script built by ReleaseCheckGetScript. The data table is ignored.
 */
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AspNetPlatform.Function.OptionAccess;

namespace AspNetPlatform.Framework.Parse
{
	public class ReleaseCheck : IDataRelease
	{
		private Page releasePage;

		public ReleaseCheck(Page page)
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
			IReadOption getOption = new ConfigAccess();
			string checkScriptFile=getOption.Read("PF_ReleaseCheckScriptUrl");
			checkScriptFile=ReleasePage.ResolveUrl(checkScriptFile);
			string scriptString="<script language='javascript' src='"+checkScriptFile+"'></script>";
			// Both keys contain the page ID, so calling Release again on the same page does not
			// register either script a second time.
			this.ReleasePage.RegisterStartupScript(ReleasePage.ID+"_ReleaseCheckScript",scriptString);
			ReleaseCheckGetScript scriptCreator=new ReleaseCheckGetScript(releasePage);
			this.ReleasePage.RegisterStartupScript(ReleasePage.ID+"_ReleaseCheckData",scriptCreator.GetScript().ToString());
		}

		public void Release() {this.Release(null);}
		#endregion

	}

}
