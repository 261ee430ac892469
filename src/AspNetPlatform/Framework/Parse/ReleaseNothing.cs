/*
 * Does nothing on release, for a caller or Exit slot that needs an IDataRelease but has nothing to
 * publish.
 */
using System.Data;
using System.Web.UI;

using AspNetPlatform.Framework.Parse;

namespace AspNetPlatform.Framework.Parse
{
	public class ReleaseNothing : IDataRelease
	{
		public ReleaseNothing()
		{
		}

		#region IDataRelease 成员

		public void Release(DataTable dataSource)
		{
		}

		public void Release()
		{
			Release(null);
		}

		#endregion
	}
}
