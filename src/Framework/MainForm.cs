/*
 * Hosts the application's main window: a tab area for business forms, a docked navigation panel, a
 * menu, a toolbar and a status strip. SetStatusInfo registers the frame's services with
 * ServiceManager, one of them on a background worker, and then loads the manager configuration.
 * OpenMainForm and OpenFuncForm show the window and build the docking navigator the first time it
 * is needed; Load also builds it when a start item ID is set. While IsCloseCheck is true, closing
 * the window only hides it; the exit paths clear the flag first. Closing a tab's form removes the
 * selected tab, and CloseAllTab closes every tab from last to first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Security;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using i6.Web;
using SCM.Common;
using SCM.DataEntity.Common;
using i6.Common.Proxy;
using i6.Common.Util;
using NG.Resources;
using NG.Windows.Manager;
using NG.Windows.Interface;
using NG.Windows.Frame;
using NG.Windows.View.Base;
using NG.Windows.Runtime;
using NG.ViewControl.Base;
using NG.Helper;
using IndividualDesigner;
using NG.Security.Runtime;
using NG.UP.Kernel.Client;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using System.Linq;
using System.Xml.Linq;
using DevExpress.XtraTab;


using Framework.Properties;
using NG.Windows.Forms;

using NG.Windows.Design;
using DevExpress.Utils;
using NG.Log.Log4Net;
using i6AppInfoEntity = SCM.DataEntity.Common.BPMAppInfoEntity;

namespace Framework
{
	public class MainForm : Form
	{
        /// <summary>
        /// Native entry point in ClientInner.DLL. OpenFuncForm calls it with this window's handle,
        /// the product+series string, the product part of the command, 0 and an empty parameter.
        /// </summary>
        [DllImport("ClientInner.DLL")]

        public static extern IntPtr AutoRun(IntPtr hwnd, string MainProductID, string ProductID, long nExe,string para);

        /// <summary>
        /// OpenFuncForm calls this with "English", and only when the current culture's two-letter
        /// language is "en".
        /// </summary>
        [DllImport("ClientInner.DLL")]
        public static extern void SetLggName(string title);

        /// <summary>
        /// Load calls this with bInvert true, which flashes the title bar once to draw attention to
        /// the window.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern bool FlashWindow(IntPtr handle, bool bInvert);

        /// <summary>
        /// Owns the image list and the three timers, so Dispose releases them through this
        /// container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuStrip mainMenu;
        private ToolStripMenuItem m_f0;
        private ToolStrip mainTool;
        public TabControl mainTab;
        internal ImageList imageList;
        private ToolStripButton btnFunction;
        private Panel topPanel;
        private StatusStrip mainStatus;
        private ToolStripStatusLabel msgStatusLabel;
        private Panel mainPanel;
        private ToolStripMenuItem m_f2;
        private ToolStripMenuItem m_f1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem m_f6;
        private ToolStripMenuItem m_f7;
        private ToolStripButton btnCancel;
        private ToolStripButton btnOrgChange;
        private ToolStripButton btnExit;
        private ToolStripMenuItem m_t0;
        private ToolStripMenuItem m_t1;
        private ToolStripTextBox tbSearch;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton btnSearch;
        private ToolStripMenuItem m_f8;
        /// <summary>
        /// Stays null until CreateNavigation runs, so the null checks in OpenFuncForm, OpenMainForm
        /// and Load serve as a "navigator not built yet" test that keeps it from being built twice.
        /// </summary>
        private Crownwood.DotNetMagic.Docking.DockingManager dockingManager=null;
        /// <summary>
        /// Set by CreateFunctionContent. The search handlers use it without a null check, so they
        /// need CreateNavigation to have run first.
        /// </summary>
        private FunctionForm frmFunction=null;
        private ToolStripProgressBar toolStripProgressBar1;
        private Panel panel2;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnClose;
        private ToolStripMenuItem m_q0;
        private ToolStripMenuItem m_q1;
        private ToolStripMenuItem m_q2;
        private ToolStripMenuItem m_q3;
        /// <summary>
        /// When true, MainForm_FormClosing cancels the close and hides the window. The exit paths
        /// set it false just before closing, and FormClosing sets it back to true after letting a
        /// close through.
        /// </summary>
        private bool IsCloseCheck = true;
        private ToolStripStatusLabel msgOperationLabel; 
        /// <summary>
        /// The status, progress and operation timers are handed to StatusStripService in
        /// InitializeService together with the status labels and progress bar.
        /// </summary>
        private System.Windows.Forms.Timer statusTimer;
        private System.Windows.Forms.Timer progressTimer;
        private ToolStripStatusLabel msgSplitLabel;
        private System.Windows.Forms.Timer operationTimer;

        /// <summary>
        /// Keyed by the string form of a tab page's Tag; RemoveTab drops a page's entry when it
        /// removes that page.
        /// </summary>
        private Dictionary<string, XtraTabPage> tabPages = new Dictionary<string, XtraTabPage>();
        private bool allowClose = true;

        private NG.Log.Log4Net.ILogger _logger;

		public MainForm()
		{
            // Created before anything else so the rest of construction can be logged.
            _logger = new Log4NetLoggerFactory().CreateLogger(this.GetType(), "Winform");
            _logger.Info("MainForm Create Start");

            // The message window gets a reference to this form. It is placed manually at (2000,
            // 2000) and shown before InitializeComponent runs.
            MessageReceiveForm frm = new MessageReceiveForm(this);
            frm.Top = 2000; 
            frm.Left = 2000;
            frm.StartPosition = FormStartPosition.Manual; 
            frm.Show();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The worker only runs AddCommonHelpService. It has no completion handler, so nothing
            // waits for that registration to finish.
            _backgroundWorker = new System.ComponentModel.BackgroundWorker();
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _logger.Info("MainForm Create End");
		}
		/// <summary>

		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a call with disposing true releases the managed components, such as the timers
			// and image list; base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainTab = new System.Windows.Forms.TabControl();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.m_f0 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_f1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_f2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_f6 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_f8 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_f7 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_t0 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_t1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_q0 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_q1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_q2 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_q3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mainTool = new System.Windows.Forms.ToolStrip();
            this.btnFunction = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tbSearch = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.btnOrgChange = new System.Windows.Forms.ToolStripButton();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.topPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mainStatus = new System.Windows.Forms.StatusStrip();
            this.msgStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.msgSplitLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.msgOperationLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.statusTimer = new System.Windows.Forms.Timer(this.components);
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.operationTimer = new System.Windows.Forms.Timer(this.components);
            this.mainMenu.SuspendLayout();
            this.mainTool.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainStatus.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTab
            // 
            resources.ApplyResources(this.mainTab, "mainTab");
            this.mainTab.Name = "mainTab";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mainMenu
            // 
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_f0,
            this.m_t0,
            this.m_q0});
            this.mainMenu.Name = "mainMenu";
            // 
            // m_f0
            // 
            this.m_f0.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_f1,
            this.m_f2,
            this.toolStripMenuItem2,
            this.m_f6,
            this.m_f8,
            this.m_f7});
            this.m_f0.Name = "m_f0";
            resources.ApplyResources(this.m_f0, "m_f0");
            // 
            // m_f1
            // 
            this.m_f1.Name = "m_f1";
            resources.ApplyResources(this.m_f1, "m_f1");
            this.m_f1.Click += new System.EventHandler(this.m_f1_Click);
            // 
            // m_f2
            // 
            this.m_f2.Name = "m_f2";
            resources.ApplyResources(this.m_f2, "m_f2");
            this.m_f2.Click += new System.EventHandler(this.m_f2_Click_1);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // m_f6
            // 
            resources.ApplyResources(this.m_f6, "m_f6");
            this.m_f6.Name = "m_f6";
            this.m_f6.Click += new System.EventHandler(this.m_f6_Click);
            // 
            // m_f8
            // 
            this.m_f8.Name = "m_f8";
            resources.ApplyResources(this.m_f8, "m_f8");
            this.m_f8.Click += new System.EventHandler(this.m_f8_Click);
            // 
            // m_f7
            // 
            this.m_f7.Name = "m_f7";
            resources.ApplyResources(this.m_f7, "m_f7");
            this.m_f7.Click += new System.EventHandler(this.m_f7_Click);
            // 
            // m_t0
            // 
            this.m_t0.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_t1});
            this.m_t0.Name = "m_t0";
            resources.ApplyResources(this.m_t0, "m_t0");
            // 
            // m_t1
            // 
            this.m_t1.Name = "m_t1";
            resources.ApplyResources(this.m_t1, "m_t1");
            this.m_t1.Click += new System.EventHandler(this.m_t1_Click);
            // 
            // m_q0
            // 
            this.m_q0.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_q1,
            this.m_q2,
            this.m_q3});
            this.m_q0.Name = "m_q0";
            resources.ApplyResources(this.m_q0, "m_q0");
            // 
            // m_q1
            // 
            this.m_q1.Name = "m_q1";
            resources.ApplyResources(this.m_q1, "m_q1");
            // 
            // m_q2
            // 
            this.m_q2.Name = "m_q2";
            resources.ApplyResources(this.m_q2, "m_q2");
            // 
            // m_q3
            // 
            this.m_q3.Name = "m_q3";
            resources.ApplyResources(this.m_q3, "m_q3");

            // 
            // mainTool
            // 
            resources.ApplyResources(this.mainTool, "mainTool");
            this.mainTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFunction,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.tbSearch,
            this.btnSearch,
            this.toolStripSeparator2,
            this.btnCancel,
            this.btnOrgChange,
            this.btnExit,
            this.btnClose});
            this.mainTool.Name = "mainTool";
            // 
            // btnFunction
            // 
            resources.ApplyResources(this.btnFunction, "btnFunction");
            this.btnFunction.Name = "btnFunction";
            this.btnFunction.Click += new System.EventHandler(this.btnFunction_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // tbSearch
            // 
            this.tbSearch.Name = "tbSearch";
            resources.ApplyResources(this.tbSearch, "tbSearch");
            // Mono lays a ToolStripTextBox out at its TextBox's preferred width, 0 without a minimum.
            this.tbSearch.TextBox.MinimumSize = (System.Drawing.Size)resources.GetObject("tbSearch.Size");
            // 
            // btnSearch
            // 
            this.btnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOrgChange
            // 
            resources.ApplyResources(this.btnOrgChange, "btnOrgChange");
            this.btnOrgChange.Name = "btnOrgChange";
            this.btnOrgChange.Click += new System.EventHandler(this.btnOrgChange_Click);
            // 
            // btnExit
            // 
            this.btnExit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnClose
            // 
            this.btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.panel2);
            this.topPanel.Controls.Add(this.panel1);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.mainTool);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mainMenu);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mainStatus
            // 
            this.mainStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msgStatusLabel,
            this.msgSplitLabel,
            this.msgOperationLabel,
            this.toolStripProgressBar1});
            resources.ApplyResources(this.mainStatus, "mainStatus");
            this.mainStatus.Name = "mainStatus";
            // 
            // msgStatusLabel
            // 
            this.msgStatusLabel.Name = "msgStatusLabel";
            resources.ApplyResources(this.msgStatusLabel, "msgStatusLabel");
            // 
            // msgSplitLabel
            // 
            this.msgSplitLabel.Name = "msgSplitLabel";
            resources.ApplyResources(this.msgSplitLabel, "msgSplitLabel");
            // 
            // msgOperationLabel
            // 
            this.msgOperationLabel.Name = "msgOperationLabel";
            resources.ApplyResources(this.msgOperationLabel, "msgOperationLabel");
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.mainTab);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.mainStatus);
            this.Controls.Add(this.topPanel);
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.mainTool.ResumeLayout(false);
            this.mainTool.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainStatus.ResumeLayout(false);
            this.mainStatus.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion


        /// <summary>
        /// commandParm has the form "product:itemId[:ref]". For example, "i6p:1001" gives product
        /// "i6p" and item "1001", and the item is then looked up by ID in the navigator. With fewer
        /// than two parts only a message is shown.
        /// </summary>
        public void OpenFuncForm(String commandParm)
        {
            _logger.Info("Open FuncForm Start");

            // Showing the window and putting it back in the taskbar undoes the hide that
            // MainForm_FormClosing performs instead of a real close.
            this.Show();
            this.ShowInTaskbar = true;

            // Any part after the third is ignored. For example, "i6p:1001:x:y" yields product
            // "i6p", item "1001" and ref "x".
            string[] commandParts = commandParm.Split(':');
            if (commandParts.Length<2)
            {

                MessageBoxService.Show("Command Parameter Erroer! Current command parameter:" + commandParm);
                return;
            }
            string productID = commandParts[0];
            string sRef = null;
            if (commandParts.Length >= 3) 
            {
                sRef = commandParts[2];
            }
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "en") SetLggName("English");
            // The main product is Product+Series. For example, Product "i6" and Series "p" give
            // "i6p", and the command's first part is passed as the product ID.
            AutoRun(Handle, i6AppInfoEntity.Product + i6AppInfoEntity.Series, commandParts[0], 0, "");
            // The navigator is created lazily here, in OpenMainForm and in Load, because frmFunction
            // exists only after CreateNavigation has run.
            if(dockingManager==null)CreateNavigation();
            string itemid = commandParts[1];

            // Searches in "ID" mode, the same mode tbSearch_KeyDown uses for Enter, not the "text"
            // mode of the search button.
            frmFunction.SearchFunction(itemid, "ID");
            _logger.Info(itemid);
            _logger.Info("Open FuncForm End");
        }

        /// <summary>
        /// Same show-and-build steps as OpenFuncForm, but without the native call or an item
        /// search.
        /// </summary>
        public void OpenMainForm()
        {
            this.Show();
            this.ShowInTaskbar = true;

            if (dockingManager == null) CreateNavigation();
        }

        private System.ComponentModel.BackgroundWorker _backgroundWorker= null;
        /// <summary>
        /// Runs on a thread-pool thread, at the same time as InitializeService runs on the UI
        /// thread.
        /// </summary>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AddCommonHelpService();
        }

        public void SetStatusInfo()
        {
            _logger.Info("SetStatusInfo Start");
            // Started before InitializeService, so the ICommonHelper registration and the main
            // registrations run concurrently, and this method does not wait for the worker.
            _backgroundWorker.RunWorkerAsync();
            InitializeService();
            // Has to come after InitializeService, because LoadManager looks up the
            // IInteractingService that InitializeService registers.
            LoadManager();
            _logger.Info("SetStatusInfo End");

            // Each field is a resource label followed by bracketed values, with two spaces between
            // fields. For example, UCode "01" and UName "Main" give the book label followed by
            // "[01|Main]".
            string statusMessage = Resources.Book + "[" + i6AppInfoEntity.UCode + "|" +
                i6AppInfoEntity.UName + "]  " +
                Resources.Org + "[" + i6AppInfoEntity.OCode + "|" +
                i6AppInfoEntity.OrgName + "]  " +
                Resources.Operator + "[" + i6AppInfoEntity.LoginID + "|" +
                i6AppInfoEntity.UserName + "]  " +
                Resources.Year + "[" + i6AppInfoEntity.CurYear + "]  " +
                Resources.Accper + "[" + i6AppInfoEntity.CurAccper.ToString() + "]";

            // Copies the login context into NGForm's static fields so forms opened later can read
            // it.
            NGForm.OCode = i6AppInfoEntity.OCode;
            NGForm.LogID = i6AppInfoEntity.LoginID;

            NGForm.UserType = i6AppInfoEntity.UserType;

            BPM.StatusMessage = statusMessage;
        }

        public void LoadManager()
        {
            _logger.Info("Load Manager Config Start");
            // The cast is an "as" cast, so this relies on InitializeService having registered an
            // InteractingService under IInteractingService.
            InteractingService interactingservice = ServiceManager.GetService(typeof(IInteractingService)) as InteractingService;
            interactingservice.Load();
            _logger.Info("Load Manager Config End");
        }

        public void CreateNavigation()
        {
            // Create the root control with the same Style as the DockingManager.InnerControl (this is important!)
            dockingManager = new DockingManager(mainPanel, VisualStyle.IDE2005);
            // Tell the manager the control to shrink as new docked controls are added to the form
            dockingManager.InnerControl = mainTab;

            // Tell the manager to keep the contents for stubs "auto hidden" controls visible.
            // Use to have a DevStudio auto hide windows hiding type effect
            dockingManager.StubsShowAll = true;

            // The navigator content is titled Resources.Navigate, and btnFunction_Click looks it
            // up in dockingManager.Contents by that same title.
            dockingManager.AddContentWithState(CreateFunctionContent(Resources.Navigate), State.DockLeft);

            // The saved layout is applied only after the content exists. Any failure, such as a
            // missing or malformed Layout.xml, is swallowed, and the navigator stays docked left
            // at its default size.
            try
            {
                string layoutpath = Path.Combine(Application.StartupPath, "Layout.xml");
                dockingManager.LoadConfigFromFile(layoutpath);

            }
            catch
            {

            }

        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            _logger.Info("MainForm Load Start");

            LoadLogo();

            // With a blank start item, no navigator is built here, and the window waits for
            // OpenMainForm or OpenFuncForm to build it.
            if (i6AppInfoEntity.ItemID.Trim() == string.Empty)
            {
            }
            else
            {
                _logger.Info("MainForm Load SearchFunction Start");
                // Load runs inside the first Show, before OpenMainForm or OpenFuncForm creates the
                // navigator.
                if (dockingManager == null) CreateNavigation();
                // Opens the configured start item by looking it up by ID in the navigator.
                frmFunction.SearchFunction(i6AppInfoEntity.ItemID.Trim(), "ID");
            }

            // Runs after the resource-based texts set in InitializeComponent, and overwrites them
            // with strings from NGResourceManage.
            LoadMutiLanguage();
            _logger.Info("Main From Load End");
            FlashWindow(Handle, true);
            // Processes pending window messages so the flash and the new layout are painted before
            // Load returns.
            System.Windows.Forms.Application.DoEvents(); 
        }

        private void LoadMutiLanguage()
        {
            // Uses the same "control.Text" keys as the form's resources, applied to the m_f and
            // m_t menu items and to the toolbar label and buttons.
            NGResourceManage rm = new NGResourceManage(typeof(MainForm));
            m_f0.Text = rm.GetString("m_f0.Text");
            m_f1.Text = rm.GetString("m_f1.Text");
            m_f2.Text = rm.GetString("m_f2.Text");
            m_f6.Text = rm.GetString("m_f6.Text");
            m_f7.Text = rm.GetString("m_f7.Text");
            m_f8.Text = rm.GetString("m_f8.Text");
            m_t0.Text = rm.GetString("m_t0.Text");
            m_t1.Text = rm.GetString("m_t1.Text");
            
            toolStripLabel1.Text = rm.GetString("toolStripLabel1.Text");
            btnCancel.Text = rm.GetString("btnCancel.Text");
            btnClose.Text = rm.GetString("btnClose.Text");
            btnExit.Text = rm.GetString("btnExit.Text");
            btnFunction.Text = rm.GetString("btnFunction.Text");
            btnOrgChange.Text = rm.GetString("btnOrgChange.Text");
            btnSearch.Text = rm.GetString("btnSearch.Text");
        }

        private void AddCommonHelpService()
        {
            // Called on the background worker thread from SetStatusInfo.
            CommonHelperService commonHelService = new CommonHelperService();
            ServiceManager.AddService(typeof(ICommonHelper), commonHelService);
        }

        private void InitializeService()
        {
            _logger.Info("InitializeService Start");
            // Service
            // InterationService
            InteractingService interactingservice = new InteractingService();
            ServiceManager.AddService(typeof(IInteractingService), interactingservice);
            ManagerProcessExecuteService managerprocessservice = new ManagerProcessExecuteService();

            // Reaches mainTab through BPM.MainForm, so BPM.MainForm must already refer to a
            // MainForm, or the cast yields null and this line throws.
            WinFormFrameTabControlServiceGeneric winformframeservice = new WinFormFrameTabControlServiceGeneric((BPM.MainForm as MainForm).mainTab);
            // Each form the tab service creates is reported to
            // tabControlServiceGeneric_TabControlCreated, which hooks that form's close event.
            winformframeservice.TabControlCreated += new EventHandler(
                tabControlServiceGeneric_TabControlCreated);

            WinWebInteractingService winwebservice = new WinWebInteractingService(BPM.MainForm);

            IndividualRunTimeServiceGeneric<ShowExtraManagerInfo> individualServicegeneric
                = new IndividualRunTimeServiceGeneric<ShowExtraManagerInfo>();

            IndividualRunTimeServiceGeneric<ShowExtraManagerInfo> individualServicegeneric2
                = new IndividualRunTimeServiceGeneric<ShowExtraManagerInfo>();

            DesignerService individualDesignerService = new DesignerService();

            FormDesignLoaderServiceGeneric formdesignloader = new FormDesignLoaderServiceGeneric();

            EventHandlerRegistrationService handlerRegService = new EventHandlerRegistrationService();

            IManagerRightService managerRightService = new ManagerRightService();

            ISupportCheckData supportCheckService = new SupportCheckData();

            // The status service drives the status strip's labels, progress bar and timers from
            // here on.
            IStatusStripService winformStatusService = new StatusStripService(mainStatus,
                msgStatusLabel, msgOperationLabel, toolStripProgressBar1,
                        statusTimer, progressTimer, operationTimer);

            UserDefineFieldService userDefineFieldService = new UserDefineFieldService();

            IBusinessLogService businessLogService = new BusinessLogService();
            ServiceManager.AddService<IBusinessLogService>(businessLogService);

            ServiceManager.AddService<ISupportCheckData>(supportCheckService);
            // The same ManagerProcessExecuteService instance answers both the process-create and
            // the process-execute interface.
            ServiceManager.AddService(typeof(IManagerProcessCreateService), managerprocessservice);
            ServiceManager.AddService(typeof(NG.Windows.Manager.IManagerProcessExecuteService), managerprocessservice);
            ServiceManager.AddService(typeof(IIndividualRunTimeService), individualServicegeneric);
            ServiceManager.AddService(typeof(IIndividualRunTimeServiceGeneric), individualServicegeneric2);

            ServiceManager.AddService(typeof(IWinFormFrameTabControlServiceGeneric), winformframeservice);
            ServiceManager.AddService(typeof(IWinWebInteractingService), winwebservice);
            ServiceManager.AddService(typeof(IIndividualRunTimeServiceGeneric), individualServicegeneric);
            ServiceManager.AddService(typeof(ILegacyFormDesignProvider), userDefineFieldService);

            // The same DesignerService instance is registered as both IIndividualDesigner and
            // IFormDesigner.
            ServiceManager.AddService(typeof(IIndividualDesigner), individualDesignerService);
            ServiceManager.AddService(typeof(IFormDesigner), individualDesignerService);
            ServiceManager.AddService(typeof(IndividualApplicationManager), new IndividualRegister());

            ServiceManager.AddService(typeof(IFormDesignLoaderServiceGeneric), formdesignloader);
            ServiceManager.AddService(typeof(IEventHandlerRegistrationService), handlerRegService);
            ServiceManager.AddService(typeof(IManagerRightService), managerRightService);

            ServiceManager.AddService(typeof(NG.Windows.Manager.IStatusStripService), winformStatusService);

            // Subscriber & publisher
            winformframeservice.Subscribe(interactingservice, WinFormFrameTabControlEventType.ALL);
            // 各工程注册窗体关闭事件，目前为IndividualDesigner.
            IManagerBase managerServiceForDesigner = interactingservice.GetManager("IndividualDesigner");
            // The "as" cast yields null if the designer manager does not implement the subscriber
            // interface.
            IWinFormFrameTabControlEventSubscriber tabControlEventSubscriberForDesigner = managerServiceForDesigner as IWinFormFrameTabControlEventSubscriber;
            IWinFormFrameTabControlEventPublisher tabControlEventPublisher = winformframeservice;

            tabControlEventPublisher.Subscribe(tabControlEventSubscriberForDesigner,
                        WinFormFrameTabControlEventType.ALL);

            // 设置界面准备服务
            FormPreparationServiceGeneric formPreparationServiceGeneric
                = new FormPreparationServiceGeneric(
                        new NG.Windows.Interface.FormPreparationService());
            ServiceManager.AddService<IFormPreparationServiceGeneric>(formPreparationServiceGeneric);

            // 快捷键
            WinFormFrameShortCutKeyService shortCutKeyService =
                new WinFormFrameShortCutKeyService(BPM.MainForm, BPM.MainTabControl);
            ServiceManager.AddService(typeof(IWinFormFrameShortCutKeyService), shortCutKeyService);

            _logger.Info("InitializeService End");
        }

        /// <summary>
        /// Creating a tab re-enables the close-all button, which CloseAllTab disables; the tab's
        /// form (the sender) removes its tab when it closes.
        /// </summary>
        private void tabControlServiceGeneric_TabControlCreated(object sender, EventArgs e)
        {
            btnClose.Enabled = true;
            ((Form)sender).FormClosed += new FormClosedEventHandler(frm_FormClosed);
        }

        /// <summary>
        /// 修改窗体title
        /// </summary>
        public void EditTitle()
        {
            string productSeries;
            productSeries = i6AppInfoEntity.Product + i6AppInfoEntity.Series;

            // The key is trimmed and lowercased, so " I6P" matches "i6p". For example, Product
            // "w3" with an empty Series selects the w3 caption and icon, and any unknown
            // combination gets the default i6 caption.
            switch (productSeries.Trim().ToLower())
            {
                case "w3":
                    this.Text = Properties.Resources.MainFormW3Text;
                    this.Icon = Properties.Resources.w3;
                    break;
                case "ge":
                    this.Text = Properties.Resources.MainFormGEText;
                    this.Icon = Properties.Resources.ge;
                    break;
                case "uic":
                    this.Text = Properties.Resources.MainFormUICText;
                    this.Icon = Properties.Resources.uic;
                    break;
                case "i6p":
                    this.Text = Properties.Resources.MainFormI6PTest;
                    this.Icon = Properties.Resources.i6;
                    break;
                case "i6s":
                    this.Text = Properties.Resources.MainFormI6STest;
                    this.Icon = Properties.Resources.i6;
                    break;
                default:
                    this.Text = Properties.Resources.MainFormI6Text;
                    this.Icon = Properties.Resources.i6;
                    break;
            }
        }
        /// <summary>
        /// 读取config文件修改AppServer连接串
        /// </summary>
        public void EditServername()
        {
            string configFileName = "WinUI.exe.config";
            string newkernelwebserviceurlvalue = GetConfigValue(configFileName, "kernelwebserviceurl");

            newkernelwebserviceurlvalue = "HTTP://" + i6AppInfoEntity.AppServerName + "/KernelService.asmx";
            ConfigOperate configOper = new ConfigOperate();

            configOper.SaveConfig(newkernelwebserviceurlvalue, configFileName);

        }
        private string GetConfigValue(string configFileName, string key)
        {
            string value = string.Empty;
            XmlDocument oDoc = new XmlDocument();
            // With no resolver, the load does not fetch external DTDs or entities.
            oDoc.XmlResolver = null;
            string path = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + configFileName;
            oDoc.Load(path);
            // Scans every <add> element in the document, matches its key without regard to case
            // and stops at the first match. If no key matches, the result is an empty string.
            XmlNodeList oXNodes = oDoc.GetElementsByTagName("add");
            for (int i = 0; i < oXNodes.Count; i++)
            {
                XmlAttribute oXAttr = oXNodes[i].Attributes["key"];
                if (oXAttr.Value.ToLower() == key.ToLower())
                {
                    oXAttr = oXNodes[i].Attributes["value"];
                    value = oXAttr.Value;
                    break;
                }
            }
            return value;
        }

        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            // The search button searches in "text" mode, while Enter in tbSearch searches by ID.
            frmFunction.SearchFunction(tbSearch.Text.Trim(), "text");
        }

        private void frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // RemoveTab removes the selected tab, so this handler assumes the form that closed
            // sits on the tab that is currently selected.
            RemoveTab();
            // The name filter already limits the list to BPM processes, so the count just follows
            // the loop index. With two or more such processes, the second one found ends the
            // current process; with one, nothing happens.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("BPM");
            int bpmCount = 0;

            for (int i = 0; i < processes.Length; i++)
            {
                if (processes[i].ProcessName == "BPM") bpmCount = bpmCount + 1;

                if (bpmCount == 2)
                {
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    break;
                }

            }
        }


        private void btnFunction_Click(object sender, System.EventArgs e)
        {
            // Looking the content up by its title brings the navigator back even after it has been
            // hidden or auto-hidden.
            this.dockingManager.ShowContent(dockingManager.Contents[Resources.Navigate]);
        }
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window closes for real when Product is "uic" in any case, or when the config's
            // Debugger value is exactly "true", which is compared case-sensitively.
            if (i6AppInfoEntity.Product.ToLower() == "uic" || GetConfigValue("WinUI.exe.config", "Debugger") == "true") IsCloseCheck = false;
            if (IsCloseCheck)
            {
                this.ShowInTaskbar = false;
                this.Hide();
                // Cancelling keeps the form and its tabs alive; OpenMainForm or OpenFuncForm shows
                // the window again.
                e.Cancel = true;
            }
            else IsCloseCheck = true;

        }

        private void m_f1_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();

            printDialog.ShowDialog();
        }

        private void m_f7_Click(object sender, EventArgs e)
        {
            // Removes the stored client language entry for the current UI culture, for example
            // "en-US", before the application exits.
            WinFormCultureInfo.DeleteClientLanguageInfo(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            _logger.Info("\tWinUI Framework Exit");

            // Tabs are closed first, so each tab's form gets its close events before the
            // application exits.
            CloseAllTab();

            // Cleared so MainForm_FormClosing lets the exit through instead of hiding the window.
            IsCloseCheck = false;
            Application.Exit();
        }

        private void m_f6_Click(object sender, EventArgs e)
        {
            CloseCurrentForm();
        }

        private void m_t1_Click(object sender, EventArgs e)
        {
            // Starts the Windows calculator as a separate process.
            System.Diagnostics.Process.Start("calc.exe", "");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void btnOrgChange_Click(object sender, EventArgs e)
        {

        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            OnExitClick();
        }

        /// <summary>
        /// Public so other code can close the window for real. The flag must be cleared before
        /// Close, or FormClosing would only hide the window.
        /// </summary>
        public void OnExitClick()
        {
            IsCloseCheck = false;
            this.Close();
        }

        public void SaveConfig()
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.XmlResolver = null;
            // The path is StartupPath plus a backslash-prefixed file name, so it assumes the
            // Windows path separator.
            string xmlPath = "\\WinUI.exe.config";
            string Path = Application.StartupPath + xmlPath;
            oDoc.Load(Path);

            XmlNodeList oXNodes = oDoc.GetElementsByTagName("add");
            for (int i = 0; i < oXNodes.Count; i++)
            {
                XmlAttribute oXAttr = oXNodes[i].Attributes["key"];
                // Matches the key case-sensitively, unlike GetConfigValue. Only the first
                // "loginInfo" entry is rewritten, and the file is saved even if no entry matched.
                if (oXAttr.Value == "loginInfo")
                {
                    oXAttr = oXNodes[i].Attributes["value"];
                    // Stored as "LoginID,OCode,OrgName", for example "u01,1001,Head office".
                    oXAttr.Value = SCM.DataEntity.Common.BPMAppInfoEntity.LoginID + "," + SCM.DataEntity.Common.BPMAppInfoEntity.OCode + "," + SCM.DataEntity.Common.BPMAppInfoEntity.OrgName;
                    break;
                }
            }
            oDoc.Save(Path);
        }

        private string GetItemName(string itemID)
        {
            System.Data.DataSet ds = new System.Data.DataSet();


            try
            {

                // A read failure shows the error and returns an empty name instead of throwing.
                ds.ReadXml(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"i6Config\i6ReportCenter_FT0.xml"));
            }
            catch (Exception ex)
            {
                BPM.ShowError(ex.Message);
                return "";
            }


            DataTable table = ds.Tables["item"];
            // Single quotes are doubled for the DataTable filter syntax, so "a'b" becomes
            // ID='a''b'; a null ID becomes ID=''.
            DataRow[] rows = table.Select("ID='" + (itemID ?? string.Empty).Replace("'", "''") + "'");
            return rows[0]["str"].ToString();//获取节点值
        }

        private void LoadLogo()
        {
            try
            {
                string logoPath;

                logoPath = Path.Combine(Application.StartupPath, "Logo.gif");
            }
            catch
            {

            }

        }

        /// <summary>
        /// 布局-导航
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        private Content CreateFunctionContent(string title)
        {
            
                // CreateNavigation runs at most once because of the dockingManager null checks, so
                // the KeyDown handler on the next line is attached only once.
                frmFunction = new FunctionForm();
                tbSearch.KeyDown += new KeyEventHandler(tbSearch_KeyDown);
                Content c = dockingManager.Contents.Add(frmFunction, title);
                // The auto-hide size is set to the same 200 by 200 size as the docked one.
                c.DisplaySize = new Size(200, 200);
                c.AutoHideSize = c.DisplaySize;

                return c;
       
        }

        private void tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                frmFunction.SearchFunction(tbSearch.Text.Trim(), "ID");
            }
        }

        internal void RemoveTab()
        {
            int index = 0;
            index = mainTab.SelectedIndex;
            // SelectedIndex is -1 when there are no tabs, and then nothing is removed.
            if (index < 0) return;

            System.Windows.Forms.TabPage tp = mainTab.TabPages[index];
            if (tp.Tag != null)
            {
                // Pages without a Tag are not in tabPages, so only tagged pages need their entry
                // removed.
                tabPages.Remove(tp.Tag.ToString());
            }
            // Mono's TabControl throws in OnEnter when a page that holds the active control is removed.
            if (tp.Contains(ActiveControl)) mainTab.Select();

            mainTab.TabPages.Remove(tp);
        }

        internal void CloseCurrentForm()
        {
            int index = 0;
            index = mainTab.SelectedIndex;
            if (index < 0) return;

            System.Windows.Forms.TabPage tp = mainTab.TabPages[index];
            // The page's first control is taken as its form. Closing it fires frm_FormClosed,
            // which calls RemoveTab to remove this same selected page.
            Form frm = tp.Controls[0] as Form;
            frm.Close();
        }

        internal void CloseAllTab()
        {
            if (mainTab.TabPages.Count == 0) return;

            // Going from the last index down keeps the lower indices valid while pages are
            // removed.
            for (int i = mainTab.TabPages.Count - 1; i >= 0; i--)
            {
                System.Windows.Forms.TabPage tp = mainTab.TabPages[i];
                // Selecting the page first makes the FormClosed handler's RemoveTab act on this
                // page and not on another one.
                mainTab.SelectedTab = tp;
                Form frm = tp.Controls[0] as Form;
                frm.Close();
                // Removes the page explicitly as well, which covers a form whose close event was
                // not hooked by TabControlCreated.
                mainTab.TabPages.Remove(tp);
            }
            // The button stays disabled until tabControlServiceGeneric_TabControlCreated enables
            // it again for a new tab.
            btnClose.Enabled = false;
        }

        internal void SetStatusMessage(string msg)
        {
            msgStatusLabel.Text = msg;
        }

        private void m_f2_Click(object sender, EventArgs e)
        {

        }

        private void Print()
        {
        }

        private void m_f2_Click_1(object sender, EventArgs e)
        {
            Print();
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // Before InitializeService registers the service, or when it does not handle the key,
            // the normal form mnemonic handling applies.
            IWinFormFrameShortCutKeyService shortCutKeyService
                = ServiceManager.GetService(typeof(IWinFormFrameShortCutKeyService))
                    as IWinFormFrameShortCutKeyService;

            if (shortCutKeyService != null)
            {
                if (shortCutKeyService.ProcessMnemonic(charCode))
                    return true;
            }

            return base.ProcessMnemonic(charCode);
        }

        private void m_f8_Click(object sender, EventArgs e)
        {
            // Same action as the toolbar's close-all button in btnClose_Click.
            CloseAllTab();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            CloseAllTab();
        }
    }
}
