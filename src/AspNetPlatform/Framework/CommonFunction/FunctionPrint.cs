/*
 * Declares an empty FunctionPrint type with only a parameterless constructor.
 */
using AspNetPlatform.Framework.DataAccess;

namespace AspNetPlatform.Framework.CommonFunction
{
	public class FunctionPrint
	{
		public FunctionPrint()
		{
		}
	}
}
