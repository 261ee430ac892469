// Stand-in for the client runtime's proxy to the application server's kernel web service
// (NG.UP.Kernel.Client): it keeps the login's session ID for the other proxies. The service
// address and the authentication ID are for the real server, which this stand-in does not call.
namespace NG.UP.Kernel.Client
{
    public class KernelProxyClient
    {
        private static string sessionID = string.Empty;

        public static void SetWebService(string url)
        {
        }

        public static void SetAuthenticationInfoID(string id)
        {
        }

        public static string SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }
    }
}
