using System.Windows.Controls;
using Syrevex.Shared.Core.ComponentServices;
using Syrevex.Shared.UI.WPF.Framework;

namespace SyrevexExample
{
    /// <summary>
    /// Gives the main window a navigation tree and a tab control, managed by the framework's
    /// nav and tabs managers.
    /// </summary>
    [ServiceClass(typeof(IAppCustomizationService), isDefault: true)]
    internal class AppCustomizationService : IAppCustomizationService
    {
        public void CustomizeApp(MainWindow mainWindow)
        {
            ServicesRegistry registry = ComponentManagerAccess.ComponentManager.ServicesRegistry;

            TreeView navTree = new TreeView();
            mainWindow.NavigationRegion.Content = navTree;
            INavManagerService nav = registry.GetServiceFor(typeof(INavManagerService), WellKnownNames.MainNavManagerService) as INavManagerService;
            nav.InitializeService(navTree);

            TabControl tabs = new TabControl();
            mainWindow.ContentRegion.Content = tabs;
            ITabsManagerService tabsManager = registry.GetServiceFor(typeof(ITabsManagerService), WellKnownNames.MainTabsManagerService) as ITabsManagerService;
            tabsManager.ManagedTabControl = tabs;
        }
    }
}
