/*
 * Registers formula script for every control on a page that has a formula. The data table passed
 * to Release is ignored, so any source index works, including -1.
 */
using System.Data;
using System.Web.UI;

using AspNetPlatform.Framework.WebUI;

namespace AspNetPlatform.Framework.Parse
{
	public class ReleaseFormulaJS : IDataRelease
	{
		private Page releasePage;

		public ReleaseFormulaJS(Page page)
		{
			ReleasePage = page;
		}



		public Page ReleasePage
		{
			get
			{
				return releasePage;
			}
			set
			{
				releasePage = value;
			}
		}

		public  void Release(DataTable dataSource)
		{	
			WriteFormula(ReleasePage);

		}

		public void Release()
		{
			Release(null);
		}


		private void WriteFormula(Control control)
		{
			// Walks the control tree depth first from the given control, recursing into every
			// control that has children.
			foreach(Control c in control.Controls)
			{
				IFormula formula = FormulaCreator.CreateFormula(c);
				if ( formula != null )
				{
					string clientScript = formula.FormulaRelease(c);
					if ( (clientScript != null) && (clientScript.Length > 0))
					{
						// The key includes the control's ClientID, so each control gets its own
						// startup script; ASP.NET ignores a second registration under the same
						// key.
						this.ReleasePage.RegisterStartupScript("PF_FormulaStartupScript" + c.ClientID, clientScript);
					}
				}


				if (c.HasControls())
				{
					WriteFormula(c);
				}
			}
		}
	}
}
