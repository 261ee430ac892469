/*
 * Configures a save action. Its entrance collects the page's fields for the given function sign.
 * Its exit refreshes the parent, shows the message and redirects to Url, in that order.
 */
using System.Web.UI;

using AspNetPlatform.Framework.Parse;

namespace AspNetPlatform.Framework.CommonFunction
{
	public class FunctionSaveData : CommonFunctionBase
	{
		private Page  collectPage;
		private string url;
		private string functionSign;
		private string message;

		public FunctionSaveData(Page page, string url, string funcSign, string message)
		{
			CollectPage		= page;
			Url				= url;
			FunctionSign	= funcSign;
			Message			= message;
		}

		public Page CollectPage
		{
			get
			{
				return collectPage;
			}
			set
			{
				collectPage = value;
			}
		}

		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}

		public string FunctionSign
		{
			get
			{
				return functionSign;
			}
			set
			{
				functionSign = value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		public override IEntrance CreateEntrance()
		{
			Entrance entrance = new Entrance();
			entrance.Add(new CollectPageField(collectPage, functionSign));
			return entrance;
		}

		public override IExit CreateExit()
		{
			Exit exit = new Exit();
			// Add without an index gives source index 0, so each of these releasers is handed the
			// first table of the data set passed to Exit.Execute, which must then hold at least
			// one table.
			exit.Add(new ReleaseRefreshParent(CollectPage));
			exit.Add(new ReleaseMessage(collectPage, message));
			exit.Add(new ReleaseRedirect(collectPage, url, new DataSourceAnalyserRow()));
			return exit;
		}
	}
}
