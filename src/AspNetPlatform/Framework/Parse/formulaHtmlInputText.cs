/*
 * Produces formula script for an HTML text input. It reads the Formula attribute and passes it to
 * FormulaAnalyser, with the control's ClientID as the target. Inputs without the attribute yield
 * null.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class FormulaHtmlInputText:IFormula
	{
		public FormulaHtmlInputText()
		{
		}

		public string FormulaRelease(Control control)
		{
			string formulaAttribute;
			string formulaControlID;
			string formulaString=null;
			string formulaScript;

			HtmlInputText htmlinputcontrol=(HtmlInputText)control;
			formulaAttribute=ParseAttributes.Formula.ToString();
			// ClientID is the ID the element carries in rendered HTML, which the generated
			// document.all references need.
			formulaControlID=htmlinputcontrol.ClientID.ToString();
			if(htmlinputcontrol.Attributes[formulaAttribute] != null)
			{
				formulaString=htmlinputcontrol.Attributes[formulaAttribute].ToString();
			}
			else
			{
				return null;
			}
			FormulaAnalyser formulaAnalyser=new FormulaAnalyser();
			formulaScript=formulaAnalyser.AnalyserFormula(
							formulaAttribute
							,formulaControlID
							,formulaString);

			return ( formulaScript );
		}
	}

}
