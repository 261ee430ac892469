/*
 * Contract for an operation run by calling Execute, with no arguments and no result.
 */
namespace AspNetPlatform.Framework.DataAccess
{
	public interface IFunction
	{
		void Execute();
	}
}
