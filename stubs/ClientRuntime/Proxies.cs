// Stand-in for the application server's facades that the client calls through proxies: page and
// suite rights and installed modules (i6.Common.Proxy.WinClientService), the business log
// (i6.Common.Facade.BusinessLogFacadeProxy) and the client language registry
// (i6.BusinessFacade.Common.CommonFacadeProxy). They do the server's work on the row files of the
// data folder (NG.Windows.Runtime.RuntimeData).
namespace i6.Common.Proxy
{
    using System.Data;
    using NG.Windows.Runtime;

    public class WinClientService
    {
        /// <summary>Every page right under control: PageRights.xml (pagename, funcname).</summary>
        public DataTable GetAllPageRights()
        {
            return RuntimeData.ReadTable("PageRights.xml", "pagename", "funcname");
        }

        /// <summary>The rights of one login in one organisation: UserPageRights.xml.</summary>
        public DataTable GetUserPageRights(string oCode, string loginID)
        {
            DataTable all = RuntimeData.ReadTable("UserPageRights.xml", "ocode", "loginid", "pagename", "funcname");
            DataTable rights = new DataTable("UserPageRights");
            rights.Columns.Add("pagename", typeof(string));
            rights.Columns.Add("funcname", typeof(string));
            foreach (DataRow row in all.Rows)
            {
                if (row["ocode"].ToString() == oCode && row["loginid"].ToString() == loginID)
                    rights.Rows.Add(row["pagename"], row["funcname"]);
            }
            return rights;
        }

        /// <summary>The suites (modules) the users have rights to: SuiteRights.xml (moduleno).</summary>
        public DataTable GetUserSuitRightsInfo()
        {
            return RuntimeData.ReadTable("SuiteRights.xml", "moduleno");
        }

        /// <summary>Whether InstalledModules.xml lists the module for the product.</summary>
        public bool IsModuleInstalled(string product, string moduleNo)
        {
            foreach (DataRow row in RuntimeData.ReadTable("InstalledModules.xml", "product", "moduleno").Rows)
            {
                if (row["product"].ToString() == product && row["moduleno"].ToString() == moduleNo) return true;
            }
            return false;
        }
    }
}

namespace i6.Common.Facade
{
    using System;
    using System.Data;
    using NG.Windows.Forms;
    using NG.Windows.Runtime;

    /// <summary>
    /// The business log: BusinessLog.xml rows (escode, memo, loginid, logtime), written for the
    /// session's login (NGForm.LogID); event names from EventCodes.xml (escode, esname).
    /// </summary>
    public class BusinessLogFacadeProxy
    {
        private const string LogFile = "BusinessLog.xml";

        /// <summary>
        /// The server runs the text as SQL on its log table; the stand-in takes what follows its
        /// first " where " as a row filter over escode, esname, memo, loginid and logtime.
        /// </summary>
        public DataView GetSysLogDv(string ASql)
        {
            DataTable table = ReadLog();
            table.Columns.Add("esname", typeof(string));
            foreach (DataRow row in table.Rows) row["esname"] = GetEsName(row["escode"].ToString());

            DataView view = new DataView(table);
            int where = ASql.ToLower().IndexOf(" where ");
            if (where >= 0) view.RowFilter = ASql.Substring(where + 7);
            return view;
        }

        public bool InsertSysLogOne(int AEsCode, string AMemo)
        {
            return Insert(AEsCode.ToString(), AMemo);
        }

        public bool InsertSysLogTwo(string AEsCode)
        {
            return Insert(AEsCode, string.Empty);
        }

        public bool InsertSysLogThree(string AEsCode, string AMemo)
        {
            return Insert(AEsCode, AMemo);
        }

        /// <summary>Removes the rows of a login.</summary>
        public bool DeleteSysLog(string AEsCode)
        {
            DataTable table = ReadLog();
            foreach (DataRow row in table.Select("loginid = '" + AEsCode.Replace("'", "''") + "'")) row.Delete();
            table.AcceptChanges();
            RuntimeData.WriteTable(LogFile, "log", table);
            return true;
        }

        /// <summary>The name of an event code, or an empty string for an unknown code.</summary>
        public string GetEsName(string AEsCode)
        {
            foreach (DataRow row in RuntimeData.ReadTable("EventCodes.xml", "escode", "esname").Rows)
            {
                if (row["escode"].ToString() == AEsCode) return row["esname"].ToString();
            }
            return string.Empty;
        }

        private DataTable ReadLog()
        {
            return RuntimeData.ReadTable(LogFile, "escode", "memo", "loginid", "logtime");
        }

        private bool Insert(string esCode, string memo)
        {
            DataTable table = ReadLog();
            table.Rows.Add(esCode, memo, NGForm.LogID, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            RuntimeData.WriteTable(LogFile, "log", table);
            return true;
        }
    }
}

namespace i6.BusinessFacade.Common
{
    using System.Data;
    using NG.UP.Kernel.Client;
    using NG.Windows.Runtime;

    /// <summary>
    /// The languages the clients use, by session: ClientLanguages.xml (sessionid, tag).
    /// </summary>
    public class CommonFacadeProxy
    {
        private const string LanguageFile = "ClientLanguages.xml";

        /// <summary>
        /// operation "0" registers the language tag for the session (KernelProxyClient.SessionID),
        /// "1" removes it.
        /// </summary>
        public void SetLanguageInof(string languageTag, string operation)
        {
            DataTable table = RuntimeData.ReadTable(LanguageFile, "sessionid", "tag");
            string sessionID = KernelProxyClient.SessionID;
            foreach (DataRow row in table.Select())
            {
                if (row["sessionid"].ToString() == sessionID && row["tag"].ToString() == languageTag) row.Delete();
            }
            if (operation == "0") table.Rows.Add(sessionID, languageTag);
            table.AcceptChanges();
            RuntimeData.WriteTable(LanguageFile, "language", table);
        }
    }
}
