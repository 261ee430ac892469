/*
 * Names of client-side script functions that generated script calls, such as the numeric check.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspNetPlatform.Function.Text;

namespace AspNetPlatform.Framework.Parse
{
	public class ParseFunction
	{
		public static string IsNumeric{get {return "IsNumber";}}
		public static string IsDate{get {return "IsDateTime";}}
	}

}
