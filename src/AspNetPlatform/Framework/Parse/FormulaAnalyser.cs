/*
 * Turns a formula with braced field names into client script that recomputes a target field. Each
 * "{name}" becomes parseFloat(document.all.name.value), and the result is assigned to the target's
 * value. The assignment runs only when every referenced field passes the IsNumber check. One
 * onblur script is emitted per reference, then one script that fires the target's events and
 * computes once.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class FormulaAnalyser
	{
		public FormulaAnalyser()
		{
		}

		public string AnalyserFormula(string attributeName,string id,string formula)
		{
			int i;
			string ret="";
			string formulaRun="";
			string resultComputer="";

			string[] formulaGet=null;
			string[] formulaSet=null;

			formulaGet=formula.Split('{');
			
			for(i=0;i<=formulaGet.Length-1;i++)
			{
				// IndexOf > 0 also skips a piece that begins with "}", such as the one produced by
				// "{}".
				if(formulaGet[i].IndexOf("}")>0)
				{
					formulaSet=formulaGet[i].Split('}');
					if(resultComputer=="")
					{
						resultComputer+=("if(" + ParseFunction.IsNumeric + "(document.all."+formulaSet[0]+".value) == true"); 
					}
					else
					{
						resultComputer+=(" && " + ParseFunction.IsNumeric + "(document.all."+formulaSet[0]+".value) == true"); 
					}
					
				}
			}
			if(resultComputer!="")
			{
				resultComputer+=")";
			}
			// E.g. formula "{a}*2" with id "t" gives "if(IsNumber(document.all.a.value) ==
			// true)document.all.t.value = parseFloat(document.all.a.value)*2"; with no braces, the
			// assignment has no guard.
			formulaRun=formula.Replace("{","parseFloat(document.all.");
			formulaRun=formulaRun.Replace("}",".value)");
			formulaRun="document.all." + id + ".value = " + 
								formulaRun;
			for(i=0;i<=formulaGet.Length-1;i++)
			{
				if(formulaGet[i].IndexOf("}")>0)
				{
					formulaSet=formulaGet[i].Split('}');

					ret=ret
						+ "<script language='javascript' event='onblur' for='"
						+ formulaSet[0] 
						+ "'>";

					ret=ret + resultComputer + formulaRun;
	
					ret+="</script>";
				}
			}

			ret+="<script language='javascript'>"
				+ "document.all." + id.ToString() + ".fireEvent('onchange');"
				+ "document.all." + id.ToString() + ".fireEvent('onblur');";

			ret += resultComputer + formulaRun;

			ret+="</script>";

			return ret;
		}
	}

}
