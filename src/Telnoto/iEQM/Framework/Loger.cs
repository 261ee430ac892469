/*
 * Writes timestamped lines to per-key log files in the log folder, keeping one open writer per key
 * for the life of the process. LogManager caches each Loger in a static dictionary, and GetLoger
 * creates one only when its key is missing. ErrorLoger and TransLoger add the day to the key, so
 * each new day brings a new key, a new Loger and a new file. The shown code never removes Logers
 * from the cache, so earlier days' writers stay open.
 */
using System;
using System.IO;
using System.Text;

namespace Telnoto.iEQM.Framework
{
	/// <summary>
	/// 日志
	/// </summary>
	public class Loger : IDisposable
	{
		public const string	LOGEXT	= ".log";
		public const string TAB_SEQ	= "\t";
        /// <summary>
        /// Opened by the constructor and held open until Dispose.
        /// </summary>
        private StreamWriter _writer;
        public Loger(string strKey)
        {
            // For key "Error" plus the day, this gives "Error<day>.log" inside
            // SystemContext.strLogPath. That folder must already exist, because the StreamWriter
            // constructor does not create it.
            string strFile = Path.Combine(SystemContext.strLogPath, strKey + LOGEXT);

            // Append mode keeps what earlier runs wrote. Encoding.Unicode writes UTF-16, so
            // readers must decode the file that way.
            _writer = new StreamWriter(strFile, true, System.Text.Encoding.Unicode);
            // Every WriteLine reaches the file at once, so lines already written survive if the
            // process ends without Dispose.
            _writer.AutoFlush = true;
        }

        public void Dispose()
        {
            if (_writer != null)
                _writer.Close();
        }

        /// <summary>
        /// Writes one line of time, action name and content, separated by tabs; for example, Login
        /// with "user1" gives "&lt;time&gt;\tLogin\tuser1".
        /// </summary>
        public void LogTrans(ActionType type, string strContent)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Append(TAB_SEQ);
            sb.Append(type.ToString());
            sb.Append(TAB_SEQ);
            sb.Append(strContent);

            _writer.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Writes three lines: the time, then the source and message joined by a tab, then the
        /// stack trace.
        /// </summary>
        public void LogError(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            _writer.WriteLine(sb.ToString());
            _writer.WriteLine(ex.Source + TAB_SEQ + ex.Message);
            _writer.WriteLine(ex.StackTrace);
        }

        /// <summary>
        /// Writes the text as given, with no timestamp.
        /// </summary>
        public void LogLine(string strLine)
        {
            _writer.WriteLine(strLine);
        }
	}


	public class LogManager
	{
		/// <summary>
		/// The false argument makes key lookups case-sensitive, so "Error" and "error" name
		/// different Logers.
		/// </summary>
		private static System.Collections.Specialized.HybridDictionary _list;

		public LogManager()
		{
		}

		static LogManager()
		{
			_list = new System.Collections.Specialized.HybridDictionary(false);
		}


		/// <summary>
		/// Returns the cached Loger for the key, or creates it, which opens its file, and then
		/// caches it.
		/// </summary>
		public static Loger GetLoger(string strKey)
		{
			Loger loger = FindLoger(strKey);
			if (loger == null)
			{
				loger = new Loger(strKey);
				_list.Add(strKey, loger);
			}
			return loger;
		}
		

		public static Loger ErrorLoger
		{			
			get 
			{ 
				// The key carries the date, so a new file starts each day; its form is fixed, since a
				// culture's short date may hold '/', which no file name can.
				string strKey = "Error" + DateTime.Now.ToString("yyyy-MM-dd"); 
				return LogManager.GetLoger(strKey); 
			}
		}

		public static Loger TransLoger
		{			
			get 
			{ 
				string strKey = "Trans" + DateTime.Now.ToString("yyyy-MM-dd"); 
				return LogManager.GetLoger(strKey); 
			}
		}


		private static Loger FindLoger(string strKey)
		{
			// The indexer yields null for a missing key, and casting null leaves null, which tells
			// GetLoger to create one.
			return (Loger)_list[strKey];
		}
	}

}
