using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    public interface ITabsManagerService
    {
        TabControl ManagedTabControl { get; set; }
        TabItem Add(Object header, Object content, Object identityObject);
        void Delete(Object identityObject);
        TabItem Find(Object identityObject);
    }

    [ServiceClass(typeof(ITabsManagerService), isDefault:false)]
    internal class TabsManagerService : ITabsManagerService
    {
        public TabControl ManagedTabControl
        {
            get { return _tabControl; }
            // Setting null is passed on to the bindings service too, clearing its bound control.
            // Each non-null assignment adds another click handler to that control.
            set
            {
                _tabControl = value;

                ComponentManager cm = ComponentManager.GetInstance();
                // various services depend on certain other services; but we don't have dependency injection frameworks 
                // so this type of cr** is required (ie use the service manager as a locator service)
                INavTabsBindingsService tbs = cm.ServicesRegistry.GetServiceFor(
                    typeof(INavTabsBindingsService), WellKnownNames.MainNavTabsBindingsService) as INavTabsBindingsService;

                tbs.BoundTabControl = _tabControl;

                // if a null is passed in, skip the handler attaching
                if (_tabControl != null)
                {
                    _tabControl.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ClickHandler));
                }
            }
        }

        /// <summary>
        /// Identity is by reference, matching Find. The new tab becomes selected, which raises
        /// SelectionChanged and checks the matching nav radio button.
        /// </summary>
        public TabItem Add(Object header, Object content, Object identityObject)
        {
            // only allow tabs to be added if the control is initialized
            if (_tabControl == null)
                throw new ApplicationException("The ManagedTabControl property must be set to a non-null value before calling this method.");
            
            // don't allow tabs to be added if it already exists to prevent duplicates
            if (Find(identityObject) != null)
                throw new ApplicationException("The identified tabItem already exists.");

            TabItem tabItem = new TabItem();
            // Null if the key is missing from application resources; the tab then keeps its
            // default style.
            tabItem.Style = Application.Current.Resources["TabItemStyle"] as Style;
            tabItem.Header = header;
            tabItem.Content = content;
            tabItem.Tag = identityObject;
            _tabControl.Items.Add(tabItem);
            _tabControl.SelectedItem = tabItem;

            // return the tab item so other services can attach and do as they will
            return tabItem;
        }

        /// <summary>
        /// When the selected tab is removed, the current position first moves to the next tab, or
        /// to the previous one if it is last. For example, with 3 tabs, removing index 2 moves to 1
        /// and removing index 0 moves to 1. A single tab moves nothing.
        /// </summary>
        public void Delete(Object identityObject)
        {
            // only allow tabs to be deleted if the control is initialized
            if (_tabControl == null)
                throw new ApplicationException("The ManagedTabControl property must be set to a non-null value before calling this method.");
            
            // only allow tabs to be deleted if they exist
            TabItem tabItem = Find(identityObject);
            
            if (tabItem == null)
                throw new ApplicationException("The identified tabItem does not exist.");
            else
            {
                // go ahead and delete the tab
                ItemCollection tabItems = _tabControl.Items;
                int index = tabItems.IndexOf(tabItem);

                // if we are going to delete the currently selected tab:
                if (index == _tabControl.SelectedIndex)
                {
                    int numberOfItems = tabItems.Count;

                    // and there are more tabs
                    if (numberOfItems > 1)
                    {
                        // and the current index isn't the last tab in the collection
                        if (index < numberOfItems - 1)
                        {
                            // attempt to first focus the next in the list
                            tabItems.MoveCurrentToNext();
                        }
                        // otherwise the current tab is the last one in the collection
                        else if (index == numberOfItems - 1)
                        {
                            // focus the previous item in the list
                            tabItems.MoveCurrentToPrevious();
                        }
                    }
                }
                tabItems.Remove(tabItem);
            }
        }

        /// <summary>
        /// Returns the first tab whose Tag is the same reference. Every item is assumed to be a
        /// TabItem.
        /// </summary>
        public TabItem Find(Object identityObject)
        {
            // only allow tabs to be searched if the control is initialized
            if (_tabControl == null)
                throw new ApplicationException("The ManagedTabControl property must be set to a non-null value before calling this method.");
            
            foreach (Object obj in _tabControl.Items)
            {
                TabItem tabItem = obj as TabItem;
                if (tabItem.Tag == identityObject)
                    return tabItem;
            }

            return null;
        }

        #region Utility Methods

        /// <summary>
        /// Only buttons named btnDelete count. The tab is removed directly, without Delete's
        /// neighbour selection.
        /// </summary>
        private void ClickHandler(Object sender, RoutedEventArgs e)
        {
            # region Delete Tab Button
            if (e.OriginalSource is Button)
            {
                Button clickedButton = e.OriginalSource as Button;
                if (clickedButton.Name == "btnDelete")
                {
                    bool tabDelete = false;

                    DependencyObject parent = clickedButton;

                    while (parent != null)
                    {
                        // Matches on the type name suffix, so the header type may live in any
                        // namespace. The button itself is tested before moving up.
                        if (parent.GetType().ToString().EndsWith("LabelButtonTabHeader"))
                        {
                            tabDelete = true;
                        }
                        parent = LogicalTreeHelper.GetParent(parent);

                        // The walk stops at the first TabItem. Without a header found on the way,
                        // nothing is removed.
                        if (parent is TabItem)
                        {
                            if (!tabDelete)
                            {
                                break;
                            }
                            _tabControl.Items.Remove(parent);
                            break;
                        }
                    }
                }
            }
            # endregion
        }

        # endregion // Utility Methods
        
        private TabControl _tabControl;
    }
}
