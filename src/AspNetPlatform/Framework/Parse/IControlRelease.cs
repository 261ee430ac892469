/*
 * Contract for writing a named value into a matching control.
 */
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{	
	public interface IControlRelease
	{
		void SetRelease(string releaseName,string releaseValue,Control control);
		
	}
}
