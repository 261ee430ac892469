using System;
using System.Diagnostics;

namespace AspNetPlatform.Function.Exception
{
	/// <summary>
	/// An exception that records when, where and what went wrong, writes that to the trace log,
	/// and carries the message to show the user.
	/// </summary>
	public class ExceptionWriteLog : ApplicationException
	{
		private DateTime time;
		private string className;
		private string methodName;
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
			this.time = time;
			this.className = className;
			this.methodName = methodName;
			this.userMessage = userMessage;
			Trace.TraceError("{0:yyyy-MM-dd HH:mm:ss} {1}.{2}: {3}", time, className, methodName, message);
		}

		/// <summary>
		/// When it went wrong
		/// </summary>
		public DateTime Time
		{
			get
			{
				return time;
			}
		}

		/// <summary>
		/// Class where it went wrong
		/// </summary>
		public string ClassName
		{
			get
			{
				return className;
			}
		}

		/// <summary>
		/// Method where it went wrong
		/// </summary>
		public string MethodName
		{
			get
			{
				return methodName;
			}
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
