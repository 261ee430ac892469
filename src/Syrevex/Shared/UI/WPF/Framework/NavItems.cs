/*
 * Defines the navigation model's collection and its concrete item kinds. NavItems is an observable
 * list of NavItem that can search its whole subtree by tag. The subclasses add a checked state
 * (toggle and radio buttons) or a target URI (hyperlinks), raising PropertyChanged through the
 * base class when those values change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Syrevex.Shared.UI.WPF.Framework
{
    public class NavItems : ObservableCollection<NavItem>
    {
        /// <summary>
        /// Depth-first search that tests each child before its own subtree, in list order. Tags are
        /// compared by reference because both are Object, so equal but distinct boxed numbers or
        /// strings do not match, and a null tag matches the first child whose Tag is null. Example:
        /// for root [A{B}, C], searching C's tag checks A, then B, then C, returning C with
        /// parentCollection set to the root.
        /// </summary>
        public NavItem Find(Object itemTag, out NavItems parentCollection)
        {
            foreach (NavItem child in this)
            {
                if (itemTag == child.Tag)
                {
                    parentCollection = this;
                    return child;
                }

                // Overwrites parentCollection on every call. It is only meaningful when foundItem is
                // non-null, and the final assignment resets it.
                NavItem foundItem = child.Items.Find(itemTag, out parentCollection);

                if (foundItem != null)
                    return foundItem;
            }

            // Reached on an empty collection or a miss; the result and the out value are both
            // null.
            parentCollection = null;
            return null;
        }
    }


    public class NavGroup : NavItem
    {
        public NavGroup(String name, String imageSource, Object tag) : base(name, imageSource, tag) { }
    }

    public class NavButton : NavItem
    {
        public NavButton(String name, String imageSource, Object tag) : base(name, imageSource, tag) { }
    }

    public class NavToggleButton : NavButton
    {
        public NavToggleButton(String name, String imageSource, Object tag, Boolean isChecked) : base(name, imageSource, tag) { _isChecked = isChecked; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // An event is raised only on an actual change, so bound views are not refreshed
                // redundantly.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        private bool _isChecked;
    }

    /// <summary>
    /// Adds no members. The type itself lets NavTabsBindingService tell radio buttons apart from
    /// other items.
    /// </summary>
    public class NavRadioButton : NavToggleButton
    {
        public NavRadioButton(String name, String imageSource, Object tag, Boolean isChecked) : base(name, imageSource, tag, isChecked) { }
    }

    public class NavHyperlink : NavItem
    {
        public NavHyperlink(String name, String imageSource, Object tag, Uri navigateUri) : base(name, imageSource, tag) { _navigateUri = navigateUri; }

        public System.Uri NavigateUri
        {
            get { return _navigateUri; }
            set
            {
                if (_navigateUri != value)
                {
                    _navigateUri = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NavigateUri"));
                }
            }
        }

        private Uri _navigateUri;
    }
}
