/*
 * Holds one process-wide set of application context values in static fields exposed through static
 * properties. These cover authentication and service settings, operator and organization identity,
 * database connection details, the accounting period, client host data and display precisions.
 * Every property is a plain pass-through with no validation or notification, so the last code to
 * set a value decides what all readers see. Nothing in the class fills the values; until something
 * assigns them, strings read as string.Empty, numbers as 0 and LogType as WebForm. No locking is
 * used around any field.
 */
namespace SCM.DataEntity.Common
{
    /// <summary>
    /// 主要功能描述:       BPM系统参数信息实体
    /// </summary>
    public class BPMAppInfoEntity
    {
        /// <summary>
        /// Initialized to string.Empty rather than null, so callers can read any string property
        /// before it is set without a null check, though an empty value may still be meaningless to
        /// them.
        /// </summary>
        private static string _authenticationInfoID = string.Empty;
        private static string _webService = string.Empty;
        private static string _product = string.Empty;
        private static string _pubStr = string.Empty;
        private static string _userStr = string.Empty;

        private static string _uCode = string.Empty;
        private static string _uName = string.Empty;
        private static string _oCode = string.Empty;
        private static string _orgName = string.Empty;
        private static string _userName = string.Empty;
        private static string _loginID = string.Empty;
        private static string _userType = string.Empty;
        private static string _itemID = string.Empty;
        private static string _database = string.Empty;
        private static string _serverName = string.Empty;
        private static string _appServerName = string.Empty;
        private static string _curYear = string.Empty;
        /// <summary>
        /// Numeric context starts at 0; callers reading CurAccper receive 0 until it is assigned.
        /// </summary>
        private static int _curAccper = 0;
        private static string _pubConnectString = string.Empty;
        private static string _userConnectString = string.Empty;
        private static string _dbtype = string.Empty;
        private static string _userid = string.Empty;
        private static string _pwd = string.Empty;
        /// <summary>
        /// WebForm is the first ElogType member and therefore also the enum's default value, so
        /// this initializer matches what default(ElogType) would give.
        /// </summary>
        private static ElogType _logType = ElogType.WebForm;

        private static string _transentityCcode = string.Empty;//记录主体账簿编号
        private static string _series = string.Empty;
        /// <summary>
        /// Holds the trade edition type as a bare int; the class gives no meaning to particular
        /// values.
        /// </summary>
        private static int _tradeEditType = 0;
        private static string _userHostName = string.Empty;
        private static string _userHostAddress = string.Empty;
        private static string _physicalApplicationPath = string.Empty;
        private static string _applicationPath = string.Empty;
        /// <summary>
        /// Precision and page-size fields start at 0, which is also a valid setting, so readers
        /// cannot tell an unset precision or page size from one deliberately set to 0.
        /// </summary>
        private static int _qtyPrecision = 0;
        private static int _prcPrecision = 0;
        private static int _listPageSize = 0;
        private static int _reportPageSize = 0;
        #region 公开的静态属性
        /// <summary>
        /// 认证ID
        /// </summary>
        public static string AuthenticationInfoID
        {
            // Static accessors mean there is one value per application domain, not one per
            // BPMAppInfoEntity instance; creating an instance adds nothing.
            get
            {
                return _authenticationInfoID;
            }
            set
            {
                _authenticationInfoID = value;
            }
        }
        /// <summary>
        /// WEB服务地址
        /// </summary>
        public static string WebService
        {
            get
            {
                return _webService;
            }
            set
            {
                _webService = value;
            }
        }
        /// <summary>
        /// 产品信息ID
        /// </summary>
        public static string Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }
        /// <summary>
        /// 公共账套信息
        /// </summary>
        public static string PubStr
        {
            // PubStr and UserStr are stored apart from PubConnectString and UserConnectString;
            // setting one does not update the other.
            get { return _pubStr; }
            set { _pubStr = value; }
        }
        /// <summary>
        /// 单位账套信息
        /// </summary>
        public static string UserStr
        {
            get { return _userStr; }
            set { _userStr = value; }
        }

