/*
 * Builds client script for a TextBox formula. It reads the Formula attribute and, when it is
 * present, has FormulaAnalyser turn the attribute name, the control's ClientID and the formula
 * text into script.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AspNetPlatform.Framework.Parse
{
	public class FormulaTextBox : IFormula
	{
		public FormulaTextBox()
		{	
		}

		public string FormulaRelease(System.Web.UI.Control control)
		{
			string formulaAttribute, objID;
			string formulaString = null;



			TextBox objTextbox = (TextBox) control;
			formulaAttribute = ParseAttributes.Formula.ToString();
			// ClientID is the id the element carries in the rendered HTML, which is what client
			// script can find.
			objID = objTextbox.ClientID.ToString();
			if ( objTextbox.Attributes[formulaAttribute] != null )
			{
				formulaString = objTextbox.Attributes[formulaAttribute].ToString();
			}
			else
			{
				// Without the attribute null is returned, and ReleaseFormulaJS then registers
				// nothing for this control.
				return null;
			}
			FormulaAnalyser analyser = new FormulaAnalyser();
			string clientScript = analyser.AnalyserFormula(formulaAttribute, objID, formulaString);
			
			return clientScript;
		}
	}
}
