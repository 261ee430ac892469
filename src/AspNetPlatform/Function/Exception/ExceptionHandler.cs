using System.Web.UI;

namespace AspNetPlatform.Function.Exception
{
	/// <summary>
	/// Shows the user an error on the page as an alert instead of letting it fail the request.
	/// </summary>
	public class ExceptionHandler
	{
		/// <summary>
		/// Registers the alert on the page: the user message of an ExceptionWriteLog, otherwise the
		/// exception's own message.
		/// </summary>
		/// <param name="err">the error</param>
		/// <param name="page">page to show it on</param>
		public ExceptionHandler(System.Exception err, Page page)
		{
			ExceptionWriteLog logged = err as ExceptionWriteLog;
			string message = logged != null ? logged.UserMessage : err.Message;
			string encodedMessage = message == null ? "" : message.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/");
			page.RegisterStartupScript("ExceptionHandlerScript", "<script language='javascript'>alert('" + encodedMessage + "')</script>");
		}
	}
}
