/*
 * Manages a navigation tree shown in a WPF TreeView. InitializeService binds the TreeView to Root
 * and listens for clicks that bubble up from inside it. The handler turns each click into
 * NavButtonClick or NavHyperlinkClick, passing the item taken from the clicked element's
 * DataContext. Root is created lazily, so items can be added before or after initialization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Syrevex.Shared.Core.ComponentServices;

namespace Syrevex.Shared.UI.WPF.Framework
{
    public interface INavManagerService
    {
        void InitializeService(UIElement managedElement);
        NavItems Root { get; }
        event NavEventHandler NavButtonClick;
        event NavEventHandler NavHyperlinkClick;
    }

    [ServiceClass(typeof(INavManagerService), isDefault: false)]
    internal class NavManagerService : INavManagerService
    {
        public void InitializeService(UIElement managedElement)
        {
            // Only a TreeView is accepted. Any other element, or null, throws before any state
            // changes.
            if (!(managedElement is TreeView))
                throw new ApplicationException("That type of UIElement is not supported by the INavManagerService at this time.");

            _managedTreeView = managedElement as TreeView;
            // Hyperlink's click event is an owner alias of ButtonBase.ClickEvent, so this one
            // handler receives both button and hyperlink clicks, but only those not already marked
            // handled.
            _managedTreeView.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ClickHandler));
            _managedTreeView.ItemsSource = Root;
        }

        public NavItems Root
        {
            get
            {
                if (_root == null)
                    _root = new NavItems();
                return _root;
            }
        }

        public event NavEventHandler NavButtonClick;
        public event NavEventHandler NavHyperlinkClick;

        #region Utility Methods

        private void ClickHandler(object sender, RoutedEventArgs e)
        {
            # region NavButtonClick
            // Any FrameworkElement source raises NavButtonClick. When its DataContext is not a
            // NavItem, null is passed.
            if (e.OriginalSource is FrameworkElement)
            {
                FrameworkElement source = e.OriginalSource as FrameworkElement;
                NavItem selectedNavItem = source.DataContext as NavItem;
                NavEventHandler buttonHandler = NavButtonClick;
                if (buttonHandler != null)
                    buttonHandler(selectedNavItem);
            }
            # endregion

            #region NavHyperlinkClick
            // Hyperlink is a FrameworkContentElement, not a FrameworkElement, so at most one of
            // the two branches runs per click.
            if (e.OriginalSource is Hyperlink)
            {
                Hyperlink source = e.OriginalSource as Hyperlink;
                // A hyperlink whose DataContext is a plain NavItem rather than a NavHyperlink
                // passes null.
                NavHyperlink selectedNavHyperlink = source.DataContext as NavHyperlink;
                NavEventHandler hyperlinkHandler = NavHyperlinkClick;
                if (hyperlinkHandler != null)
                    hyperlinkHandler(selectedNavHyperlink);
            }
            #endregion // click
        }

        # endregion // Utility Methods

        private NavItems _root = null;
        private TreeView _managedTreeView;
    }
}
