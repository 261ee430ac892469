/*
 * Holds process-wide settings as static members: fixed codes and counts, paths built from the
 * application base folder, and values read from appSettings. ConnString calls GetConnString, which
 * parses the ConnectionString setting into m_htConnectionString once. ConnString then joins the
 * stored pairs again on every read. The CurrentVersion setter saves the new value to the
 * configuration file and refreshes the appSettings section.
 */
using System;
using System.Configuration;
using System.Collections;

using Telnoto.iEQM.Common;

namespace Telnoto.iEQM.Framework
{
	public class SystemContext
	{
        public static int m_SystemType = 2;
        public static int m_systemTypeGrowCase = 2;
        public static int m_SubSystemType = -1;

		/// <summary>
		/// The paths below are joined by plain concatenation, so they depend on this value ending
		/// with a separator.
		/// </summary>
		public static string strAppPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
		/// <summary>
		/// Static fields are initialized in textual order, so strAppPath is already set here;
		/// moving this line above it would make the path just "Log".
		/// </summary>
		public static string strLogPath = SystemContext.strAppPath + "Log";


		public static string m_strFunctionMenu_Process = AppDomain.CurrentDomain.SetupInformation.ApplicationBase+"FuncMenu_Process.xml";
		public static string m_strFunctionMenu_Grow = AppDomain.CurrentDomain.SetupInformation.ApplicationBase+"FuncMenu_Grow.xml";

		public static string m_strBureauCode = "440100";
        public static string m_strOrganizationCode = "999999";
        public static string m_strCorpShortName="测试企业";

        public static int m_numCount = 3;
		/// <summary>
		/// Used by GetBeforeDate as the number of days to go back.
		/// </summary>
		public static double m_iIntervalDate = 7;

		public static AccountData SysAccount;


        //获取唯一的标识符，用于文件的唯一保存。
        public static string CreateOrgCode_Guid()
        {
            // The "N" form has 32 hex digits and Substring(12) keeps the last 20. With the default
            // code "999999", the result is 6 + 3 + 20 = 29 characters.
            return m_strOrganizationCode + "000" + Guid.NewGuid().ToString("N").Substring(12);
        }

        /// <summary>
        /// 获取记录搜索的默认起始日期
        /// </summary>
        /// <returns>记录搜索的起始日期</returns>
        public static DateTime GetBeforeDate()
        {
            // With 7, this returns the moment seven days before now, time of day included.
            return DateTime.Now.AddDays(m_iIntervalDate * -1);
        }

		public SystemContext()
		{
		}

 

		/// <summary>
		/// 应用程序名称
		/// </summary>
		public static string AppCaption
		{
			get{ return "企业质量管理系统";}
		}

		/// <summary>
		/// 当前版本
		/// </summary>
		public static string CurrentVersion
		{
			get
			{
                // Returns null when the key is absent from appSettings.
                return ConfigurationSettings.AppSettings.Get("CurrentVersion");
			}

			set
			{
				// The loaded settings are read-only, so the value is saved to the configuration file
				// and the section read again.
				Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				// Removing first makes sure the Add below leaves one entry holding only the new
				// value.
				config.AppSettings.Settings.Remove("CurrentVersion");
				config.AppSettings.Settings.Add("CurrentVersion", value);
				// Writes the executable's .config file, so that file must be writable.
				config.Save();
				ConfigurationManager.RefreshSection("appSettings");
			}
		}

		/// <summary>
		/// 功能菜单XML文件
		/// </summary>
		public static string FuncMenuXml
		{
			get{ return ConfigurationSettings.AppSettings.Get("FuncMenuXml");}

		}

        private string currentVersion;

        public static string ConnString
        {
            get
            {
                // Parses the setting on the first read only; later reads reuse the table.
                GetConnString();
               
                string strResult = "";
          
                // Hashtable order is unspecified, so pairs may come out in a different order than
                // in the setting.
                IEnumerator ie = m_htConnectionString.GetEnumerator();

                while (ie.MoveNext()&&ie.Current != null)
                {
                    DictionaryEntry de = (DictionaryEntry)ie.Current;
                    // For "Provider=P;Data Source=db;User ID=u", the result holds "data
                    // source=db;" and "user id=u;", each pair ending with ';'.
                    strResult = strResult + de.Key.ToString() + "=" + de.Value.ToString() + ";";
                }

                return strResult;
            }
        }

        /// <summary>
        /// Keys are lower-cased. Clearing this table makes the next ConnString read parse the
        /// setting again.
        /// </summary>
        public static Hashtable m_htConnectionString = new Hashtable();
     
         /// <summary>
        /// 根据配置文件获取数据库的连接字符串
        /// </summary>
        public static void GetConnString()
        {
            // Once the table is filled, later changes to the setting are not seen. If parsing
            // leaves it empty, the setting is parsed again on every call.
            if (m_htConnectionString.Count != 0)
                return;

            // Only the keys are lowered; values, passwords included, keep their case.
            string strWebConn = ConfigurationSettings.AppSettings.Get("ConnectionString");

            //获取连字字符串的每一项
            string[] str1 = strWebConn.Split(new char[] { ';' });

            foreach (string item in str1)
            {
                // Skips empty parts, such as the one after a trailing ';'.
                if (item.Trim() == "")
                    continue;

                // A value may hold '=', so only the first one splits; a duplicate key throws from Add.
                string[] str2 = item.Trim().Split(new char[] { '=' }, 2);

                // Each non-empty part must contain '=', or str2[1] throws
                // IndexOutOfRangeException.
                m_htConnectionString.Add(str2[0].Trim().ToLower(), str2[1].Trim());
            }

            //删除Provider项－最后的连接字符串不需要该项了
            m_htConnectionString.Remove("provider");
        }

        /// <summary>
        /// 是否允许进出货质量单位录入工厂信息
        /// </summary>
        public static string AllowInputOutputControlForm
        {
            get
            {
                // Returns the raw setting text, or null if it is missing; it is not parsed.
                return ConfigurationSettings.AppSettings.Get("AllowInputOutputControlForm");
            }
        }
	}
}
