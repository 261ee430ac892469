using System;
using System.Windows;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Interface for creating new layout elements for a WPF application.
    /// </summary>
    public interface ILayoutService
    {
        /// <summary>
        /// Provide either a Uniform Resource Identifier (URI) that represents the startup file to load or pass this property's value as null to provide your own startup window.
        /// </summary>
        Uri StartupUri { get; }
        /// <summary>
        /// Create a WPF window as the startup window for the application.
        /// </summary>
        Window MainWindow { get; }
    }

    /// <summary>
    /// Default service implementation for creating a layout service.
    /// </summary>
    [ServiceClass(typeof(ILayoutService), isDefault: true)]
    public class DefaultLayoutService : ILayoutService
    {
        /// <summary>
        /// Gets a Uniform Resource Identifier (URI) that represents the startup file.
        /// </summary>
        /// <value>The URI to the startup file being either a XAML windows or a Single Document Interface (SDI) document.</value>
        public Uri StartupUri
        {
            // A relative component URI into the Framework assembly.
            get { return new Uri("/Framework;component/MainWindow.xaml", UriKind.Relative); }
        }

        /// <summary>
        /// Never null. A new MainWindow is built when the application has none. In WPF the first
        /// window created becomes Application.MainWindow, so later reads return that same window.
        /// Application.Current must already exist.
        /// </summary>
        public Window MainWindow
        {
            get
            {
                // Application class will create a main window based on StartupUri (if not null) or return the already created window.
                // If created here, the MainWindow can be passed back to Application class and then the StartupUri can remain null
                if (Application.Current.MainWindow == null)
                {
                    return new MainWindow();
                }
                else
                {
                    return Application.Current.MainWindow;
                }
            }
        }
    }
}
