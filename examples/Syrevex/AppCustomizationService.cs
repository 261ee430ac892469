using System;
using System.Windows.Controls;
using Syrevex.Shared.Core.ComponentServices;
using Syrevex.Shared.UI.WPF.Framework;

namespace SyrevexExample
{
    /// <summary>
    /// Gives the main window a navigation tree and a tab control, managed by the framework's
    /// nav and tabs managers: a group of two radio buttons and a hyperlink, and a tab for each
    /// radio button, paired by the radio button's Tag.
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

            NavGroup pages = new NavGroup("Pages", null, "pages");
            pages.Items.Add(new NavRadioButton("Orders", null, "orders", false));
            pages.Items.Add(new NavRadioButton("Notes", null, "notes", false));
            pages.Items.Add(new NavHyperlink("Help", null, "help", new Uri("https://example.com/")));
            nav.Root.Add(pages);

            foreach (NavItem item in pages.Items)
            {
                if (item is NavRadioButton)
                    tabsManager.Add(item.Name, new TextBlock { Text = item.Name + " page" }, item.Tag);
            }
        }
    }
}
