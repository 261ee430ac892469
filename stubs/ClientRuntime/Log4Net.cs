// Stand-in for the client runtime's logging library (NG.Log.Log4Net): a logger factory and a
// logger that hand every message on to log4net.
using System;
using System.Configuration;
using System.Xml;
using log4net;
using log4net.Config;

namespace NG.Log.Log4Net
{
    public interface ILogger
    {
        void Info(string message);
    }

    public class Log4NetLoggerFactory
    {
        private static readonly object configureLock = new object();
        private static bool configured;

        /// <summary>
        /// The logger is named "category.TypeFullName", so the program's log4net section can route
        /// a category (for example "Winform") to its own appender. log4net is configured once from
        /// the log4net section of the program's config file; without one nothing is written.
        /// </summary>
        public ILogger CreateLogger(Type type, string category)
        {
            lock (configureLock)
            {
                if (!configured)
                {
                    XmlElement section = ConfigurationManager.GetSection("log4net") as XmlElement;
                    if (section != null) XmlConfigurator.Configure(section);
                    configured = true;
                }
            }
            return new Log4NetLogger(LogManager.GetLogger(category + "." + type.FullName));
        }
    }

    internal class Log4NetLogger : ILogger
    {
        private readonly ILog log;

        public Log4NetLogger(ILog log)
        {
            this.log = log;
        }

        public void Info(string message)
        {
            log.Info(message);
        }
    }
}
