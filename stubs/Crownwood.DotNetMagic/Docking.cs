// Stands in for Crownwood.DotNetMagic.Docking: a DockingManager that docks contents (a control
// under a title) at an edge of its container, beside the inner control, each in a titled host
// with a close button and a splitter; a closed content comes back with ShowContent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Docking
{
    public enum State { DockLeft }

    /// <summary>A control shown under a title by the docking manager.</summary>
    public class Content
    {
        internal Panel Host;
        internal Splitter Splitter;

        internal Content(Control control, string title)
        {
            Control = control;
            Title = title;
            DisplaySize = new Size(150, 150);
            AutoHideSize = DisplaySize;
            State = State.DockLeft;
        }

        public Control Control { get; private set; }
        public string Title { get; private set; }
        public Size DisplaySize { get; set; }
        public Size AutoHideSize { get; set; }
        public State State { get; internal set; }
        public bool Visible { get; internal set; }
    }

    public class ContentCollection : IEnumerable
    {
        private readonly List<Content> contents = new List<Content>();

        public int Count { get { return contents.Count; } }

        /// <summary>The content with this title, or null.</summary>
        public Content this[string title]
        {
            get
            {
                foreach (Content c in contents)
                    if (c.Title == title) return c;
                return null;
            }
        }

        public Content Add(Control control, string title)
        {
            Content c = new Content(control, title);
            contents.Add(c);
            return c;
        }

        public IEnumerator GetEnumerator() { return contents.GetEnumerator(); }
    }

    public class DockingManager
    {
        private readonly Control container;
        private readonly ContentCollection contents = new ContentCollection();

        public DockingManager(Control container, VisualStyle vs)
        {
            this.container = container;
        }

        /// <summary>The control that gives up room to the docked contents.</summary>
        public Control InnerControl { get; set; }

        public bool StubsShowAll { get; set; }

        public ContentCollection Contents { get { return contents; } }

        public void AddContentWithState(Content c, State newState)
        {
            c.State = newState;
            if (c.Host == null) CreateHost(c);
            Place(c);
            ShowContent(c);
        }

        public void ShowContent(Content c)
        {
            if (c.Host == null)
            {
                AddContentWithState(c, c.State);
                return;
            }
            c.Host.Visible = true;
            c.Splitter.Visible = true;
            c.Visible = true;
        }

        private void HideContent(Content c)
        {
            c.Host.Visible = false;
            c.Splitter.Visible = false;
            c.Visible = false;
        }

        /// <summary>
        /// Applies a saved layout: each Content element, found by its Title, takes its State,
        /// Width, Height and Visible attributes.
        /// </summary>
        public void LoadConfigFromFile(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filename);
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Content"))
            {
                Content c = contents[e.GetAttribute("Title")];
                if (c == null) continue;
                c.DisplaySize = new Size(int.Parse(e.GetAttribute("Width"), CultureInfo.InvariantCulture),
                    int.Parse(e.GetAttribute("Height"), CultureInfo.InvariantCulture));
                AddContentWithState(c, (State)Enum.Parse(typeof(State), e.GetAttribute("State")));
                if (!bool.Parse(e.GetAttribute("Visible"))) HideContent(c);
            }
        }

        private void CreateHost(Content c)
        {
            Panel host = new Panel();
            Panel caption = new Panel();
            Label title = new Label();
            Label close = new Label();
            caption.Dock = DockStyle.Top;
            caption.Height = 20;
            caption.BackColor = SystemColors.ActiveCaption;
            title.Dock = DockStyle.Fill;
            title.Text = c.Title;
            title.ForeColor = SystemColors.ActiveCaptionText;
            title.TextAlign = ContentAlignment.MiddleLeft;
            close.Dock = DockStyle.Right;
            close.Width = 20;
            close.Text = "x";
            close.TextAlign = ContentAlignment.MiddleCenter;
            close.ForeColor = SystemColors.ActiveCaptionText;
            close.Click += delegate { HideContent(c); };
            caption.Controls.Add(title);
            caption.Controls.Add(close);

            Form form = c.Control as Form;
            if (form != null)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
            }
            c.Control.Dock = DockStyle.Fill;
            host.Controls.Add(c.Control);
            host.Controls.Add(caption);
            c.Control.Visible = true;

            c.Host = host;
            c.Splitter = new Splitter();
            container.Controls.Add(c.Splitter);
            container.Controls.Add(host);
        }

        /// <summary>Docks the host at the left edge, behind the inner control, which fills what is left.</summary>
        private void Place(Content c)
        {
            c.Host.Dock = DockStyle.Left;
            c.Splitter.Dock = DockStyle.Left;
            c.Host.Size = c.DisplaySize;
            // Controls dock from the back of the z-order: the host first, then its splitter, then
            // the inner control in the space left.
            container.Controls.SetChildIndex(c.Host, container.Controls.Count - 1);
            container.Controls.SetChildIndex(c.Splitter, container.Controls.Count - 2);
            if (InnerControl != null) InnerControl.BringToFront();
        }
    }
}
