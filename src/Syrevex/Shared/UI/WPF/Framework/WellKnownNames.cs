namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Registry keys for the shared instances. Both the tabs manager and the bindings service look
    /// each other up by these names, so they must match.
    /// </summary>
    public class WellKnownNames
    {
        /// <summary>
        /// Well Known NavItems tabs bindings service
        /// </summary>
        public static string MainNavTabsBindingsService
        {
            get { return "MainNavTabsBindingsService"; }
        }

        /// <summary>
        /// Well Known tabs manager
        /// </summary>
        public static string MainTabsManagerService
        {
            get { return "MainTabsManagerService"; }
        }

        /// <summary>
        /// Well Known main nav manager
        /// </summary>
        public static string MainNavManagerService
        {
            get { return "MainNavManagerService"; }
        }
    }
}
