using System;
using System.Diagnostics;

namespace AspNetPlatform.Function.Exception
{
	/// <summary>
	/// An exception that writes when, where and what went wrong to the trace log, and carries the
	/// message to show the user.
	/// </summary>
	public class ExceptionWriteLog : ApplicationException
	{
		private string userMessage;

		/// <summary>
		/// Constructor; writes the record to the trace log.
		/// </summary>
		/// <param name="time">when it went wrong</param>
		/// <param name="className">class where it went wrong</param>
		/// <param name="methodName">method where it went wrong</param>
		/// <param name="message">what went wrong</param>
		/// <param name="userMessage">message for the user</param>
		public ExceptionWriteLog(DateTime time, string className, string methodName, string message, string userMessage) : base(message)
		{
			this.userMessage = userMessage;
			Trace.TraceError("{0:yyyy-MM-dd HH:mm:ss} {1}.{2}: {3}", time, className, methodName, message);
		}

		/// <summary>
		/// Message to show the user
		/// </summary>
		public string UserMessage
		{
			get
			{
				return userMessage;
			}
		}
	}
}
