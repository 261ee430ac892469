using System.Windows;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Default startup service: shows the main window the layout service gave the application.
    /// With none, the application's StartupUri opens the window when it runs.
    /// </summary>
    [ServiceClass(typeof(IStartupService), isDefault: true)]
    internal class DefaultStartupService : IStartupService
    {
        public void Execute()
        {
            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null)
                mainWindow.Show();
        }
    }
}
