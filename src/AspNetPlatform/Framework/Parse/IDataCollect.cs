/*
 * Contract for a source of name-value pairs read by Entrance.GetParams.
 */
using System.Collections.Specialized; 
namespace AspNetPlatform.Framework.Parse
{
	public interface IDataCollect
	{	
		NameValueCollection Collect();  
	}
}
