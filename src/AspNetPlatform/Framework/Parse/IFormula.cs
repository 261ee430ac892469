/*
 * Contract for computing a formula result as text from a control.
 */
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	//公式计算
	public interface IFormula
	{
		string FormulaRelease(Control control);
	}
}
