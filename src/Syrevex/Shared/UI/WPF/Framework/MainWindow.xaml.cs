/*
 * Code-behind for the framework's main window. The constructor builds the XAML content, then
 * passes the window to an optional registered customization service. Public members expose the
 * named content regions and switch their visibility.
 */
using System.Windows;
using System.Windows.Controls;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Default constructor, no need to pass the Application as a parameter
        /// </summary>
        public MainWindow()
        {
            // Must come before customization so the region fields created from the XAML exist when
            // CustomizeApp receives this window.
            InitializeComponent();

            IComponentManager cm = ComponentManagerAccess.ComponentManager;
            // The as cast also yields null when the returned object is not an
            // IAppCustomizationService, and the check below covers that case.
            IAppCustomizationService appCustomization = cm.ServicesRegistry.GetServiceFor(typeof(IAppCustomizationService)) as IAppCustomizationService;

            // use null-checking in the event no appCustomization service is registered
            if (appCustomization != null)
            {
                appCustomization.CustomizeApp(this);
            }
        }

        /// <summary>
        /// Each region is a named ContentControl from the XAML where callers place content; these
        /// getters only expose the fields.
        /// </summary>
        public ContentControl FullScreenOverlayRegion { get { return _fullScreenOverlayRegion; } }
        public ContentControl MenuRegion { get { return _menuRegion; } }
        public ContentControl BrandingRegion { get { return _brandingRegion; } }
        public ContentControl NavigationRegion { get { return _navigationRegion; } }
        public ContentControl ContentRegion { get { return _contentRegion; } }
        public ContentControl ToolBarRegion { get { return _toolBarRegion; } }


        /// <summary>
        /// Exactly one of the overlay and the main content grid is visible at a time. Hidden keeps
        /// their layout space, unlike the Collapsed used by the toggles below.
        /// </summary>
        public void ShowFullScreenOverlay(bool show)
        {
            if (show)
            {
                FullScreenOverlayRegion.Visibility = Visibility.Visible;
                _mainContentGrid.Visibility = Visibility.Hidden;
            }
            else
            {
                FullScreenOverlayRegion.Visibility = Visibility.Hidden;
                _mainContentGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Collapsed removes the region from layout, so neighbouring regions can take its space.
        /// </summary>
        public void ShowMenu(bool show)
        {
            MenuRegion.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
        public void ShowBranding(bool show)
        {
            BrandingRegion.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
        public void ShowNavigation(bool show)
        {
            NavigationRegion.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
        public void ShowContent(bool show)
        {
            ContentRegion.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
        public void ShowToolBar(bool show)
        {
            ToolBarRegion.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
