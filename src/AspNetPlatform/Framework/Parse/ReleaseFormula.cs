using System.Data;
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// ReleaseFormula.
	/// </summary>
	public class ReleaseFormula : IDataRelease
	{
		private Page releasePage;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="page">the page to release to</param>
		public ReleaseFormula(Page page)
		{
			ReleasePage = page;
		}

		/// <summary>
		/// Gets or sets the page to release to
		/// </summary>
		public Page ReleasePage
		{
			set
			{
				releasePage = value;
			}
			get
			{
				return releasePage;
			}
		}
		
		/// <summary>
		/// Do the release. Release formula to the given page
		/// </summary>
		/// <param name="dataSource">Not used in this function</param>
		public void Release(DataTable dataSource)
		{
			// One register per call gathers every control's scripts before anything reaches the
			// page.
			FormulaScriptsRegister register = new FormulaScriptsRegister(ReleasePage);

			// Starts from the page's top-level controls. WriteFormula recurses, so the whole
			// control tree is covered.
			foreach (Control ctl in ReleasePage.Controls)
			{
				WriteFormula(ctl, register);
			}
			
			// This must run after the traversal, because the register only accumulates until then.
			register.RegisterToPage();
		}

		/// <summary>
		/// Do the release
		/// </summary>
		public void Release()
		{
			// The data source is not used by this release.
			Release(null);
		}

		private void WriteFormula(Control control, FormulaScriptsRegister register)
		{
			FormulaReleaser releaser = new FormulaReleaser(control, register);
			// Every control gets a releaser. Those without a formula return at once.
			releaser.Release();

			if (control.HasControls())
			{
				foreach (Control ctl in control.Controls)
				{
					WriteFormula(ctl, register);
				}
			}
		}
	}
}
