// Stand-in for the client runtime's proxy to the application server's kernel web service
// (NG.UP.Kernel.Client): it keeps the service address and the login's authentication and session
// IDs for the other proxies.
namespace NG.UP.Kernel.Client
{
    public class KernelProxyClient
    {
        private static string webServiceUrl = string.Empty;
        private static string authenticationInfoID = string.Empty;
        private static string sessionID = string.Empty;

        public static void SetWebService(string url)
        {
            webServiceUrl = url;
        }

        public static void SetAuthenticationInfoID(string id)
        {
            authenticationInfoID = id;
        }

        public static string WebServiceUrl
        {
            get { return webServiceUrl; }
        }

        public static string AuthenticationInfoID
        {
            get { return authenticationInfoID; }
        }

        public static string SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }
    }
}
