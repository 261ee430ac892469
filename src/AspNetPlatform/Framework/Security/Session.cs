/*
 * Stores named objects in the page's ASP.NET session state. Each save also sets the session
 * timeout to TIMEOUT, which is 300 minutes because Timeout is counted in minutes. ClearObject
 * without a name empties the whole session, not just the entries saved here.
 */
using System.Web.UI;

namespace AspNetPlatform.Framework.Security
{
	public class Session:AspNetPlatform.Framework.Security.IStorage
	{
		private const int TIMEOUT=300;
		private Page targetPage;
		public Session(Page targetPage)
		{
			this.targetPage=targetPage;
		}
		public void SaveObject(string objName,object objToSave)
		{
			targetPage.Session[objName]=objToSave;
			targetPage.Session.Timeout=TIMEOUT;
		}
		public object LoadObject(string objName)
		{
			return targetPage.Session[objName];
		}
		public void ClearObject()
		{
			targetPage.Session.Clear();
		}
		public void ClearObject(string objName)
		{
			targetPage.Session.Remove(objName);
		}
	}
}
