// Stands in for DevExpress.XtraBars.Docking: a DockManager that docks titled panels (with a close
// button and a splitter) at the edges of its form, finds them by index or by ID, and saves the
// panels' IDs, captions, places and sizes to an XML file and brings them back from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>
    /// Only Left is defined here; DevExpress's DockingStyle also has Float, Top, Bottom, Right and
    /// Fill.
    /// </summary>
    public enum DockingStyle { Left }

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; private set; }
    }

    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

    public class DockingOptions
    {
        /// <summary>
        /// This is only stored: panels in this stub never auto-hide, so nothing reads the flag.
        /// </summary>
        public bool HideImmediatelyOnAutoHide { get; set; }
    }

    /// <summary>A docked panel: a caption bar with a close button over the controls added to it.</summary>
    public class DockPanel : Panel
    {
        private readonly Panel caption = new Panel();
        private readonly Label captionText = new Label();
        private readonly Label closeButton = new Label();
        private DockingStyle dock;

        internal DockPanel(DockManager manager, Guid id)
        {
            ID = id;
            Splitter = new Splitter();
            caption.Dock = System.Windows.Forms.DockStyle.Top;
            caption.Height = 20;
            caption.BackColor = SystemColors.ActiveCaption;
            captionText.Dock = System.Windows.Forms.DockStyle.Fill;
            captionText.ForeColor = SystemColors.ActiveCaptionText;
            captionText.TextAlign = ContentAlignment.MiddleLeft;
            closeButton.Dock = System.Windows.Forms.DockStyle.Right;
            closeButton.Width = 20;
            closeButton.Text = "x";
            closeButton.TextAlign = ContentAlignment.MiddleCenter;
            closeButton.ForeColor = SystemColors.ActiveCaptionText;
            closeButton.Click += delegate { manager.ClosePanel(this); };
            caption.Controls.Add(captionText);
            caption.Controls.Add(closeButton);
            Controls.Add(caption);
        }

        public Guid ID { get; private set; }

        internal Splitter Splitter { get; private set; }

        public override string Text
        {
            get { return captionText.Text; }
            set { captionText.Text = value; }
        }

        public DockingStyle DockStyle
        {
            get { return dock; }
            set
            {
                dock = value;
                Dock = System.Windows.Forms.DockStyle.Left;
                Splitter.Dock = System.Windows.Forms.DockStyle.Left;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Added controls go in front of the caption, so a filling control takes the space below it.
            if (e.Control != caption) e.Control.BringToFront();
        }
    }

    public class DockPanelCollection : IEnumerable
    {
        private readonly List<DockPanel> panels = new List<DockPanel>();

        public int Count { get { return panels.Count; } }

        public DockPanel this[int index] { get { return panels[index]; } }

        /// <summary>The panel with this ID, or null.</summary>
        public DockPanel this[Guid id]
        {
            get
            {
                foreach (DockPanel panel in panels)
                    if (panel.ID == id) return panel;
                return null;
            }
        }

        internal void Add(DockPanel panel) { panels.Add(panel); }

        internal void Remove(DockPanel panel) { panels.Remove(panel); }

        public IEnumerator GetEnumerator() { return panels.GetEnumerator(); }
    }

    public class DockManager : Component, ISupportInitialize
    {
        private readonly DockPanelCollection panels = new DockPanelCollection();
        private readonly DockingOptions dockingOptions = new DockingOptions();
        private readonly StringCollection topZIndexControls = new StringCollection();

        public event DockPanelEventHandler ClosedPanel;

        public BarAndDockingController Controller { get; set; }
        public DockingOptions DockingOptions { get { return dockingOptions; } }
        public ContainerControl Form { get; set; }
        public DockPanelCollection Panels { get { return panels; } }
        /// <summary>
        /// This is kept only for callers; nothing in this stub reorders the form's controls by
        /// these names.
        /// </summary>
        public StringCollection TopZIndexControls { get { return topZIndexControls; } }

        public DockPanel AddPanel(DockingStyle dock)
        {
            return AddPanel(dock, Guid.NewGuid());
        }

        private DockPanel AddPanel(DockingStyle dock, Guid id)
        {
            DockPanel panel = new DockPanel(this, id);
            panel.Size = new Size(200, 200);
            panel.DockStyle = dock;
            panels.Add(panel);
            // Docked controls lay out from the back: the panel goes behind its splitter, and the
            // form's filling controls stay in front so they take what space is left.
            Form.Controls.Add(panel.Splitter);
            Form.Controls.Add(panel);
            foreach (Control c in Form.Controls)
                if (c.Dock == System.Windows.Forms.DockStyle.Fill && !(c is DockPanel)) c.BringToFront();
            return panel;
        }

        public void RemovePanel(DockPanel panel)
        {
            panels.Remove(panel);
            if (Form != null)
            {
                Form.Controls.Remove(panel.Splitter);
                Form.Controls.Remove(panel);
            }
            panel.Splitter.Dispose();
            panel.Dispose();
        }

        internal void ClosePanel(DockPanel panel)
        {
            panel.Visible = false;
            panel.Splitter.Visible = false;
            if (ClosedPanel != null) ClosedPanel(this, new DockPanelEventArgs(panel));
        }

        /// <summary>Writes every panel's ID, caption, place and size.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            // The file uses this stub's own DockLayout element, not the layout XML that DevExpress
            // writes, so a layout saved by one can't be restored by the other.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DockLayout");
            doc.AppendChild(root);
            foreach (DockPanel panel in panels)
            {
                XmlElement e = doc.CreateElement("Panel");
                e.SetAttribute("ID", panel.ID.ToString());
                e.SetAttribute("Text", panel.Text);
                e.SetAttribute("Dock", panel.DockStyle.ToString());
                e.SetAttribute("Width", panel.Width.ToString(CultureInfo.InvariantCulture));
                e.SetAttribute("Height", panel.Height.ToString(CultureInfo.InvariantCulture));
                root.AppendChild(e);
            }
            doc.Save(xmlFile);
        }

        /// <summary>Brings back the panels of a saved layout, each under its saved ID.</summary>
        public void RestoreLayoutFromXml(string xmlFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlFile);
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Panel"))
            {
                Guid id = new Guid(e.GetAttribute("ID"));
                DockPanel panel = panels[id];
                if (panel == null)
                    panel = AddPanel((DockingStyle)Enum.Parse(typeof(DockingStyle), e.GetAttribute("Dock")), id);
                else
                    panel.DockStyle = (DockingStyle)Enum.Parse(typeof(DockingStyle), e.GetAttribute("Dock"));
                panel.Text = e.GetAttribute("Text");
                panel.Size = new Size(int.Parse(e.GetAttribute("Width"), CultureInfo.InvariantCulture),
                    int.Parse(e.GetAttribute("Height"), CultureInfo.InvariantCulture));
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
