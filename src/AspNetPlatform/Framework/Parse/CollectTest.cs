/*
 * Supplies a fixed collection of three pairs, name1 to name3 with value1 to value3, without
 * reading any page or string.
 */
using System.Collections.Specialized;

namespace AspNetPlatform.Framework.Parse
{
	public class CollectTest : IDataCollect
	{
		public CollectTest()
		{
		}

		#region IDataCollect 成员

		public NameValueCollection Collect()
		{
			NameValueCollection nameValue = new NameValueCollection();
			nameValue.Add("name1", "value1");
			nameValue.Add("name2", "value2");
			nameValue.Add("name3", "value3");
			return nameValue;
		}

		#endregion
	}
}
