// Stand-in for the client runtime's form library (NG.Windows.Forms, NG.Windows.Forms.Controls):
// the base form of business forms with the session values, and the edit masks of its controls.
namespace NG.Windows.Forms
{
    public class NGForm : System.Windows.Forms.Form
    {
        private static string oCode;
        private static string logID;
        private static string userType;
        private string rightFuncName;

        /// <summary>Organisation code of the session, shared by all business forms.</summary>
        public static string OCode
        {
            get { return oCode; }
            set { oCode = value; }
        }

        /// <summary>Login ID of the session.</summary>
        public static string LogID
        {
            get { return logID; }
            set { logID = value; }
        }

        /// <summary>User type of the session.</summary>
        public static string UserType
        {
            get { return userType; }
            set { userType = value; }
        }

        /// <summary>The right (function) name this form was opened under.</summary>
        public string RightFuncName
        {
            get { return rightFuncName; }
            set { rightFuncName = value; }
        }
    }
}

namespace NG.Windows.Forms.Controls
{
    /// <summary>
    /// The number masks the runtime's controls show prices, quantities and money with (while
    /// editing and without focus), and whether the day's working log starts at the end of last
    /// month. Those controls are not part of this stand-in, so nothing keeps the values.
    /// </summary>
    public static class ControlInfo
    {
        public static bool IsWork { set { } }

        public static void SetPriceMask(string mask) { }
        public static void SetQuantityMask(string mask) { }
        public static void SetMoneyMask(string mask) { }
        public static void SetPriceMaskNoFocus(string mask) { }
        public static void SetQuantityMaskNoFocus(string mask) { }
        public static void SetMoneyMaskNoFocus(string mask) { }
    }
}
