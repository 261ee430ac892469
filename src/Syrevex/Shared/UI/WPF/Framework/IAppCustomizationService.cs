namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Interface for services that customize the main window of the application.
    /// </summary>
    public interface IAppCustomizationService
    {
        /// <summary>
        /// Called from MainWindow's constructor after InitializeComponent, so the regions exist but
        /// the window is not yet shown.
        /// </summary>
        void CustomizeApp(MainWindow mainWindow);
    }
}
