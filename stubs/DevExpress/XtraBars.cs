// Stands in for DevExpress.XtraBars: a BarManager whose PopupMenu shows as a Windows Forms
// context menu on the control it is set on, with sub-menus (BarSubItem) and buttons
// (BarButtonItem) that raise ItemClick; BarDockControl and BarAndDockingController are kept as
// the designer code sets them up.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
    }
}

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>The menu entry that shows this item.</summary>
        internal virtual ToolStripMenuItem CreateMenuItem()
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(Caption);
            menuItem.Click += delegate { OnItemClick(); };
            return menuItem;
        }

        protected void OnItemClick()
        {
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarSubItem : BarItem
    {
        private readonly List<BarItem> items = new List<BarItem>();

        public void AddItem(BarItem item)
        {
            items.Add(item);
        }

        internal override ToolStripMenuItem CreateMenuItem()
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(Caption);
            foreach (BarItem item in items) menuItem.DropDownItems.Add(item.CreateMenuItem());
            return menuItem;
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly List<LinkPersistInfo> links = new List<LinkPersistInfo>();

        public PopupMenu(IContainer container)
        {
            container.Add(this);
        }

        public List<LinkPersistInfo> LinksPersistInfo { get { return links; } }
        public BarManager Manager { get; set; }
        public string Name { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>Fills the context menu with the menu's links as they are now.</summary>
        internal void Fill(ContextMenuStrip menu)
        {
            menu.Items.Clear();
            foreach (LinkPersistInfo link in links) menu.Items.Add(link.Item.CreateMenuItem());
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        private readonly List<BarDockControl> dockControls = new List<BarDockControl>();
        private readonly List<BarItem> items = new List<BarItem>();

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public BarAndDockingController Controller { get; set; }
        public List<BarDockControl> DockControls { get { return dockControls; } }
        public Docking.DockManager DockManager { get; set; }
        public ContainerControl Form { get; set; }
        public List<BarItem> Items { get { return items; } }
        public int MaxItemId { get; set; }

        /// <summary>A right click on the control shows the popup menu.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            // The stub gives the control a Windows Forms ContextMenuStrip, replacing any it had,
            // and rebuilds the strip's entries from the popup menu's links each time it opens, so
            // links added later still appear; with no links the opening is cancelled and nothing
            // shows. DevExpress instead shows its own skinned popup menu.
            ContextMenuStrip strip = new ContextMenuStrip();
            strip.Opening += delegate(object sender, CancelEventArgs e)
            {
                menu.Fill(strip);
                e.Cancel = strip.Items.Count == 0;
            };
            control.ContextMenuStrip = strip;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }

    public class BarProperties
    {
        public bool AllowLinkLighting { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();
        private readonly BarProperties propertiesBar = new BarProperties();

        public BarAndDockingController(IContainer container)
        {
            container.Add(this);
        }

        public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
        public string PaintStyleName { get; set; }
        public BarProperties PropertiesBar { get { return propertiesBar; } }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
