/*
 * Attribute names the parse layer looks for on controls. IsString, IsDate and IsTime make
 * collected values quoted, and Formula holds a calculated-field formula.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AspNetPlatform.Framework.Parse
{
	public class ParseAttributes
	{
		public static string IsString {get {return "IsString";}}
		public static string IsRequired {get {return "IsRequired";}}
		public static string Formula {get {return "Formula";}}
		public static string Check {get {return "Check";}}
		public static string IsDate {get {return "IsDate";}}
		public static string IsTime {get {return "IsTime";}}
	}
}
