using System;
using System.ComponentModel;

namespace Syrevex.Shared.UI.WPF.Framework
{
    /// <summary>
    /// Represents the data model of a navigation item such as a button, radio button, group, or hyperlink.
    /// 
    /// This data model was created with the needs of the current team in mind. It is also within
    /// the confines of keeping the MVC separated. The model and the controller's implementation can be modified
    /// to meet the needs of the systems; the view remains the same. An example of this separation would be:
    ///  - Model indicates property changed; view updates the bound property.
    ///  - Required user interaction; controller requests model to update itself based on the interaction and fires
    ///    an appropriate event.
    ///  
    /// For right now, the events are public; might need to be made protected to prevent synchronization issues of views.
    /// </summary>
    public class NavItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Fields are set directly, so construction raises no PropertyChanged. Items is never null.
        /// </summary>
        public NavItem(String name, String imageSource, Object tag)
        {
            _name = name;
            _imageSource = imageSource;
            _tag = tag;
            _items = new NavItems();
        }

        #region Properties

        /// <summary>
        /// The user-visible text shown by the navigation item.
        /// </summary>
        public String Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }

        /// <summary>
        /// The identity key shared by nav items and tabs. Finds in both compare it by reference,
        /// and changing it after a tab is added breaks their pairing.
        /// </summary>
        public Object Tag
        {
            get { return _tag; }
            set
            {
                // Object != is a reference comparison, so assigning an equal boxed value still
                // raises PropertyChanged.
                if (_tag != value)
                {
                    _tag = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Tag"));
                }
            }
        }

        /// <summary>
        /// The user-visible image icon shown by the navigation item.
        /// </summary>
        public String ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                if (_imageSource != value)
                {
                    _imageSource = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ImageSource"));
                }
            }
        }

        /// <summary>
        /// The getter never returns null. Setting null is followed by a fresh empty collection on
        /// the next read, with no further notification.
        /// </summary>
        public NavItems Items
        {
            get
            {
                if (_items == null)
                    _items = new NavItems();
                return _items;
            }
            set
            {
                if (_items != value)
                {
                    _items = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Items"));
                }
            }
        }
        #endregion // Properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public so subclasses can raise their own property names.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs ea)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) PropertyChanged(this, ea);
        }

        private Object _tag;
        private String _name;
        private String _imageSource;
        private NavItems _items;
    }
}
