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
    /// The number masks controls show prices, quantities and money with (while editing and
    /// without focus), and whether the day's working log starts at the end of last month.
    /// </summary>
    public static class ControlInfo
    {
        public static bool IsWork { get; set; }
        public static string PriceMask { get; private set; }
        public static string QuantityMask { get; private set; }
        public static string MoneyMask { get; private set; }
        public static string PriceMaskNoFocus { get; private set; }
        public static string QuantityMaskNoFocus { get; private set; }
        public static string MoneyMaskNoFocus { get; private set; }

        public static void SetPriceMask(string mask) { PriceMask = mask; }
        public static void SetQuantityMask(string mask) { QuantityMask = mask; }
        public static void SetMoneyMask(string mask) { MoneyMask = mask; }
        public static void SetPriceMaskNoFocus(string mask) { PriceMaskNoFocus = mask; }
        public static void SetQuantityMaskNoFocus(string mask) { QuantityMaskNoFocus = mask; }
        public static void SetMoneyMaskNoFocus(string mask) { MoneyMaskNoFocus = mask; }
    }
}
