/*
 * Delegates collection to the control itself; a control that does not implement IDataCollectDefine
 * makes the cast throw InvalidCastException.
 */
using System.Collections.Specialized;
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlCollectTableDetail : IControlCollect
	{
		public ControlCollectTableDetail()
		{
		}

		#region IControlCollect 成员

		public NameValueCollection GetNameValueCollection(Control control)
		{
			return ((IDataCollectDefine)control).GetCollect();
		}

		#endregion
	}
}
