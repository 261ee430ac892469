/*
 * Hosts a set of "parts": Windows Forms forms that are created by reflection and placed either in
 * dock panels or in tab pages. Each part is named in the catalog file HomePart.xml, which gives
 * the library and class to use. On Load, the control restores the saved dock layout, then reads
 * the catalog into allPartNodes and builds two context submenus from it, then re-creates the parts
 * and tabs listed in HomePartAndTab.xml. The menu click handlers and the restore all resolve a
 * part name through allPartNodes, so the catalog must be read before either runs. Dispose writes
 * the layout and the list of open parts and tabs back, so the next Load can rebuild them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Framework
{
    internal class HomeForm : UserControl
    {
        private IContainer components = null;

        /// <summary>
        /// Resolved against Application.StartupPath. Each child of the root element describes one
        /// part through its name, text, dllname and classname attributes.
        /// </summary>
        private string partsFile = "HomePart.xml";
        /// <summary>
        /// Keyed by each part's name attribute. Menu item Tags and saved partname values are looked
        /// up here, so a name absent from the catalog makes the indexer throw KeyNotFoundException.
        /// With duplicate names, the later node replaces the entry, but menu items are still added
        /// for both.
        /// </summary>
        private Dictionary<string, XmlNode> allPartNodes = new Dictionary<string, XmlNode>();
        private DockManager dockManager;
        private BarAndDockingController dockingController;
        private XtraTabControl tabControl;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlTop;
        private BarManager barManager;
        private PopupMenu popupMenu;
        private BarSubItem barAddDockPanel;
        private BarSubItem barAddTabPage;

        public HomeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The layout is restored first, so panels with saved IDs exist when LoadHomePartAndTab
        /// looks them up. GetHomePart must run before LoadHomePartAndTab because the latter reads
        /// allPartNodes. Any exception, such as a missing catalog file, skips the remaining steps
        /// and is shown as a message.
        /// </summary>
        private void HomeForm_Load(object sender, EventArgs e)
        {
            try
            {
                LoadHomePartLayout();
                GetHomePart();
                LoadHomePartAndTab();
            }
            catch (Exception ex)
            {
                BPM.ShowError(ex.Message);
            }
        }

        private void GetHomePart()
        {
            string fn = Path.Combine(Application.StartupPath, partsFile);

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources such as DTDs referenced by the file are not
            // fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fn);

            XmlNode root = xmlDoc.DocumentElement;

            // Each catalog entry yields two menu items with the same caption and the same Tag. The
            // Tag carries the part name to the click handler, which is what decides between a dock
            // panel and a tab page.
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                allPartNodes[root.ChildNodes[i].Attributes["name"].Value] = root.ChildNodes[i];

                BarButtonItem barItem = new BarButtonItem();
                barItem.Caption = root.ChildNodes[i].Attributes["text"].Value;
                barItem.Tag = root.ChildNodes[i].Attributes["name"].Value;
                barItem.ItemClick += new ItemClickEventHandler(barPart_ItemClick);

                barAddDockPanel.AddItem(barItem);


                BarButtonItem barTabItem = new BarButtonItem();
                barTabItem.Caption = root.ChildNodes[i].Attributes["text"].Value;
                barTabItem.Tag = root.ChildNodes[i].Attributes["name"].Value;
                barTabItem.ItemClick += new ItemClickEventHandler(barTab_ItemClick);

                barAddTabPage.AddItem(barTabItem);

            }
        }

        /// <summary>
        /// The classname attribute holds a type name optionally followed by comma-separated
        /// constructor arguments. For example, "A.B,1,x" gives className "A.B" and args { "1", "x"
        /// }. The panel is created before loading, so every failure path removes it again before
        /// returning.
        /// </summary>
        private void barPart_ItemClick(object sender, ItemClickEventArgs e)
        {

            DockPanel dockPanel = dockManager.AddPanel(DockingStyle.Left);
            // The Tag marks a panel as created here. SaveHomePartAndTab writes only panels that
            // have a Tag, using it as the partname.
            dockPanel.Tag = e.Item.Tag;

            XmlNode node = allPartNodes[e.Item.Tag.ToString()];

            string dllname = node.Attributes["dllname"].Value;
            string classname = node.Attributes["classname"].Value;

            string[] classNameParts = classname.Split(',');

            string className = classNameParts[0];
            Form oForm = null;
            object[] args = null;
            // With no comma, args stays null and the parameterless CreateInstance overload is used
            // below.
            if (classNameParts.Length > 1)
            {
                args = new object[classNameParts.Length - 1];
                for (int j = 0; j < classNameParts.Length - 1; j++)
                {
                    args[j] = classNameParts[j + 1];
                }
            }

            // Load and LoadFrom throw when the library is not found, so the message below is
            // shown in place of an error.
            Assembly assembly = null;
            try { assembly = Assembly.Load(dllname); } catch (FileNotFoundException) { }
            if (assembly == null)
            {
                // The fallback looks for dllname plus ".dll" in the startup folder. Only
                // FileNotFoundException is caught, so other load errors leave the handler as
                // exceptions.
                string dllPath = Path.Combine(Application.StartupPath, dllname + ".dll");
                try { assembly = Assembly.LoadFrom(dllPath); } catch (FileNotFoundException) { }
                if (assembly == null)
                {
                    dockManager.RemovePanel(dockPanel);
                    BPM.ShowError(dllPath + " 装入失败");
                    return;
                }
            }

            if (args == null)
            {
                oForm = assembly.CreateInstance(className) as Form;
            }
            else
            {
                // Matching ignores case. Every argument is a string, so the class needs a
                // constructor taking that many string parameters. CreateInstance returns null when
                // the type is not found, and "as Form" gives null for a non-Form type; both cases
                // reach the check below.
                oForm = assembly.CreateInstance(className, true, BindingFlags.Default, null, args, null, null) as Form;
            }
            if (oForm == null)
            {
                dockManager.RemovePanel(dockPanel);
                BPM.ShowError(className + " 生成失败");
                return;
            }

            // A Form must stop being top-level before it can be added to another control's
            // Controls, which otherwise throws ArgumentException.
            oForm.TopLevel = false;
            oForm.Visible = true;
            oForm.Dock = DockStyle.Fill;
            oForm.FormBorderStyle = FormBorderStyle.None;
            dockPanel.Controls.Add(oForm);
            dockPanel.Text = oForm.Text;
        }

        /// <summary>
        /// Follows the same steps as barPart_ItemClick, but the host is a new tab page. The page is
        /// added first and removed again on any failure.
        /// </summary>
        private void barTab_ItemClick(object sender, ItemClickEventArgs e)
        {

            XtraTabPage tp = new XtraTabPage();
            tabControl.TabPages.Add(tp);
            tp.Tag = e.Item.Tag;

            XmlNode node = allPartNodes[e.Item.Tag.ToString()];

            string dllname = node.Attributes["dllname"].Value;
            string classname = node.Attributes["classname"].Value;

            string[] classNameParts = classname.Split(',');

            string className = classNameParts[0];
            object[] args = null;
            Form oForm = null;
            if (classNameParts.Length > 1)
            {
                args = new object[classNameParts.Length - 1];
                for (int j = 0; j < classNameParts.Length - 1; j++)
                {
                    args[j] = classNameParts[j + 1];
                }
            }

            Assembly assembly = null;
            try { assembly = Assembly.Load(dllname); } catch (FileNotFoundException) { }
            if (assembly == null)
            {
                string dllPath = Path.Combine(Application.StartupPath, dllname + ".dll");
                try { assembly = Assembly.LoadFrom(dllPath); } catch (FileNotFoundException) { }
                if (assembly == null)
                {
                    tabControl.TabPages.Remove(tp);
                    BPM.ShowError(dllPath + " 装入失败");
                    return;
                }
            }

            if (args == null)
            {
                oForm = assembly.CreateInstance(className) as Form;
            }
            else
            {
                oForm = assembly.CreateInstance(className, true, BindingFlags.Default, null, args, null, null) as Form;
            }
            if (oForm == null)
            {
                tabControl.TabPages.Remove(tp);
                BPM.ShowError(className + " 生成失败");
                return;
            }

            oForm.TopLevel = false;
            oForm.Visible = true;
            oForm.Dock = DockStyle.Fill;
            oForm.FormBorderStyle = FormBorderStyle.None;
            tp.Text = oForm.Text;
            tp.Controls.Add(oForm);
        }

        /// <summary>
        /// Any failure is swallowed, including a missing file on first run, and the designer's
        /// empty layout is kept. Restored panels come back without content; LoadHomePartAndTab
        /// fills them using their IDs.
        /// </summary>
        private void LoadHomePartLayout()
        {
            try
            {
                string fn = Path.Combine(Application.StartupPath, @"HomePartLayout.xml");
                dockManager.RestoreLayoutFromXml(fn);
            }
            catch
            {
            }
        }

        private void SaveHomePartLayout()
        {
            string fn = Path.Combine(Application.StartupPath, @"HomePartLayout.xml");
            // The layout records each panel's ID, which SaveHomePartAndTab also writes as partid
            // so the two files can be matched on the next load.
            dockManager.SaveLayoutToXml(fn);
        }



        /// <summary>
        /// Returns silently when the file is absent or cannot be parsed. Parts are rebuilt first,
        /// then tabs, each in the order the file lists them.
        /// </summary>
        private void LoadHomePartAndTab()
        {
            string fn = Path.Combine(Application.StartupPath, @"HomePartAndTab.xml");

            if (!File.Exists(fn))
                return;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fn);
            }
            catch
            {
                return;
            }

            XmlNode root = xmlDoc.DocumentElement;

            object[] args = null;
            string className;
            Form oForm = null;




            XmlNode parts = root.SelectSingleNode("parts");
            for (int i = 0; i < parts.ChildNodes.Count; i++)
            {
                // Cleared on each pass, so a part without constructor arguments does not reuse the
                // previous part's arguments.
                args = null;
                XmlNode con = parts.ChildNodes[i];
                string partID = con.Attributes["partid"].Value;
                string partName = con.Attributes["partname"].Value;

                // partid is the Guid text written by SaveHomePartAndTab. The Guid constructor
                // throws FormatException on malformed text, and that exception reaches the catch
                // in HomeForm_Load.
                DockPanel dockPanel = dockManager.Panels[new Guid(partID)];
                // A part that the saved layout does not hold gets a new panel.
                if (dockPanel == null) dockPanel = dockManager.AddPanel(DockingStyle.Left);
                dockPanel.Tag = partName;

                XmlNode node = allPartNodes[partName];

                string dllname = node.Attributes["dllname"].Value;
                string classname = node.Attributes["classname"].Value;

                string[] classNameParts = classname.Split(',');

                className = classNameParts[0];

                if (classNameParts.Length > 1)
                {
                    args = new object[classNameParts.Length - 1];
                    for (int j = 0; j < classNameParts.Length - 1; j++)
                    {
                        args[j] = classNameParts[j + 1];
                    }
                }

                Assembly assembly = null;
                try { assembly = Assembly.Load(dllname); } catch (FileNotFoundException) { }
                if (assembly == null)
                {
                    string dllPath = Path.Combine(Application.StartupPath, dllname + ".dll");
                    try { assembly = Assembly.LoadFrom(dllPath); } catch (FileNotFoundException) { }
                    if (assembly == null)
                    {
                        BPM.ShowError(dllPath + " 装入失败");
                        // This return leaves the whole method, so later parts and every saved tab
                        // are skipped.
                        return;
                    }
                }

                if (args == null)
                {
                    oForm = assembly.CreateInstance(className) as Form;
                }
                else
                {
                    oForm = assembly.CreateInstance(className, true, BindingFlags.Default, null, args, null, null) as Form;
                }

                oForm.TopLevel = false;
                oForm.Visible = true;
                oForm.Dock = DockStyle.Fill;
                oForm.FormBorderStyle = FormBorderStyle.None;
                dockPanel.Controls.Add(oForm);
                dockPanel.Text = oForm.Text;
            }


            // Tabs were saved in TabPages order, so re-adding them in file order keeps their
            // order.
            XmlNode tabs = root.SelectSingleNode("tabs");
            for (int i = 0; i < tabs.ChildNodes.Count; i++)
            {
                args = null;
                XtraTabPage tp = new XtraTabPage();
                tabControl.TabPages.Add(tp);
                tp.Tag = tabs.ChildNodes[i].Attributes["partname"].Value;

                XmlNode node = allPartNodes[tabs.ChildNodes[i].Attributes["partname"].Value];

                string dllname = node.Attributes["dllname"].Value;
                string classname = node.Attributes["classname"].Value;

                string[] classNameParts = classname.Split(',');

                className = classNameParts[0];

                if (classNameParts.Length > 1)
                {
                    args = new object[classNameParts.Length - 1];
                    for (int j = 0; j < classNameParts.Length - 1; j++)
                    {
                        args[j] = classNameParts[j + 1];
                    }
                }

                Assembly assembly = null;
                try { assembly = Assembly.Load(dllname); } catch (FileNotFoundException) { }
                if (assembly == null)
                {
                    string dllPath = Path.Combine(Application.StartupPath, dllname + ".dll");
                    try { assembly = Assembly.LoadFrom(dllPath); } catch (FileNotFoundException) { }
                    if (assembly == null)
                    {
                        BPM.ShowError(dllPath + " 装入失败");
                        return;
                    }
                }

                if (args == null)
                {
                    oForm = assembly.CreateInstance(className) as Form;
                }
                else
                {
                    oForm = assembly.CreateInstance(className, true, BindingFlags.Default, null, args, null, null) as Form;
                }

                oForm.TopLevel = false;
                oForm.Visible = true;
                oForm.Dock = DockStyle.Fill;
                oForm.FormBorderStyle = FormBorderStyle.None;
                tp.Text = oForm.Text;
                tp.Controls.Add(oForm);
            }
        }

        private void SaveHomePartAndTab()
        {

            string fn = Path.Combine(Application.StartupPath, @"HomePartAndTab.xml");
            StreamWriter writer = null;

            if (!File.Exists(fn))
            {
                writer = File.CreateText(fn);
            }
            else
            {
                writer = new StreamWriter(fn);
            }

            XmlTextWriter xmlWriter = new XmlTextWriter(writer);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("partandtab");

            xmlWriter.WriteStartElement("parts");
            for (int i = 0; i < dockManager.Panels.Count; i++)
            {
                // Only panels tagged by barPart_ItemClick or by the restore above are written.
                if (dockManager.Panels[i].Tag == null)
                {
                    continue;
                }
                xmlWriter.WriteStartElement("part");
                // Written as Guid text, which LoadHomePartAndTab turns back into a Guid to find
                // the restored panel.
                xmlWriter.WriteAttributeString("partid", dockManager.Panels[i].ID.ToString());
                xmlWriter.WriteAttributeString("partname", dockManager.Panels[i].Tag.ToString());
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("tabs");
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                xmlWriter.WriteStartElement("tab");
                // Read back as the allPartNodes key when the tab is restored.
                xmlWriter.WriteAttributeString("partname", tabControl.TabPages[i].Tag.ToString());
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            // Closing the XmlTextWriter also closes the StreamWriter under it, which releases the
            // file.
            xmlWriter.Close();
        }


        /// <summary>
        /// The header close button acts on the selected page. Disposing the page also disposes the
        /// hosted form, because disposing a control disposes its child controls.
        /// </summary>
        private void tabControl_CloseButtonClick(object sender, EventArgs e)
        {
            if (tabControl.SelectedTabPage == null)
                return;

            XtraTabPage page = tabControl.SelectedTabPage;
            tabControl.TabPages.Remove(page);
            page.Dispose();
        }


        private void dockManager_ClosedPanel(object sender, DockPanelEventArgs e)
        {
            // Removing a closed panel from the manager keeps it out of both the saved layout and
            // the saved parts list.
            dockManager.RemovePanel(e.Panel);
        }



        protected override void Dispose(bool disposing)
        {
            // Saved once, on the first Dispose from code, while the controls still stand.
            if (disposing && !IsDisposed)
            {
                SaveHomePartLayout();
                SaveHomePartAndTab();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager();
            this.dockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barAddDockPanel = new DevExpress.XtraBars.BarSubItem();
            this.barAddTabPage = new DevExpress.XtraBars.BarSubItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // dockManager
            // 
            this.dockManager.Controller = this.dockingController;
            this.dockManager.DockingOptions.HideImmediatelyOnAutoHide = true;
            this.dockManager.Form = this;
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            this.dockManager.ClosedPanel += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockManager_ClosedPanel);
            // 
            // dockingController
            // 
            this.dockingController.LookAndFeel.SkinName = "Blue";
            this.dockingController.LookAndFeel.UseDefaultLookAndFeel = false;
            this.dockingController.PaintStyleName = "Office2003";
            this.dockingController.PropertiesBar.AllowLinkLighting = false;
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.HeaderButtons = ((DevExpress.XtraTab.TabButtons)(((DevExpress.XtraTab.TabButtons.Prev | DevExpress.XtraTab.TabButtons.Next)
                        | DevExpress.XtraTab.TabButtons.Close)));
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.PaintStyleName = "WindowsXP";
            this.barManager.SetPopupContextMenu(this.tabControl, this.popupMenu);
            this.tabControl.Size = new System.Drawing.Size(444, 353);
            this.tabControl.TabIndex = 1;
            this.tabControl.Text = "xtraTabControl1";
            this.tabControl.CloseButtonClick += new System.EventHandler(this.tabControl_CloseButtonClick);
            // 
            // barManager
            // 
            this.barManager.Controller = this.dockingController;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockManager = this.dockManager;
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barAddDockPanel,
            this.barAddTabPage});
            this.barManager.MaxItemId = 4;
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barAddDockPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barAddTabPage)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            // 
            // barAddDockPanel
            // 
            this.barAddDockPanel.Caption = "Add Dock Panel";
            this.barAddDockPanel.Id = 2;
            this.barAddDockPanel.Name = "barAddDockPanel";
            // 
            // barAddTabPage
            // 
            this.barAddTabPage.Caption = "Add Tab Page";
            this.barAddTabPage.Id = 3;
            this.barAddTabPage.Name = "barAddTabPage";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(444, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 353);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(444, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 353);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(444, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 353);
            // 
            // HomeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "HomeForm";
            this.Size = new System.Drawing.Size(444, 353);
            this.Load += new System.EventHandler(this.HomeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }



}
