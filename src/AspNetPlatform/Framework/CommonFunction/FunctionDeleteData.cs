/*
 * Configures a delete action. Its entrance collects page fields named either by a function sign or
 * by control IDs. Its exit shows a message, refreshes the parent window and closes the current
 * window. The page and strings are stored through the properties at construction and read later,
 * when CreateEntrance and CreateExit are called.
 */
using System.Web.UI;

using AspNetPlatform.Framework.Parse;

namespace AspNetPlatform.Framework.CommonFunction
{
	public class FunctionDeleteData : CommonFunctionBase
	{
		private Page  collectReleasePage;
		private string controlIDs;
		private string functionSign;
		private string message;

		public FunctionDeleteData(Page page, string controlIDs, string funcSign, string message)
		{
			CollectReleasePage = page;
			ControlIDs = controlIDs	; 
			FunctionSign = funcSign;
			Message = message;
		}


		public Page CollectReleasePage
		{
			get
			{
				return collectReleasePage;
			}
			set
			{
				collectReleasePage = value;
			}
		}

		public string ControlIDs
		{
			get
			{
				return controlIDs;
			}
			set
			{
				controlIDs = value;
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
			// A non-null ControlIDs overwrites the stored function sign, so the collector receives
			// the control IDs and FunctionSign returns that same value afterwards.
			if (controlIDs!=null)
			{
				functionSign=controlIDs;
			}
			
			Entrance entrance = new Entrance();
			entrance.Add(new CollectPageField(collectReleasePage, functionSign));
			return entrance;
		}

		public override IExit CreateExit()
		{
			Exit exit = new Exit();
			// Source index -1 makes Exit hand each of these releasers a null table, so this exit
			// needs no tables in the data set it is executed with.
			exit.Add(new ReleaseMessage(collectReleasePage, message), -1);
			exit.Add(new ReleaseRefreshParent(collectReleasePage),-1);
			exit.Add(new ReleaseCloseWindow(collectReleasePage),-1);
			return exit;
		}
	}
}
