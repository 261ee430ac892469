using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Interface for services that provide nav bindings to tabs services.
    /// </summary>
    internal interface INavTabsBindingsService
    {
        /// <summary>
        /// Provide a tab control to bind to the changes in navigation.
        /// </summary>
        TabControl BoundTabControl { get; set; }
        /// <summary>
        /// Provide a navigation manager to query for updated navigation.
        /// </summary>
        INavManagerService NavService { get; set; }
        /// <summary>
        /// Provide a tabs manager to query for updated tabs.
        /// </summary>
        ITabsManagerService TabsService { get; set; }
    }

    [ServiceClass(typeof(INavTabsBindingsService), isDefault: false)]
    internal class NavTabsBindingService : INavTabsBindingsService
    {
        public TabControl BoundTabControl
        {
            get
            {
                return _boundTabControl;
            }
            set
            {
                _boundTabControl = value;

                // Each non-null assignment subscribes again.
                if (_boundTabControl != null)
                {
                    _boundTabControl.SelectionChanged += _boundTabControl_SelectionChanged;
                }
            }
        }

        public INavManagerService NavService
        {
            get
            {
                return _navManager;
            }
            set
            {
                // Detaches the shared delegate from the old manager before attaching it to the new
                // one.
                if ((_navManager != null) && (_navManagerEventHandler != null))
                    _navManager.NavButtonClick -= _navManagerEventHandler;

                _navManager = value;
                _navManager.NavButtonClick += _navManagerEventHandler;
            }
        }

        public ITabsManagerService TabsService
        {
            get
            {
                return _tabsMgr;
            }
            set
            {
                _tabsMgr = value;
            }
        }

        public NavTabsBindingService()
        {
            ComponentManager cm = ComponentManager.GetInstance();
            // Must be created before NavService is assigned. The setter subscribes this delegate,
            // and a null delegate would leave nav clicks never selecting tabs.
            _navManagerEventHandler = new NavEventHandler(navMgr_NavButtonClick);
            // various services depend on certain other services; but we don't have dependency injection frameworks 
            // so this type of cr** is required (ie use the service manager as a locator service)
            NavService = cm.ServicesRegistry.GetServiceFor(typeof(INavManagerService), WellKnownNames.MainNavManagerService) as INavManagerService;
            TabsService = cm.ServicesRegistry.GetServiceFor(typeof(ITabsManagerService), WellKnownNames.MainTabsManagerService) as ITabsManagerService;
        }

        /// <summary>
        /// Selects the tab whose Tag is the same reference as the clicked item's Tag. Items without
        /// a tab, and buttons whose data context is no nav item (null), are ignored.
        /// </summary>
        private void navMgr_NavButtonClick(NavItem sender)
        {
            if (_boundTabControl != null && sender != null)
            {
                if (_tabsMgr == null)
                    throw new Exception("The Tabs Manager must not be null");

                TabItem foundTab = _tabsMgr.Find(sender.Tag);
                if (foundTab != null)
                {
                    _tabsMgr.ManagedTabControl.SelectedItem = foundTab;
                }
            }
        }

        /// <summary>
        /// SelectionChanged is a routed event, so selectors inside tab content also reach this
        /// handler. The TabItem check filters them out.
        /// </summary>
        private void _boundTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // skip out early if there were no items added (e.g. if the user clicked the selected tab programmatically)
            if (e.AddedItems.Count == 0)
                return;

            // skip out early if the tab is not a tab item
            TabItem item = e.AddedItems[0] as TabItem;
            if (item == null) return;

            NavItems parentCollection = null;

            // otherwise, update the bound navigation service control with the current selection


            // bind IsChecked to newly selected
            NavRadioButton radioButton = _navManager.Root.Find(item.Tag, out parentCollection) as NavRadioButton;

            // The previously checked radio is cleared only when the new tab has no matching radio
            // button.
            if (radioButton != null)
            {
                radioButton.IsChecked = true;
                _lastCheckedRadio = radioButton;
            }
            else
            {
                // unbind from previously selected
                if (_lastCheckedRadio != null) _lastCheckedRadio.IsChecked = false;
                _lastCheckedRadio = null;
            }
        }

        private TabControl _boundTabControl;
        private NavRadioButton _lastCheckedRadio;
        private INavManagerService _navManager;
        private ITabsManagerService _tabsMgr;
        private NavEventHandler _navManagerEventHandler;
    }
}