        /// <summary>
        /// 操作员内码
        /// </summary>
        public static string UCode
        {
            get { return _uCode; }
            set { _uCode = value; }
        }
        /// <summary>
        /// 操作员显示码
        /// </summary>
        public static string UName
        {
            get { return _uName; }
            set { _uName = value; }
        }
        /// <summary>
        /// 用户内码
        /// </summary>
        public static string OCode
        {
            get { return _oCode; }
            set { _oCode = value; }
        }
        /// <summary>
        /// 用户名称
        /// </summary>
        public static string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }
        /// <summary>
        /// 操作员姓名
        /// </summary>
        public static string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        /// <summary>
        /// 用户登陆名,系统管理
        /// </summary>
        public static string LoginID
        {
            get { return _loginID; }
            set { _loginID = value; }
        }

        /// <summary>
        /// 用户权限
        /// </summary>
        public static string UserType
        {
            get { return _userType; }
            set { _userType = value; }
        }
        /// <summary>
        /// 功能模块ID
        /// </summary>
        public static string ItemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        /// <summary>
        /// 数据库
        /// </summary>
        public static string Database
        {
            get { return _database; }
            set { _database = value; }
        }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public static string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        /// <summary>
        /// 应用服务布署名称
        /// </summary>
        public static string AppServerName
        {
            get { return _appServerName; }
            set { _appServerName = value; }
        }
        /// <summary>
        /// 年度
        /// </summary>
        public static string CurYear
        {
            // The setter is listed before the getter here; accessor order has no effect on
            // behavior.
            set { _curYear = value; }
            get { return _curYear; }
        }
        /// <summary>
        /// 会计期间
        /// </summary>
        public static int CurAccper
        {
            // Stored as int while CurYear is a string, so comparing year and period together needs
            // a conversion by the caller.
            get { return _curAccper; }
            set { _curAccper = value; }
        }

        /// <summary>
        ///公共账套连接信息
        /// </summary>
        public static string PubConnectString
        {
            // Connection strings are kept as given; nothing here builds them from Database,
            // ServerName, UserId or PWD, so those values and these strings can disagree if only
            // one side is updated.
            get { return _pubConnectString; }
            set { _pubConnectString = value; }
        }
        /// <summary>
        /// 单位账套连接信息
        /// </summary>
        public static string UserConnectString
        {
            get { return _userConnectString; }
            set { _userConnectString = value; }
        }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public static string Dbtype
        {
            // Qualifying the field with the class name reads and writes the same static field as
            // the unqualified form used elsewhere.
            get { return BPMAppInfoEntity._dbtype; }
            set { BPMAppInfoEntity._dbtype = value; }
        }

        /// <summary>
        /// 数据库登陆名
        /// </summary>
        public static string UserId
        {
            get { return _userid; }
            set { _userid = value; }
        }
        /// <summary>
        /// 数据库登陆密码
        /// </summary>
        public static string PWD
        {
            get { return _pwd; }
            set { _pwd = value; }
        }

        /// <summary>
        /// 日志类型
        /// </summary>
        public static ElogType LogType
        {
            // Unlike the other values, reading LogType before it is set yields a real member,
            // WebForm, rather than an empty marker.
            get
            {
                return _logType;
            }
            set
            {
                _logType = value;
            }
        }

        /// <summary>
        /// 主体账簿编号
        /// </summary>
        public static string TransentityCcode
        {
            // Set independently of UserStr and the other account-set values; no check ties this
            // code to the current account set.
            get { return _transentityCcode; }
            set { _transentityCcode = value; }
        }
        /// <summary>
        /// 产品系列
        /// </summary>
        public static string Series
        {
            get { return _series; }
            set { _series = value; }
        }
        /// <summary>
        /// 行业版本
        /// </summary>
        public static int TradeEditType
        {
            get { return _tradeEditType; }
            set { _tradeEditType = value; }
        }
        /// <summary>
        /// 客户端机器名
        /// </summary>
        public static string UserHostName
        {
            // Client host name and address are separate fields with no consistency check between
            // them.
            get { return _userHostName; }
            set { _userHostName = value; }
        }
        /// <summary>
        /// 客户端地址
        /// </summary>
        public static string UserHostAddress
        {
            get { return _userHostAddress; }
            set { _userHostAddress = value; }
        }
        /// <summary>
        /// Web应用物理路径
        /// </summary>
        public static string PhysicalApplicationPath
        {
            // The physical and virtual application paths are stored independently; nothing here
            // derives one from the other or normalizes trailing separators.
            get { return _physicalApplicationPath; }
            set { _physicalApplicationPath = value; }
        }
        /// <summary>
        /// Web应用虚拟路径
        /// </summary>
        public static string ApplicationPath
        {
            get { return _applicationPath; }
            set { _applicationPath = value; }
        }
        /// <summary>
        /// 数量精度
        /// </summary>
        public static int QtyPrecision
        {
            get { return _qtyPrecision; }
            set { _qtyPrecision = value; }
        }
        /// <summary>
        /// 单价精度
        /// </summary>
        public static int PrcPrecision
        {
            get { return _prcPrecision; }
            set { _prcPrecision = value; }
        }
        /// <summary>
        /// 列表每页行数
        /// </summary>
        public static int ListPageSize
        {
            // ListPageSize and ReportPageSize are separate; setting the list size leaves report
            // paging untouched.
            get { return _listPageSize; }
            set { _listPageSize = value; }
        }
        /// <summary>
        /// 报表每页行数
        /// </summary>
        public static int ReportPageSize
        {
            get { return _reportPageSize; }
            set { _reportPageSize = value; }
        }
        #endregion

        /// <summary>
        /// 日志类型
        /// </summary>
        public enum ElogType
        {
            /// <summary>
            /// 网页版
            /// </summary>
            WebForm,
            /// <summary>
            /// windows
            /// </summary>
            Winform
        }
    }
}
