/*
 * Collector that yields no parameters: Collect returns null rather than an empty collection.
 */
using System.Collections.Specialized;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class CollectNothing : IDataCollect
	{
		public CollectNothing()
		{
		}

		#region IDataCollect 成员

		public NameValueCollection Collect()
		{
			return null;
		}

		#endregion
	}

}
