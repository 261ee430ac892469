/*
 * Writes a released value by delegating to the control's own IDataReleaseDefine.SetValue; a
 * control without that interface makes the cast throw.
 */
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	public class ControlReleaseDefine : IControlRelease
	{
		public ControlReleaseDefine()
		{
		}

		#region IControlRelease 成员

		public void SetRelease(string releaseName, string releaseValue, Control control)
		{
			((IDataReleaseDefine)control).SetValue(releaseName, releaseValue, control);
		}

		#endregion
	}
}
