// Stands in for DevExpress.XtraTab: XtraTabControl and XtraTabPage, built on the Windows Forms
// TabControl. Tab headers are drawn by the control itself so that each page's and the control's
// header colours (normal, active, hot-tracked, with an optional second gradient colour), borders
// and images show; a header Close button closes the selected page through CloseButtonClick.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Only Top is defined here; DevExpress's TabHeaderLocation also has Bottom, Left and Right.
    /// </summary>
    public enum TabHeaderLocation { Top }

    [Flags]
    public enum TabButtons { Prev = 1, Next = 2, Close = 4, Default = 8 }

    /// <summary>
    /// This carries only the new page; DevExpress's event arguments also give the previous page as
    /// PrevPage.
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page)
        {
            Page = page;
        }

        public XtraTabPage Page { get; private set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>Header and page colours of a tab page, or of all pages of a tab control.</summary>
    public class PageAppearance
    {
        private readonly AppearanceObject header = new AppearanceObject();
        private readonly AppearanceObject headerActive = new AppearanceObject();
        private readonly AppearanceObject headerHotTracked = new AppearanceObject();
        private readonly AppearanceObject pageClient = new AppearanceObject();

        public AppearanceObject Header { get { return header; } }
        public AppearanceObject HeaderActive { get { return headerActive; } }
        public AppearanceObject HeaderHotTracked { get { return headerHotTracked; } }
        public AppearanceObject PageClient { get { return pageClient; } }
    }

    public class XtraTabPage : TabPage
    {
        private readonly PageAppearance appearance = new PageAppearance();
        private Image image;

        public PageAppearance Appearance { get { return appearance; } }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                XtraTabControl owner = Parent as XtraTabControl;
                if (owner != null) owner.RegisterImage(this);
            }
        }
    }

    public class XtraTabPageCollection : IEnumerable
    {
        private readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        public int Count { get { return owner.BaseTabPages.Count; } }

        public XtraTabPage this[int index] { get { return (XtraTabPage)owner.BaseTabPages[index]; } }

        public void Add(XtraTabPage page)
        {
            owner.BaseTabPages.Add(page);
            owner.RegisterImage(page);
        }

        public void Remove(XtraTabPage page)
        {
            // Mono's TabControl throws in OnEnter when a page that holds the active control is removed.
            IContainerControl container = owner.GetContainerControl();
            if (container != null && page.Contains(container.ActiveControl)) owner.Select();
            owner.BaseTabPages.Remove(page);
        }

        public IEnumerator GetEnumerator()
        {
            return owner.BaseTabPages.GetEnumerator();
        }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private const int CloseBoxSize = 12;

        private readonly PageAppearance appearancePage = new PageAppearance();
        private readonly XtraTabPageCollection pages;
        private readonly ImageList headerImages = new ImageList();
        private XtraTabPage lastSelected;
        private TabButtons headerButtons = TabButtons.Default;
        private int hotIndex = -1;
        private Color backColor = Color.Empty;

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event EventHandler CloseButtonClick;

        public XtraTabControl()
        {
            pages = new XtraTabPageCollection(this);
            DrawMode = TabDrawMode.OwnerDrawFixed;
            headerImages.ColorDepth = ColorDepth.Depth32Bit;
            ImageList = headerImages;
        }

        internal TabPageCollection BaseTabPages { get { return base.TabPages; } }

        public new XtraTabPageCollection TabPages { get { return pages; } }

        public PageAppearance AppearancePage { get { return appearancePage; } }

        /// <summary>
        /// These three are only stored; the headers are drawn the same whatever border style or
        /// paint style name is set.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public BorderStyles BorderStylePage { get; set; }
        public string PaintStyleName { get; set; }

        /// <summary>The colour behind the pages; a page's own PageClient colour goes over it.</summary>
        public override Color BackColor
        {
            get { return backColor.IsEmpty ? base.BackColor : backColor; }
            set
            {
                backColor = value;
                foreach (TabPage page in base.TabPages) ApplyPageColour(page as XtraTabPage);
                Invalidate();
            }
        }

        public TabButtons HeaderButtons
        {
            get { return headerButtons; }
            set
            {
                // Of the header buttons, only Close does anything here, and it is drawn inside the
                // selected tab's own header; DevExpress shows Prev, Next and Close as buttons
                // beside the tabs.
                headerButtons = value;
                // Room on every header for the close box drawn on the selected one.
                Padding = (value & TabButtons.Close) != 0 ? new Point(6 + CloseBoxSize, 3) : new Point(6, 3);
                Invalidate();
            }
        }

        public TabHeaderLocation HeaderLocation
        {
            get { return (TabHeaderLocation)(int)Alignment; }
            set { Alignment = (TabAlignment)(int)value; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public void BeginInit() { }

        public void EndInit() { }

        internal void RegisterImage(XtraTabPage page)
        {
            ApplyPageColour(page);
            if (page.Image == null) return;
            if (headerImages.Images.Count == 0)
                headerImages.ImageSize = new Size(Math.Min(page.Image.Width, 256), Math.Min(page.Image.Height, 256));
            headerImages.Images.Add(page.Image);
            page.ImageIndex = headerImages.Images.Count - 1;
            Invalidate();
        }

        private void ApplyPageColour(XtraTabPage page)
        {
            if (page == null) return;
            AppearanceObject client = page.Appearance.PageClient.Options.UseBackColor ? page.Appearance.PageClient
                : appearancePage.PageClient.Options.UseBackColor ? appearancePage.PageClient : null;
            if (client != null) page.BackColor = client.BackColor;
            else if (!backColor.IsEmpty) page.BackColor = backColor;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage previous = lastSelected;
            lastSelected = SelectedTabPage;
            Invalidate();
            if (previous != lastSelected && SelectedPageChanged != null)
                SelectedPageChanged(this, new TabPageChangedEventArgs(lastSelected));
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The first page added becomes the selected one, as the page-changed event tells.
            if (lastSelected == null && SelectedTabPage != null) OnSelectedIndexChanged(EventArgs.Empty);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control == lastSelected) lastSelected = null;
            // Mono moves the selected index only after this, so it may still be past the last page.
            if (lastSelected == null && SelectedIndex < TabCount && SelectedTabPage != null) OnSelectedIndexChanged(EventArgs.Empty);
        }

        private AppearanceObject HeaderAppearance(XtraTabPage page, int index)
        {
            PageAppearance own = page == null ? null : page.Appearance;
            AppearanceObject a;
            if (index == SelectedIndex)
            {
                a = Pick(own == null ? null : own.HeaderActive, appearancePage.HeaderActive);
                if (a != null) return a;
            }
            else if (index == hotIndex)
            {
                a = Pick(own == null ? null : own.HeaderHotTracked, appearancePage.HeaderHotTracked);
                if (a != null) return a;
            }
            return Pick(own == null ? null : own.Header, appearancePage.Header);
        }

        private static AppearanceObject Pick(AppearanceObject own, AppearanceObject shared)
        {
            if (own != null && own.Options.UseBackColor) return own;
            if (shared.Options.UseBackColor) return shared;
            return null;
        }

        private Color BorderColour(XtraTabPage page, int index)
        {
            AppearanceObject own = page == null ? null : (index == SelectedIndex ? page.Appearance.HeaderActive : page.Appearance.Header);
            AppearanceObject shared = index == SelectedIndex ? appearancePage.HeaderActive : appearancePage.Header;
            if (own != null && own.Options.UseBorderColor) return own.BorderColor;
            if (shared.Options.UseBorderColor) return shared.BorderColor;
            return SystemColors.ControlDark;
        }

        private Rectangle CloseBox(int index)
        {
            Rectangle r = GetTabRect(index);
            return new Rectangle(r.Right - CloseBoxSize - 4, r.Top + (r.Height - CloseBoxSize) / 2, CloseBoxSize, CloseBoxSize);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            int index = e.Index;
            if (index < 0 || index >= base.TabPages.Count) return;
            XtraTabPage page = base.TabPages[index] as XtraTabPage;
            Rectangle r = GetTabRect(index);
            Graphics g = e.Graphics;

            AppearanceObject a = HeaderAppearance(page, index);
            Color c1 = a != null ? a.BackColor : (index == SelectedIndex ? SystemColors.Window : SystemColors.Control);
            Color c2 = a != null && !a.BackColor2.IsEmpty ? a.BackColor2 : c1;
            if (r.Width > 0 && r.Height > 0)
            {
                using (Brush b = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical))
                    g.FillRectangle(b, r);
                using (Pen p = new Pen(BorderColour(page, index)))
                    g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
            }

            int x = r.X + 4;
            if (page != null && page.Image != null)
            {
                Size s = headerImages.ImageSize;
                g.DrawImage(page.Image, new Rectangle(x, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height));
                x += s.Width + 2;
            }
            string text = base.TabPages[index].Text;
            if (!string.IsNullOrEmpty(text))
            {
                Rectangle tr = new Rectangle(x, r.Y, r.Right - x, r.Height);
                // Header text always uses the control's own Font and ForeColor. A header
                // appearance in this stub changes only the back, second and border colours, while
                // DevExpress also applies its font and text colour.
                TextRenderer.DrawText(g, text, Font, tr, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }

            if ((headerButtons & TabButtons.Close) != 0 && index == SelectedIndex)
            {
                Rectangle cb = CloseBox(index);
                using (Pen p = new Pen(ForeColor, 1.5f))
                {
                    g.DrawLine(p, cb.Left + 2, cb.Top + 2, cb.Right - 2, cb.Bottom - 2);
                    g.DrawLine(p, cb.Right - 2, cb.Top + 2, cb.Left + 2, cb.Bottom - 2);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int hit = -1;
            for (int i = 0; i < base.TabPages.Count; i++)
                if (GetTabRect(i).Contains(e.Location)) hit = i;
            if (hit != hotIndex)
            {
                hotIndex = hit;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hotIndex != -1)
            {
                hotIndex = -1;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && (headerButtons & TabButtons.Close) != 0 && SelectedIndex >= 0
                && CloseBox(SelectedIndex).Contains(e.Location) && CloseButtonClick != null)
                CloseButtonClick(this, EventArgs.Empty);
        }
    }
}
