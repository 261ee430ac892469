/*
 * Chooses the formula handler for a control: FormulaHtmlInputText for HTML text inputs,
 * FormulaTextBox for TextBox controls, and null for anything else, which callers must check for.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AspNetPlatform.Framework.Parse
{
	public class FormulaCreator
	{
		public FormulaCreator()
		{
		}
		public static IFormula CreateFormula(Control control)
		{
			
			IFormula formula;			
			if (control is HtmlInputText)
			{
				 formula = new FormulaHtmlInputText();
			}
			else if (control is TextBox)
			{
				formula = new FormulaTextBox();
			}
			else
			{
				formula = null;
			}

			return formula;
		}
	}
}
