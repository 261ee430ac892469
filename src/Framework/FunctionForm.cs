/*
 * Builds a navigator of tabbed function trees from XML files and opens the business form behind a
 * double-clicked item. On Load, LoadFunction reads a root XML whose attributes colour the tab
 * control and whose child entries each name a suite file. Rights are fetched into static tables
 * before any tree is built, because LoadItems filters nodes through HaveRight against those
 * tables. Each suite becomes a tab page holding one TreeView; the trees are kept in treeViews in
 * the same order as the pages, which SearchFunction relies on. Selecting a tab later asks the
 * native client library to run the modules that suite needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using i6.Common.Util;
using System.Xml;
using DevExpress.XtraTab;
using NG.Windows.Interface;
using NG.ViewControl.Base;
using NG.Windows.View.Base;
using System.Data.SqlClient;
using System.Reflection;
using i6.Common.Proxy;
using System.Runtime.InteropServices;
using System.Threading;
using NG.Windows.Forms;
using NG.Windows.Runtime;
using NG.Log.Log4Net;
using i6AppInfoEntity = SCM.DataEntity.Common.BPMAppInfoEntity;

namespace Framework
{
    /// <summary>
    /// Same shape as EventHandler, so TreeView_DoubleClick can be marshalled with Control.Invoke
    /// and started on a pool thread with BeginInvoke from SearchFunction.
    /// </summary>
    public delegate void AsyncMethod(object sender, EventArgs e);

    /// <summary>
    /// 功能表单
    /// </summary>
    internal class FunctionForm : Form
    {
        /// <summary>
        /// Every page/function rights row. In HaveRight, a page/function pair with no row here
        /// counts as not under rights control and is allowed.
        /// </summary>
        public static DataTable dtRightsAll = null;
        /// <summary>
        /// Rights rows granted to the logged-in user. HaveRight checks this table first, and a
        /// matching row allows the item.
        /// </summary>
        public static DataTable dtRights = null;

        /// <summary>
        /// Static, so every constructed FunctionForm replaces the logger used by all instances.
        /// </summary>
        private static ILogger logger;

        /// <summary>
        /// 功能表单构造函数
        /// </summary>
        public FunctionForm()
        {
            // The logger is keyed by the runtime type, under the "Winform" category.
            logger = new Log4NetLoggerFactory().CreateLogger(this.GetType(), "Winform");

            logger.Info("Function Form Create Start");

            // Wires Load to FunctionForm_Load, so the navigator is built when the form is first
            // shown, not in the constructor.
            InitializeComponent();

            logger.Info("Function Form Create End");

            // The worker's DoWork runs the same LoadFunction as the Load handler.
            _backgroundWorker = new BackgroundWorker();

            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Completion only logs; no result is read from the worker.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            logger.Info("_backgroundWorker_RunWorkerCompleted");
        }
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            LoadFunction();
        }

        /// <summary>
        /// Native entry points bound by name from ClientInner.DLL with default marshalling, so the
        /// strings go out as ANSI and nExe is a 64-bit integer.
        /// </summary>
        [DllImport("ClientInner.DLL")]
        public static extern IntPtr AutoRun(IntPtr hwnd, string MainProductID, string ProductID, long nExe, string para);

        [DllImport("ClientInner.DLL")]
        public static extern void SetLggName(string title);

        /// <summary>
        /// Adds key=value entries to info, skipping entry 0, as in TreeView_DoubleClick where entry
        /// 0 is the class name. Example: {"Ns.Cls","mode=edit","id=5"} adds mode→edit and id→5. An
        /// entry without '=' gives IndexOf -1, so Substring throws, and Dictionary.Add throws on a
        /// repeated key. The same dictionary is returned.
        /// </summary>
        private Dictionary<string, object> InitAdditionalInfo(ref Dictionary<string, object> info, string[] xmlString)
        {
            int length = xmlString.Length;
            for (int i = 1; i < length; i++)
            {
                int index = xmlString[i].IndexOf('=');
                string name = xmlString[i].Substring(0, index);
                string value = xmlString[i].Substring(index + 1);
                info.Add(name, value);
            }
            return info;
        }

        /// <summary>
        /// 功能表单Load事件
        /// </summary>
        private void FunctionForm_Load(object sender, EventArgs e)
        {
            // Mono raises Load again whenever the window is recreated (as when the main window
            // hides and shows); the navigator is loaded once.
            if (isFunctionLoaded) return;
            logger.Info("FunctionForm Load Start");

            // Product and series pick an edition-specific navigator file. For example, Product
            // "i6" and Series "S" give "Functioni6S.xml". It is looked up under the culture
            // folder, and if absent the generic Function.xml is used.
            functionFile = "Function" + i6AppInfoEntity.Product + i6AppInfoEntity.Series +".xml";

            string file = System.IO.Path.Combine(GetApplicationPathByCulture(), functionFile);
            if (!System.IO.File.Exists(file)) functionFile = "Function.xml";
            // Any failure while building, such as a missing file, bad XML or a service error, is
            // shown as a message. Tabs added before the failure stay on the form.
            try
            {
                logger.Info("Auth Load Start");

                LoadFunction();

                logger.Info("Auth Load End");
            }
            catch (Exception ex)
            {
                BPM.ShowError(ex.Message);
            }

            logger.Info("FunctionForm Load End");
        }

        /// <summary>
        /// Fills the three static rights tables shared by all instances from WinClientService. The
        /// user table is queried with the current OCode and LoginID, and the flag is raised once
        /// all three calls return.
        /// </summary>
        public static void GetAuthenticationData()
        {
            WinClientService service = new WinClientService();
            dtRightsAll = service.GetAllPageRights();
            dtRights = service.GetUserPageRights(i6AppInfoEntity.OCode.ToString(), i6AppInfoEntity.LoginID.ToString());
            userSuitRightsInfo = service.GetUserSuitRightsInfo();
            GetAuthenticationFlag = true;
        }
        
        /// <summary>
        /// 功能组件XML文件名
        /// </summary>
        private string functionFile = "Function.xml";
        /// <summary>
        /// Created in the constructor and wired to LoadFunction and a logging completion handler.
        /// </summary>
        private BackgroundWorker _backgroundWorker=null;
        /// <summary>
        /// Reused for each suite in LoadFunction, so after loading it refers to the last tab built.
        /// </summary>
        private XtraTabPage tabPage=null ;
        /// <summary>
        /// Set per suite just before LoadItems runs, and read throughout that call's recursion, so
        /// it must be assigned before building each tree.
        /// </summary>
        private bool IsLoadDMC = false;
        private bool isFunctionLoaded = false;
        private static bool GetAuthenticationFlag = false;
        private static bool BackgroundWorkerFlag = false;
        /// <summary>
        /// Maps a tab page name to its comma-separated reldownload list. Hashtable.Add throws if
        /// two suites share a name.
        /// </summary>
        private Hashtable HtSuiteDownLoad = new Hashtable();
        public static DataTable userSuitRightsInfo = null;
        /// <summary>
        /// Index i here matches tabControl.TabPages[i], because both are appended together for each
        /// suite.
        /// </summary>
        private List<TreeView> treeViews = new List<TreeView>();
        /// <summary>
        /// Parses "R,G,B" decimal text, e.g. "255,128,0", into an opaque colour. Extra parts are
        /// ignored. Fewer than three parts, non-numeric text or values outside 0–255 throw, and
        /// callers swallow that so the default colour stays.
        /// </summary>
        private Color GetColor(string sColor)
        {
            string[] colors = sColor.Split(',');
            return Color.FromArgb(int.Parse(colors[0]), int.Parse(colors[1]), int.Parse(colors[2]));
        }

        /// <summary>
        /// Builds every tab from the navigator XML. Root attributes colour the whole tab control.
        /// Each root child is then filtered by suite rights, turned into a tab with its own
        /// colours, and filled with a tree read from the suite file that child names.
        /// </summary>
        private void LoadFunction()
        {
            logger.Info("LoadFunction True Start");

            XmlDocument document = new XmlDocument();

            string file = System.IO.Path.Combine(GetApplicationPathByCulture(), functionFile);
            // XmlDocument.Load throws if the file is missing or malformed, and FunctionForm_Load
            // catches it.
            document.Load(file);
            XmlNode rootNode = document.DocumentElement;
            // Each colour attribute is applied in its own try block, so one bad value skips only
            // that setting.
            if (rootNode.Attributes["backcolor"] != null)
            {
                try
                {
                    tabControl.BackColor = GetColor(rootNode.Attributes["backcolor"].Value);
                }
                catch { }
            }

            if (rootNode.Attributes["headerbackcolor"] != null)
            {
                try
                {
                    tabControl.AppearancePage.Header.BackColor = GetColor(rootNode.Attributes["headerbackcolor"].Value);
                    tabControl.AppearancePage.Header.Options.UseBackColor = true;
                }
                catch { }
            }

            if (rootNode.Attributes["headerbackcolor2"] != null)
            {
                try
                {
                    tabControl.AppearancePage.Header.BackColor2 = GetColor(rootNode.Attributes["headerbackcolor2"].Value);
                    tabControl.AppearancePage.Header.Options.UseBackColor = true;
                }
                catch { }
            }

            if (rootNode.Attributes["headeractivebackcolor"] != null)
            {
                try
                {
                    tabControl.AppearancePage.HeaderActive.BackColor = GetColor(rootNode.Attributes["headeractivebackcolor"].Value);
                    tabControl.AppearancePage.HeaderActive.Options.UseBackColor = true;

                }
                catch { }
            }

            if (rootNode.Attributes["headeractivebackcolor2"] != null)
            {
                try
                {
                    tabControl.AppearancePage.HeaderActive.BackColor2 = GetColor(rootNode.Attributes["headeractivebackcolor2"].Value);
                    tabControl.AppearancePage.HeaderActive.Options.UseBackColor = true;

                }
                catch { }
            }

            if (rootNode.Attributes["headertrackedbackcolor"] != null)
            {
                try
                {
                    tabControl.AppearancePage.HeaderHotTracked.BackColor = GetColor(rootNode.Attributes["headertrackedbackcolor"].Value);
                    tabControl.AppearancePage.HeaderHotTracked.Options.UseBackColor = true;
                }
                catch { }
            }

            if (rootNode.Attributes["headertrackedbackcolor2"] != null)
            {
                try
                {
                    tabControl.AppearancePage.HeaderHotTracked.BackColor2 = GetColor(rootNode.Attributes["headertrackedbackcolor2"].Value);
                    tabControl.AppearancePage.HeaderHotTracked.Options.UseBackColor = true;

                }
                catch { }
            }
            string supportproject = string.Empty;

            // Rights must be in place before the loop, since LoadItems consults them through
            // HaveRight for every node.
            GetAuthenticationData();
            logger.Info("While Start");
            logger.Info("While End");
            // Each root child is read for its file, name and text attributes.
            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
            {
                // The suite's tree file is resolved against the culture folder. If it does not
                // exist, the suite gets no tab at all.
                file = System.IO.Path.Combine(GetApplicationPathByCulture(), rootNode.ChildNodes[i].Attributes["file"].Value);
                if (!System.IO.File.Exists(file)) continue;

                // Only for product "i6", compared case-insensitively, a suite other than DMC or
                // GUP needs a userSuitRightsInfo row whose moduleno matches its name. SCM is
                // looked up as EC, so name "SCM" gives the filter "moduleno = 'EC'", and no rows
                // means no tab.
                if (i6AppInfoEntity.Product.ToLower() == "i6")
                {
                    supportproject = rootNode.ChildNodes[i].Attributes["name"].Value;

                    if (!supportproject.Equals("DMC") && !supportproject.Equals("GUP"))
                    {

                        if (supportproject.Equals("SCM")) supportproject = "EC";
                        DataRow[] dr = userSuitRightsInfo.Select("moduleno = '" + supportproject + "'");
                        if (dr.Length == 0) continue;
                    }
                }
                tabPage = new XtraTabPage();

                // With an image attribute, the header shows only the image. The text is used
                // instead when the image file cannot be loaded.
                if (rootNode.ChildNodes[i].Attributes["image"] == null)
                {
                    tabPage.Text = rootNode.ChildNodes[i].Attributes["text"].Value;
                }
                else
                {

                    try
                    {
                        file = System.IO.Path.Combine(GetApplicationPathByCulture(), rootNode.ChildNodes[i].Attributes["image"].Value);
                        tabPage.Image = Image.FromFile(file);
                    }
                    catch
                    {
                        tabPage.Text = rootNode.ChildNodes[i].Attributes["text"].Value;
                    }
                }

                // Per-suite colours are applied to this page's own appearance, on top of the
                // control-wide colours set from the root attributes.
                if (rootNode.ChildNodes[i].Attributes["headerbackcolor"] != null)
                {
                    try
                    {
                        tabPage.Appearance.Header.BackColor = GetColor(rootNode.ChildNodes[i].Attributes["headerbackcolor"].Value);
                        tabPage.Appearance.Header.Options.UseBackColor = true;
                    }
                    catch { }
                }

                if (rootNode.ChildNodes[i].Attributes["headerbackcolor2"] != null)
                {
                    try
                    {
                        tabPage.Appearance.Header.BackColor2 = GetColor(rootNode.ChildNodes[i].Attributes["headerbackcolor2"].Value);
                        tabPage.Appearance.Header.Options.UseBackColor = true;
                    }
                    catch { }
                }

                if (rootNode.ChildNodes[i].Attributes["headeractivebackcolor"] != null)
                {
                    try
                    {
                        tabPage.Appearance.HeaderActive.BackColor = GetColor(rootNode.ChildNodes[i].Attributes["headeractivebackcolor"].Value);
                        tabPage.Appearance.HeaderActive.Options.UseBackColor = true;
                    }
                    catch { }
                }

                if (rootNode.ChildNodes[i].Attributes["headeractivebackcolor2"] != null)
                {
                    try
                    {
                        tabPage.Appearance.HeaderActive.BackColor2 = GetColor(rootNode.ChildNodes[i].Attributes["headeractivebackcolor2"].Value);
                        tabPage.Appearance.HeaderActive.Options.UseBackColor = true;

                    }
                    catch { }
                }

                if (rootNode.ChildNodes[i].Attributes["headertrackedbackcolor"] != null)
                {
                    try
                    {
                        tabPage.Appearance.HeaderHotTracked.BackColor = GetColor(rootNode.ChildNodes[i].Attributes["headertrackedbackcolor"].Value);
                        tabPage.Appearance.HeaderHotTracked.Options.UseBackColor = true;
                    }
                    catch { }
                }

                if (rootNode.ChildNodes[i].Attributes["headertrackedbackcolor2"] != null)
                {
                    try
                    {
                        tabPage.Appearance.HeaderHotTracked.BackColor2 = GetColor(rootNode.ChildNodes[i].Attributes["headertrackedbackcolor2"].Value);
                        tabPage.Appearance.HeaderHotTracked.Options.UseBackColor = true;
                    }
                    catch { }
                }


                // The DMC check ignores case. A SYSTEM user on this tab sees every node in
                // LoadItems.
                if ((rootNode.ChildNodes[i].Attributes["name"].Value.ToString()).ToUpper() == "DMC")
                {
                    IsLoadDMC = true;
                }
                else
                {
                    IsLoadDMC = false;
                }

                // All trees share BPM.ImageList, which LoadItems fills by image key. The Tag keeps
                // the suite's XML element.
                TreeView treeView = new TreeView();
                treeView.ItemHeight = 18;
                treeView.ImageList = BPM.ImageList;
                treeView.ImageIndex = -1;
                treeView.SelectedImageIndex = -1;
                treeView.StateImageList = BPM.ImageList;
                treeView.BorderStyle = BorderStyle.None;
                treeView.Dock = DockStyle.Fill;
                treeView.Tag = rootNode.ChildNodes[i];
                treeView.DoubleClick += new EventHandler(TreeView_DoubleClick);

                XmlDocument itemsXml = new XmlDocument();
                file = System.IO.Path.Combine(GetApplicationPathByCulture(), rootNode.ChildNodes[i].Attributes["file"].Value);
                // An edition-specific file is tried first: with TradeEditType 1, "Func.xml"
                // becomes "Func1.xml".
                string overrideFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileNameWithoutExtension(file) + i6AppInfoEntity.TradeEditType + System.IO.Path.GetExtension(file));
                if (System.IO.File.Exists(overrideFile))
                {
                    file = overrideFile;
                }
                // A load failure is reported and building continues. LoadItems returns at once
                // when there is no document element, leaving the tab's tree empty.
                try
                {
                    itemsXml.Load(file);
                }
                catch (Exception ex)
                {
                    BPM.ShowError(ex.Message);
                }

                XmlNode groupxmlnode = itemsXml.DocumentElement;

                LoadItems(treeView.Nodes, groupxmlnode);
                // The first top-level node is expanded, then folders with nothing under them are
                // pruned.
                if (treeView.Nodes.Count > 0)
                {
                    treeView.Nodes[0].Expand();

                    RemoveEmptyNodes(treeView.Nodes);

                }

                // The tab name is the suite name, which becomes the key
                // tabControl_SelectedPageChanged uses in HtSuiteDownLoad. A missing reldownload is
                // stored as "".
                tabPage.Name = rootNode.ChildNodes[i].Attributes["name"].Value.ToString();
                XmlAttribute reldownloadAttribute = rootNode.ChildNodes[i].Attributes["reldownload"];
                string reldld = reldownloadAttribute == null ? null : reldownloadAttribute.Value;
                if (reldld == null) reldld = "";
                HtSuiteDownLoad.Add(tabPage.Name, reldld);
                // The tree is added to treeViews in the same step the page is added to the tab
                // control, keeping the two lists index-aligned.
                tabPage.Controls.Add(treeView);
                treeViews.Add(treeView);
                tabControl.TabPages.Add(tabPage);
            }
            // Set only after every tab exists, so selection changes raised while tabs are being
            // added are ignored by tabControl_SelectedPageChanged.
            isFunctionLoaded = true;
            this.DownLoadCommonIndividualXml();
            BackgroundWorkerFlag = true;
            logger.Info("LoadFunction End");
        }

        /// <summary>
        /// 下载公共的个性化XML
        /// </summary>
        private void DownLoadCommonIndividualXml()
        {
            // DownloadCommonIndividualXmls fills this through ref with a message, which is shown
            // when the call returns false.
            string downLoadResult = string.Empty;

            if (!IndividualXmlService.DownloadCommonIndividualXmls(ref downLoadResult))
            {
                MessageBoxService.Show(downLoadResult);
            }
        }

        /// <summary>
        /// 删除XmlNode树中空的WinForm业务套件
        /// </summary>
        private void RemoveEmptyNodes(TreeNodeCollection treeNodes)
        {
            // Walks backwards so that removing a node does not shift the indices still to be
            // visited. Leaves whose image key is "folder.gif" or empty are removed, while leaves
            // with any other image are business items and stay. The check is made before
            // recursing, so a folder whose children are all pruned is kept in this pass.
            for (int i = treeNodes.Count - 1; i >= 0; i--)
            {
                if (treeNodes[i].Nodes.Count == 0)
                {
                    if (treeNodes[i].ImageKey == "folder.gif" || treeNodes[i].ImageKey == "")
                    {
                        //仅有业务功能套件,未装入实际的业务组件时,ImageKey为"folder.gif".此功能套件应该删除.
                        //无业务功能套件时,ImageKey为"".此功能套件应该删除.
                        treeNodes[i].Remove();
                    }
                }
                else
                {
                    RemoveEmptyNodes(treeNodes[i].Nodes);
                }
            }
        }

        private void InitializeEditManagers()
        {
        }


        /// <summary>
        /// 加载组件到界面
        /// </summary>
        private void LoadItems(TreeNodeCollection treeNodes, XmlNode groupXmlNode)
        {
            // Recursive: each child element of groupXmlNode becomes a TreeNode, and the element's
            // own children are loaded beneath it.
            if (groupXmlNode == null) return;

            InteractingService interactingService = ServiceManager.GetService(typeof(IInteractingService)) as InteractingService;

            foreach (XmlNode node in groupXmlNode.ChildNodes)
            {
                string imageFile = "";
                string file = "";
                // The XmlNode stays in the Tag, because TreeView_DoubleClick and SearchTree read
                // its attributes. A text attribute is required.
                TreeNode treeNode = new TreeNode();
                treeNode.Tag = node;
                treeNode.Text = node.Attributes["text"].Value;
                treeNode.ImageIndex = -1;
                // Images are cached in the shared BPM.ImageList keyed by their relative path, so
                // each file is read once across all trees. A missing file makes Image.FromFile
                // throw, and the Load handler reports it.
                if (node.Attributes["image"] != null)
                {
                    imageFile = node.Attributes["image"].Value;
                    if (imageFile != "")
                    {
                        if (!BPM.ImageList.Images.ContainsKey(imageFile))
                        {
                            file = System.IO.Path.Combine(GetApplicationPathByCulture(), imageFile);
                            Image image = Image.FromFile(file);
                            BPM.ImageList.Images.Add(imageFile, image);
                        }
                        treeNode.ImageKey = imageFile;
                    }

                    imageFile = "";
                }

                if (node.Attributes["selectedimage"] != null)
                {
                    imageFile = node.Attributes["selectedimage"].Value;
                    if (imageFile != "")
                    {
                        if (!BPM.ImageList.Images.ContainsKey(imageFile))
                        {
                            file = System.IO.Path.Combine(GetApplicationPathByCulture(), imageFile);
                            Image image = Image.FromFile(file);
                            BPM.ImageList.Images.Add(imageFile, image);
                        }
                        treeNode.SelectedImageKey = imageFile;
                    }

                    imageFile = "";
                }

                // Under the DMC tab, a user whose UserType is "SYSTEM" in any case gets the node
                // without rights or Visible checks.
                if (IsLoadDMC && i6AppInfoEntity.UserType.ToUpper() == "SYSTEM")
                {
                    treeNodes.Add(treeNode);
                }
                else
                {
                    if (node.Attributes["rightname"] != null)
                    {
                        //校验右边，有显示，没有不显示
#region 页面权限验证

                        string[] rights = node.Attributes["rightname"].Value.Split(':');
                        // rightname holds colon-separated segments, with the page first and an
                        // optional funcname=… segment. "OrderPage:funcname=Edit" gives page
                        // "OrderPage" and function "Edit". The segment is found by a
                        // case-insensitive substring match, and its value is the text after the
                        // first '='.
                        string pageName = rights[0];
                        string funcName = string.Empty;
                        foreach (string s in rights)
                        {
                            if (s.ToLower().IndexOf("funcname") > -1)
                            {
                                funcName = s.Split('=')[1];
                                break;
                            }
                        }

#endregion

                        // Only an exact "false" hides a node, so "False" or any other value keeps
                        // it shown.
                        if (HaveRight(pageName, funcName))
                        {
                            if (node.Attributes["Visible"] == null) treeNodes.Add(treeNode);
                            else
                            {
                                if (node.Attributes["Visible"].Value != "false") treeNodes.Add(treeNode);
                            }
                        }
                    }
                    else
                    {
                        if (node.Attributes["Visible"] == null) treeNodes.Add(treeNode);
                        else
                        {
                            if (node.Attributes["Visible"].Value != "false") treeNodes.Add(treeNode);
                        }
                    }
                }

                // Children are built even when this node failed the rights check, but they are
                // discarded with it since it was never attached. Visible="false" stops the
                // descent.
                if (node.Attributes["Visible"] == null) this.LoadItems(treeNode.Nodes, node);
                else
                {
                    if (node.Attributes["Visible"].Value != "false") this.LoadItems(treeNode.Nodes, node);
                }
            }
        }

        /// <summary>
        /// 页面权限验证
        /// </summary>
        /// <param name="pageName">页面</param>
        /// <param name="funcName">功能</param>
        /// <returns>有无权限</returns>
        private bool HaveRight(string pageName, string funcName)
        {
            // Rule: a matching row in the user's rights allows the item. Otherwise the item is
            // allowed only when dtRightsAll has no row for it, meaning the page is not
            // rights-controlled. With both tables null, the result is false. An empty funcName
            // matches any function of the page. Example: the user lacks (OrderPage, Edit) but
            // dtRightsAll lists it, so the result is false.
            DataRow[] drs;
            //用户权限验证
            if (dtRights != null)
            {
                if (funcName.Length > 0)
                {
                    drs = dtRights.Select("pagename = '" + pageName + "' and funcname = '" + funcName + "'");
                }
                else
                {
                    drs = dtRights.Select("pagename = '" + pageName + "'");
                }

                if (drs.Length > 0)
                {
                    return true;
                }
            }


            //默认权限验证
            if (dtRightsAll != null)
            {
                if (funcName.Length > 0)
                {
                    drs = dtRightsAll.Select("pagename = '" + pageName + "' and funcname = '" + funcName + "'");
                }
                else
                {
                    drs = dtRightsAll.Select("pagename = '" + pageName + "'");
                }

                if (drs.Length == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 双击树节点加载WinForm编辑业务套件并赋属性值,将实例套件打包成dllname$classname作为自身Tag值
        /// </summary>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            // SearchFunction starts this handler on a pool thread through BeginInvoke. Invoke runs
            // it again synchronously on the UI thread before any control is touched.
            if (this.InvokeRequired)
            {
                AsyncMethod method = new AsyncMethod(TreeView_DoubleClick);
                this.Invoke(method, new object[] { sender, e });
            }
            else
            {
                logger.Info("Start TreeView_DoubleClick");

                // A sender that is not a TreeView, no selected node, or a Tag that is not an
                // XmlNode all do nothing.
                TreeView treeView = sender as TreeView;
                if (treeView == null) return;
                if (treeView.SelectedNode == null) return;
                XmlNode node = treeView.SelectedNode.Tag as XmlNode;
                if (node == null) return;
                Control control = null;
                object[] parameters = null;
                string dllName = null;
                string className = null;
                string showtype = null;

                try
                {
                    // showtype values read below: "exe", "webpage", "tab" and "dialog". An absent
                    // showtype or any other value takes the default path.
                    if (node.Attributes["showtype"] != null) showtype = node.Attributes["showtype"].Value;

                    if (node.Attributes["dllname"] == null) return;
                    if (node.Attributes["classname"] == null) return;

                    dllName = node.Attributes["dllname"].Value;

                    // An exe item starts the file named by dllname relative to the startup folder.
                    // Even so, classname must be present, because of the check above.
                    if (showtype == "exe")
                    {
                        string exefileName = System.IO.Path.Combine(Application.StartupPath, dllName);
                        System.Diagnostics.Process.Start(exefileName);
                        return;
                    }

                    // classname is "Class,key=value,…". "Ns.OrderForm,mode=edit" gives className
                    // "Ns.OrderForm" and parameters {"mode=edit"}, passed as constructor arguments
                    // on the GUP path.
                    string[] parameterArray = node.Attributes["classname"].Value.Split(',');

                    className = parameterArray[0];

                    if (parameterArray.Length > 1)
                    {
                        parameters = new object[parameterArray.Length - 1];
                        for (int i = 0; i < parameterArray.Length - 1; i++)
                        {
                            parameters[i] = parameterArray[i + 1];
                        }
                    }
                    // rightname is required here for every non-exe item. A missing attribute ends
                    // in the catch below and is shown to the user.
                    string[] rights = node.Attributes["rightname"].Value.Split(':');

                    string pageName = rights[0];
                    string funcName = string.Empty;
                    foreach (string s in rights)
                    {
                        if (s.ToLower().IndexOf("funcname") > -1)
                        {
                            funcName = s.Split('=')[1];
                            break;
                        }
                    }

                    // A web page item hands the whole classname value to ShowManager without extra
                    // info.
                    if (showtype == "webpage")
                    {
                        InteractingServiceGenericHelp.ShowManager<ShowExtraManagerInfo>(node.Attributes["classname"].Value, null, null);
                        return;
                    }

                    if (node.Attributes["showtype"] != null) showtype = node.Attributes["showtype"].Value;

                    // Key example: dllname "Order" and classname "Ns.OrderForm,mode=edit" give
                    // "Order$Ns.OrderForm,mode=edit". It becomes the control's Tag and the tab
                    // key.
                    string key = dllName + "$" + node.Attributes["classname"].Value;


                    // Compares the item element's own name attribute. Only GUP items are created
                    // by reflection; every other item is opened through the interacting service.
                    if (!node.Attributes["name"].Value.Equals("GUP"))
                    {
                        IInteractingService service = ServiceManager.GetService(typeof(IInteractingService)) as IInteractingService;
                        if (service != null)
                        {
                            // AdditionalInfo receives ClassName (the page) and FuncName, then each
                            // key=value from classname, then each key=value segment of rightname.
                            // "OrderPage:funcname=Edit" therefore also adds "funcname"→"Edit".
                            ShowExtraManagerInfo info = new ShowExtraManagerInfo(UIStateType.Create);
                            info.AdditionalInfo.Add("ClassName", pageName);
                            info.AdditionalInfo.Add("FuncName", funcName);
                            int lengthArr = parameterArray.Length;
                            for (int i = 1; i < lengthArr; i++)
                            {
                                int index = parameterArray[i].IndexOf('=');
                                string name = parameterArray[i].Substring(0, index);
                                string value = parameterArray[i].Substring(index + 1);
                                info.AdditionalInfo.Add(name, value);
                            }
                            foreach (string s in rights)
                            {
                                if (s.IndexOf('=') > -1)
                                {
                                    info.AdditionalInfo.Add(s.Split('=')[0], s.Split('=')[1]);
                                }
                            }


                            // Only "tab" keeps the form in the main tab control; every other show
                            // type opens it outside.
                            if (showtype != "tab")
                            {
                                info.ShowInMainTabControl = false;
                            }

                            // Managers are looked up by the short class name. "Ns.OrderForm" gives
                            // "OrderForm", and a name without a dot is used whole because
                            // LastIndexOf returns -1.
                            string formName = className.Substring(className.LastIndexOf(".") + 1);

                            IManagerBase manager = service.GetManager(formName); //获得

                            if (manager is IIndividualDesigner)
                            {
                                InteractingServiceGenericHelp.ShowDesigner("IndividualDesigner", "IndividualDesigner");
                                return;
                            }

                            // Only a manager implementing an interface whose name contains
                            // "IFormPolicyManager" is shown. Either way the method returns, so the
                            // dialog and tab code below serves the GUP path.
                            System.Type[] types = manager.GetType().GetInterfaces();
                            foreach (System.Type type in types)
                            {
                                if (type.Name.IndexOf("IFormPolicyManager") >= 0)
                                {
                                    //FFBug#0091:功能进入后页面显示如同关入缓冲器中（XP疑似该样子）
                                    Application.DoEvents();

                                    ShowExtraManagerInfo showInfo = new ShowExtraManagerInfo(UIStateType.Create, info);
                                    InteractingServiceGenericHelp.ShowManager<ShowExtraManagerInfo>(formName, showInfo, null);
                                    break;
                                }
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Loads dllname + ".dll" from the startup folder and creates className
                        // ignoring case, passing the classname parameters as constructor
                        // arguments. An NGForm takes its RightFuncName from the first parameter,
                        // so GUP items need at least one.
                        string fullDLLName = System.IO.Path.Combine(Application.StartupPath, dllName + ".dll");
                        Assembly asm = Assembly.LoadFrom(fullDLLName);
                        if (asm == null)
                        {
                            BPM.ShowError(fullDLLName + " 装入失败");
                            return;
                        }
                        control = asm.CreateInstance(className, true, BindingFlags.Default, null,
                                                              parameters, null, null) as Control;
                        NGForm form = control as NGForm;
                        if (form != null) form.RightFuncName = parameters[0].ToString();
                    }

                    // Also reached when no IInteractingService is registered, since control is
                    // then still null.
                    if (control == null)
                    {
                        BPM.ShowError(className + " 生成失败");
                        return;
                    }
                    control.Tag = key;

                    // For "dialog", a Form is shown modally as is, and any other control is docked
                    // into a new Form. The window is disposed once it closes. Other show types are
                    // added as a tab, which needs the control to be a Form.
                    if (showtype == "dialog")
                    {
                        Form frm = null;
                        if (control is Form) // form maybe is a child form
                        {
                            frm = control as Form;
                            frm.ShowDialog();
                        }
                        else
                        {
                            frm = new Form();
                            control.Dock = DockStyle.Fill;
                            frm.Controls.Add(control);
                            frm.ShowDialog();
                        }
                        frm.Dispose();
                    }
                    else
                    {
                        // Any other show type places the form in a new tab of the main window.
                        ((NG.Windows.Frame.IWinFormFrameTabControlServiceGeneric)ServiceManager.GetService(typeof(NG.Windows.Frame.IWinFormFrameTabControlServiceGeneric))).AddTab((Form)control, key);
                    }

                    // Focus returns to the navigator tree after the form is shown.
                    treeView.Focus();
                }
                catch (Exception ex)
                {

                    // Reflection wraps constructor failures in an outer exception, so the inner
                    // message is included to show the actual cause.
                    if (ex.InnerException != null)
                        BPM.ShowError(ex.Message + "\n InnerException:" + ex.InnerException.Message + "\n StackTrace:" + ex.StackTrace);
                    else BPM.ShowError(ex.Message + "\n StackTrace:" + ex.StackTrace);
                }



            }
        }

        /// <summary>
        /// 从配置文件获得Webservice服务器的地址和端口
        /// </summary>
        /// <returns></returns>
        private string GetServernameFromConfig()
        {
            string serverName = "";
            XmlDocument xml = new XmlDocument();
            string file = Application.StartupPath + "\\BPM.exe.config";
            xml.Load(file);
            XmlNodeList nodeList = xml.GetElementsByTagName("add");
            int len = 0;
            for (; len < nodeList.Count; len++)
            {

                XmlAttribute attribute = nodeList[len].Attributes["key"];
                if (attribute.Value == "kernelWebServiceUrl")
                {
                    attribute = nodeList[len].Attributes["value"];
                    serverName = attribute.Value;
                    break;
                }
            }

            if (serverName != "")
            {
                serverName = serverName.Substring(7);
                string[] urlParts = serverName.Split('/');
                serverName = "http://" + urlParts[0];

                for (int i = 1; i < urlParts.Length - 1; i++)
                {
                    serverName = serverName + "/" + urlParts[i];
                }
            }


            return serverName;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Searches every tab's tree for a node whose searchElement attribute equals text. For each
        /// tab with a match, the tab is selected and the node focused and opened through a
        /// pool-thread BeginInvoke, so the last matching tab ends up selected. Null or empty text
        /// does nothing.
        /// </summary>
        public void SearchFunction(string text, string searchElement)
        {
            logger.Info("Search Function Start");

            if (text == null || text == "") return;

            logger.Info("Search Function Start 2");
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                logger.Info("Search Function Start 1");

                // treeViews[i] is assumed to belong to TabPages[i], which LoadFunction guarantees
                // by adding both together.
                TreeNode node = SearchTree(text, treeViews[i].Nodes, searchElement);
                if (node == null) continue;
                tabControl.SelectedTabPage = tabControl.TabPages[i];
                treeViews[i].SelectedNode = node;
                treeViews[i].Focus();

                if (text == (node.Tag as XmlNode).Attributes[searchElement].Value)
                {
                    logger.Info("Open Business Form");

                    AsyncMethod method = new AsyncMethod(TreeView_DoubleClick);
                    method.BeginInvoke(treeViews[i], null, null, null);
                }
            }

            logger.Info("Search Function End");
        }

        /// <summary>
        /// Pre-order depth-first search that returns the first node whose attribute equals text
        /// exactly and case-sensitively, or null. Every Tag is an XmlNode set by LoadItems.
        /// </summary>
        private TreeNode SearchTree(string text, TreeNodeCollection nodes, string searchElement)
        {
            if (nodes == null || nodes.Count == 0) return null;

            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = (XmlNode)nodes[i].Tag;
                if (node.Attributes[searchElement] != null && node.Attributes[searchElement].Value == text)
                    return nodes[i];

                TreeNode tn = SearchTree(text, nodes[i].Nodes, searchElement);
                if (tn != null) return tn;
            }
            return null;
        }


        private void toolStrip_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the search box filling the strip beside the button with a 15-pixel margin. A
            // strip of 210 and a button of 35 give 160.
            tbSearch.Width = toolStrip.Width - btnSearch.Width - 15;
        }

        /// <summary>
        /// 根据本地的语言选择路径用来显示个性化文件里面的描述
        /// </summary>
        /// <returns></returns>
        private string GetApplicationPathByCulture()
        {

            if (Thread.CurrentThread.CurrentUICulture.IetfLanguageTag.ToString() == "zh-CN")
                return Application.StartupPath;
            else
                return System.IO.Path.Combine(Application.StartupPath, Thread.CurrentThread.CurrentUICulture.IetfLanguageTag.ToString());

        }

        /// <summary>
        /// On a tab change after loading, each module in the suite's reldownload list that
        /// WinClientService reports as installed is passed to the native AutoRun with this form's
        /// handle. "A,,B" checks "A" and "B" and skips the empty entry.
        /// </summary>
        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (!isFunctionLoaded)
                return;

            WinClientService winClientService = new WinClientService();
            // e.Page.Name must be a suite name stored by LoadFunction.
            string sDownload = HtSuiteDownLoad[e.Page.Name].ToString();
            string[] ModuleRelatedToDownload;
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "en")
                MainForm.SetLggName("English");

            ModuleRelatedToDownload = sDownload.Split(',');
            for (int r = 0; r < ModuleRelatedToDownload.Length; r++)
            {
                if (ModuleRelatedToDownload[r].Length <= 0) continue;

                if (winClientService.IsModuleInstalled( i6AppInfoEntity.Product + i6AppInfoEntity.Series, ModuleRelatedToDownload[r]))
                {
                    MainForm.AutoRun(this.Handle, i6AppInfoEntity.Product + i6AppInfoEntity.Series, ModuleRelatedToDownload[r], 0, "");


                }

            }


        }

        /// <summary>
        /// Designer-created controls; the search strip and its button are built in
        /// InitializeComponent.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tabControl;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripTextBox tbSearch;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Standard designer disposal of the components container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tab control fills the form, and the search tool strip is created
        /// hidden. The Load and SelectedPageChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionForm));
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tbSearch = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.AppearancePage.Header.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabControl.AppearancePage.Header.Options.UseBorderColor = true;
            this.tabControl.AppearancePage.HeaderActive.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabControl.AppearancePage.HeaderActive.Options.UseBorderColor = true;
            this.tabControl.AppearancePage.PageClient.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabControl.AppearancePage.PageClient.Options.UseBorderColor = true;
            this.tabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tabControl.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.PaintStyleName = "PropertyView";
            this.tabControl.Size = new System.Drawing.Size(210, 418);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControl_SelectedPageChanged);
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.CanOverflow = false;
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(210, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            this.toolStrip.Visible = false;
            this.toolStrip.SizeChanged += new System.EventHandler(this.toolStrip_SizeChanged);
            // 
            // tbSearch
            // 
            this.tbSearch.AutoSize = false;
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(100, 25);
            // 
            // btnSearch
            // 
            this.btnSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(35, 22);
            this.btnSearch.Text = "搜索";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // FunctionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(210, 418);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolStrip);
            this.Name = "FunctionForm";
            this.Text = "FunctionForm";
            this.Load += new System.EventHandler(this.FunctionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }
        
    }
}
