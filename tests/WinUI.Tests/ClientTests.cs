/*
 * Exercises the running client started by ClientFixture. It reaches the main form's private fields
 * and handlers by reflection and does every UI access through Ui, so that access runs on the
 * client's UI thread. All tests share one client through the Client collection, so state left by
 * one test, such as open tabs, TradeEditType or files under Dir, is seen by the next. Helpers read
 * the navigator's trees as nested text, look up the client's resource strings and open items by
 * function ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using Framework;
using NG.Windows.Manager;
using NG.Windows.Runtime;
using SCM.Common;
using SCM.DataEntity.Common;
using Xunit;
using static WinUI.Tests.ClientFixture;

namespace WinUI.Tests
{
    [Collection("Client")]
    public class ClientTests
    {
        private readonly ClientFixture client;

        public ClientTests(ClientFixture client)
        {
            this.client = client;
            // Each test starts only once the main form is visible and the navigator frmFunction
            // exists with at least one tab page.
            Assert.True(WaitUntil(() => Main.Visible && Navigator != null && NavTabs.TabPages.Count > 0));
        }

        /// <summary>
        /// These helpers read private fields by name, so renaming frmFunction, tabControl or
        /// treeViews in the client breaks these tests at run time.
        /// </summary>
        private static object Navigator { get { return Field(Main, "frmFunction"); } }
        private static XtraTabControl NavTabs { get { return (XtraTabControl)Field(Navigator, "tabControl"); } }
        private static List<TreeView> Trees(object nav) { return (List<TreeView>)Field(nav, "treeViews"); }

        /// <summary>
        /// Flattens a tree to text, with siblings joined by commas and children in parentheses
        /// after their parent, for example Sales(Orders,Stock).
        /// </summary>
        private static string Texts(TreeNodeCollection nodes)
        {
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Texts(n.Nodes) + ")" : "")));
        }

        /// <summary>
        /// Reads a string property of the client's Framework.Properties.Resources by reflection, so
        /// the expected texts follow the client's current resources.
        /// </summary>
        private static string R(string name)
        {
            return (string)typeof(BPM).Assembly.GetType("Framework.Properties.Resources").GetProperty(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(null);
        }

        /// <summary>
        /// Calls the navigator's private SearchFunction on the UI thread with the function ID and
        /// "ID" as the second argument.
        /// </summary>
        private static void Search(string id) { Ui(() => Call(Navigator, "SearchFunction", id, "ID")); }

        /// <summary>
        /// Gives null when no tab is selected, which never equals an expected tab name in the
        /// waits.
        /// </summary>
        private static string SelectedTab() { return Ui(() => Main.mainTab.SelectedTab == null ? null : Main.mainTab.SelectedTab.Text); }

        [Fact]
        public void LoginFillsSessionStatusTitleAndConfig()
        {
            Assert.Equal("Admin", BPMAppInfoEntity.UserName);
            Assert.Equal(3, BPMAppInfoEntity.CurAccper);
            Assert.Equal(4, BPMAppInfoEntity.PrcPrecision);
            // Five labelled parts, each followed by two spaces except the last, filled from the
            // Login dictionary: book 001|Main, org 01|HQ, operator admin|Admin, year 2024 and
            // period 3.
            Assert.Equal(R("Book") + "[001|Main]  " + R("Org") + "[01|HQ]  " + R("Operator") + "[admin|Admin]  " + R("Year") + "[2024]  " + R("Accper") + "[3]",
                Ui(() => ((ToolStripStatusLabel)Field(Main, "msgStatusLabel")).Text));
            Assert.Equal(R("MainFormI6Text"), Ui(() => Main.Text));

            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Dir, "WinUI.exe.config"));
            // Login writes the user, org code and org name, and the kernel web service URL built
            // from the server entry, into WinUI.exe.config in Dir.
            Assert.Equal("admin,01,HQ", config.SelectSingleNode("//add[@key='loginInfo']/@value").Value);
            Assert.Equal("HTTP://127.0.0.1:8080/KernelService.asmx", config.SelectSingleNode("//add[@key='kernelwebserviceurl']/@value").Value);
            Assert.Equal("127.0.0.1:8080", new ConfigOperate().GetServerName("WinUI.exe.config"));
        }

        [Fact]
        public void NavigatorKeepsWhatRightsAllowAndTakesTheEditionFile()
        {
            // After rights are applied, only the SCM, GUP and PM tabs remain, in that order.
            Assert.Equal("SCM,GUP,PM", Ui(() => string.Join(",", NavTabs.TabPages.Cast<XtraTabPage>().Select(p => p.Name))));
            Assert.Equal("Sales(Orders,Stock),Tools(Calculator,Portal page,Form designer)", Ui(() => Texts(Trees(Navigator)[0].Nodes)));
            Assert.Equal("Projects", Ui(() => Texts(Trees(Navigator)[2].Nodes)));

            // TradeEditType is static and shared with the running client, so the finally block
            // puts it back to 0 for the other tests.
            BPMAppInfoEntity.TradeEditType = 1;
            try
            {
                object nav = Ui(() =>
                {
                    // A new navigator of the same type is made and loaded while the edition is 1,
                    // so its third tree shows the edition's items rather than those of the
                    // navigator already shown.
                    object f = Activator.CreateInstance(Navigator.GetType());
                    Call(f, "LoadFunction");
                    return f;
                });
                Assert.Equal("Projects (edition 1)", Ui(() => Texts(Trees(nav)[2].Nodes)));
            }
            finally
            {
                BPMAppInfoEntity.TradeEditType = 0;
            }
        }

        [Fact]
        public void SearchByTextWithTheButtonAndByIdWithEnter()
        {
            ToolStripTextBox box = (ToolStripTextBox)Field(Main, "tbSearch");
            // The text search opens the Stock form and also selects Stock in the first tree.
            Ui(() => { box.Text = "Stock"; ((ToolStripButton)Field(Main, "btnSearch")).PerformClick(); });
            Form stock = WaitForm("Stock");
            Assert.NotNull(stock);
            Assert.Equal("Stock", Ui(() => Trees(Navigator)[0].SelectedNode.Text));
            Ui(() => stock.Close());

            // Enter is simulated by calling the private KeyDown handler directly. The number 1006
            // is expected to open the Portal page tab.
            Ui(() => { box.Text = "1006"; Call(Main, "tbSearch_KeyDown", box, new KeyEventArgs(Keys.Enter)); });
            Assert.True(WaitUntil(() => SelectedTab() == "Portal page"));
        }

        [Fact]
        public void ItemsOpenByKindAndTabsClose()
        {
            // Sent as a portal command, PM:1001 opens Orders as a tab, and the companion for
            // product PM is logged in autorun.log.
            client.Send("PM:1001");
            Assert.True(WaitUntil(() => SelectedTab() == "Orders"));
            Assert.Contains("AutoRun main=i6 product=PM", File.ReadAllText(AutoRunLog));
            // The current tab closes while its form has the focus, and the item opens again.
            Ui(() => { Main.mainTab.SelectedTab.Controls[0].Controls["txtCode"].Focus(); Call(Main, "m_f6_Click", null, EventArgs.Empty); });
            // A count of 0 expects the Orders tab to have been the only tab open.
            Assert.Equal(0, Ui(() => Main.mainTab.TabPages.Count));
            client.Send("PM:1001");
            Assert.True(WaitUntil(() => SelectedTab() == "Orders"));
            // A second Orders tab closes (its Close button) while another window has the focus and
            // the main form's active control is still in its form, as after a dialog.
            client.Send("PM:1001");
            // Sending the same command again adds a second Orders tab instead of reselecting the
            // first.
            Assert.True(WaitUntil(() => Main.mainTab.TabPages.Count == 2));
            Ui(() =>
            {
                Main.mainTab.SelectedTab.Controls[0].Controls["txtCode"].Focus();
                using (Form dialog = new Form())
                {
                    dialog.Show();
                    dialog.Focus();
                    // RemoveTab runs while the new dialog has the focus, and using disposes the
                    // dialog right after.
                    BPM.RemoveTab();
                }
            });
            Assert.Equal(1, Ui(() => Main.mainTab.TabPages.Count));
            // Search returns before the tab appears, so the tab is waited for.
            Search("1006");
            Assert.True(WaitUntil(() => SelectedTab() == "Portal page"));

            int open = Ui(() => Main.mainTab.TabPages.Count);
            Ui(() => Call(Main, "m_f6_Click", null, EventArgs.Empty));
            // m_f6_Click removes exactly one tab. btnClose_Click then removes all remaining tabs
            // and leaves btnClose disabled.
            Assert.Equal(open - 1, Ui(() => Main.mainTab.TabPages.Count));
            Ui(() => Call(Main, "btnClose_Click", null, EventArgs.Empty));
            Assert.Equal(0, Ui(() => Main.mainTab.TabPages.Count));
            Assert.False(Ui(() => ((ToolStripButton)Field(Main, "btnClose")).Enabled));

            Search("2002");
            Form notes = WaitForm("Notes");
            // Item 2002 opens Notes as a modal dialog. Ui calls still reach the UI thread because
            // the modal loop keeps pumping messages.
            Assert.True(Ui(() => notes.Modal));
            Ui(() => notes.Close());
            Search("2003");
            // Item 2003 opens its note as a tab named Note tab instead of a dialog.
            Assert.True(WaitUntil(() => SelectedTab() == "Note tab"));

            Search("1005");
            // Item 1005 starts calc.exe as a separate process, which is polled for on this thread.
            Assert.True(SpinUntil(() => CalcRunning()));
        }

        /// <summary>
        /// SpinWait.SpinUntil checks the condition on the test thread, not the UI thread, for at
        /// most 10000 ms.
        /// </summary>
        private static bool SpinUntil(Func<bool> condition) { return SpinWait.SpinUntil(condition, 10000); }

        /// <summary>Finds the calc.exe stand-in among this machine's processes and ends it.</summary>
        private static bool CalcRunning()
        {
            // Reads /proc/<id>/cmdline for each process, so this only finds anything where /proc
            // exists. An unreadable entry counts as empty. The first match is killed before true
            // is returned, so a later check cannot match the same process.
            foreach (Process p in Process.GetProcesses())
            {
                string cmd = "";
                try { cmd = File.ReadAllText("/proc/" + p.Id + "/cmdline"); } catch { }
                if (cmd.Contains("calc.exe")) { p.Kill(); return true; }
            }
            return false;
        }

        [Fact]
        public void ToolsCalculatorStartsCalc()
        {
            // Calls the private m_t1_Click handler directly. The test expects it to launch
            // calc.exe.
            Ui(() => Call(Main, "m_t1_Click", null, EventArgs.Empty));
            Assert.True(SpinUntil(() => CalcRunning()));
        }

        [Fact]
        public void CloseHidesTheWindow()
        {
            // Closing the main form only hides it; it stays undisposed and OpenMainForm shows it
            // again, so later tests still find Main.
            Ui(() => Main.Close());
            Assert.False(Ui(() => Main.Visible));
            Assert.False(Main.IsDisposed);
            Ui(() => Main.OpenMainForm());
            Assert.True(Ui(() => Main.Visible));
        }

        [Fact]
        public void PortalLogsInAndExitEndsTheClient()
        {
            // Portal.exe gets each Login entry as key=value, plus command=main. Writing EXIT to
            // its standard input is expected to end it within 60 seconds.
            ProcessStartInfo start = new ProcessStartInfo("mono", "Portal.exe " + string.Join(" ", Login.Select(p => p.Key + "=" + p.Value)) + " command=main");
            start.WorkingDirectory = Dir;
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            Process portal = Process.Start(start);
            portal.StandardInput.WriteLine("EXIT");
            Assert.True(portal.WaitForExit(60000));
        }

        [Fact]
        public void NavigatorTabChangeStartsInstalledCompanions()
        {
            // The log is deleted first, so only the tab switch below can write to it.
            File.Delete(AutoRunLog);
            // Switching to the second tab and back fires the tab change. A companion is started
            // for PM, and none for QM.
            Ui(() => { NavTabs.SelectedTabPage = NavTabs.TabPages[1]; NavTabs.SelectedTabPage = NavTabs.TabPages[0]; });
            string log = File.ReadAllText(AutoRunLog);
            Assert.Contains("AutoRun main=i6 product=PM", log);
            Assert.DoesNotContain("product=QM", log);
        }

        [Fact]
        public void StatusStripFlashesAndClearsProgress()
        {
            // The status strip service is taken from ServiceManager, while the strip itself is
            // read from the main form's private field.
            IStatusStripService status = (IStatusStripService)ServiceManager.GetService(typeof(IStatusStripService));
            StatusStrip strip = (StatusStrip)Field(Main, "mainStatus");
            Ui(() => status.SetProgressCurrentValue("Loading", 40));
            Assert.Equal(40, Ui(() => status.ProgressCurrentValue));
            Ui(() => { status.SetProgressCurrentValue("", 100); status.MsgOperation = "Saved"; });
            Assert.Equal("Saved", Ui(() => status.MsgOperation));
            // After the operation message, the strip is expected to turn ActiveCaption. After five
            // seconds, the message, the progress and the colour are expected back at empty, 0 and
            // Control.
            Assert.True(WaitUntil(() => strip.BackColor == SystemColors.ActiveCaption));
            Thread.Sleep(5000);
            Assert.Equal("", Ui(() => status.MsgOperation));
            Assert.Equal(0, Ui(() => status.ProgressCurrentValue));
            Assert.Equal(SystemColors.Control, Ui(() => strip.BackColor));
        }

        [Fact]
        public void BpmShowsFormsWithArgumentsAndKeepsControlValues()
        {
            // ShowForm gets an assembly name, a type name with the form text after a comma, and
            // "tab". The form comes back with its text set but not visible.
            Form hello = Ui(() => BPM.ShowForm("WinUIDemo", "WinUIDemo.NoteForm,Hello", "tab"));
            Assert.Equal("Hello", hello.Text);
            Assert.False(Ui(() => hello.Visible));

            string[] copied = Ui(() =>
            {
                Form form = new WinUIDemo.OrderForm();
                // The source form has a named BaseEdit, the txtCode box and an unnamed label, and
                // the copy has a matching BaseEdit. Values move by control name through
                // GetControlsValue and SetControlsValue, and the decimal 12.5 arrives as the
                // string 12.5.
                form.Controls.Add(new DevExpress.XtraEditors.BaseEdit { Name = "edtPrice", EditValue = 12.5m });
                form.Controls["txtCode"].Text = "A1";
                form.Controls.Add(new Label { Text = "unnamed" });
                Form copy = new WinUIDemo.OrderForm();
                copy.Controls.Add(new DevExpress.XtraEditors.BaseEdit { Name = "edtPrice" });
                BPM.SetControlsValue(copy, BPM.GetControlsValue(form));
                return new[] { copy.Controls["txtCode"].Text, (string)((DevExpress.XtraEditors.BaseEdit)copy.Controls["edtPrice"]).EditValue };
            });
            Assert.Equal(new[] { "A1", "12.5" }, copied);

            IBusinessLogService log = (IBusinessLogService)ServiceManager.GetService(typeof(IBusinessLogService));
            // InsertSysLog is expected to return true, and the memo is expected to be found by
            // querying sys_log for the loginid admin.
            Assert.True(log.InsertSysLog("1001", "order saved"));
            Assert.Contains("order saved", log.GetSysLogDv("select * from sys_log where loginid = 'admin'").Cast<System.Data.DataRowView>().Select(r => r["memo"]));
        }

        [Fact]
        public void DesignerUploadsAndRegisterDownloadsPersonalFiles()
        {
            // Individual under RuntimeData.Folder is where saved files are expected. The user's
            // local OrderForm.xml is deleted so the designer has no personal copy to show.
            string server = Path.Combine(RuntimeData.Folder, "Individual");
            File.WriteAllText(Path.Combine(server, "Common", "Menu.xml"), "<menu />");
            File.Delete(Path.Combine(ManagerHelper.IndividualSettings.Directory, "admin", "OrderForm.xml"));
            Search("1007");
            Assert.True(WaitUntil(() => SelectedTab() == "Designer"));
            Form designer = Ui(() => (Form)Main.mainTab.SelectedTab.Controls[0]);
            ComboBox documents = (ComboBox)designer.Controls["cboDocument"];
            Control xml = designer.Controls["txtXml"];
            // save selects a document, returns the text shown for it, replaces that text and
            // clicks Save, all in one UI call.
            Func<string, string, string> save = (name, text) => Ui(() =>
            {
                documents.SelectedItem = name;
                string shown = xml.Text;
                xml.Text = text;
                ((Button)designer.Controls["btnSave"]).PerformClick();
                return shown;
            });

            // For OrderForm the shown layout contains txtCode, and the saved text ends up in the
            // admin folder under Individual.
            Assert.Contains("name=\"txtCode\"", save("OrderForm", "<form name=\"OrderForm\" />"));
            Assert.Equal("<form name=\"OrderForm\" />", File.ReadAllText(Path.Combine(server, "admin", "OrderForm.xml")));
            // Common/Menu.xml shows the content written above and is saved back into Common.
            Assert.Equal("<menu />", save("Common/Menu.xml", "<menu saved=\"1\" />"));
            Assert.Equal("<menu saved=\"1\" />", File.ReadAllText(Path.Combine(server, "Common", "Menu.xml")));
        }

        [Fact]
        public void HomeFormSavesItsPartsAndShowsThemAgain()
        {
            // Both layout files are removed, so the first open starts from HomeForm's defaults and
            // the second shows only what the first close saved.
            File.Delete(Path.Combine(Dir, "HomePartLayout.xml"));
            File.Delete(Path.Combine(Dir, "HomePartAndTab.xml"));
            // The Home page item opens HomeForm in a dialog; closing the dialog saves its parts.
            Func<Form> open = () =>
            {
                Search("2001");
                Form dialog = null;
                // The dialog is any modal open form whose first control's type is named HomeForm.
                // The assignment inside the condition carries the form out of the wait.
                Assert.True(WaitUntil(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Controls.Count > 0 && f.Controls[0].GetType().Name == "HomeForm")) != null));
                return dialog;
            };
            Form host = open();
            string saved = Ui(() =>
            {
                Control home = host.Controls[0];
                Call(home, "barPart_ItemClick", null, new ItemClickEventArgs(new BarButtonItem { Tag = "Notes" }));
                Call(home, "barTab_ItemClick", null, new ItemClickEventArgs(new BarButtonItem { Tag = "Orders" }));
                // The first dock panel's ID is kept so the reopened form can be checked for the
                // same panel.
                string id = ((DevExpress.XtraBars.Docking.DockManager)Field(home, "dockManager")).Panels[0].ID.ToString();
                host.Close();
                return id;
            });
            // Waiting for disposal makes sure the close, and the saving it triggers, have finished
            // before the form is opened again.
            Assert.True(WaitUntil(() => host.IsDisposed));
            host = open();
            string restored = Ui(() =>
            {
                Control home = host.Controls[0];
                DevExpress.XtraBars.Docking.DockPanel panel = ((DevExpress.XtraBars.Docking.DockManager)Field(home, "dockManager")).Panels[0];
                XtraTabControl tabs = (XtraTabControl)Field(home, "tabControl");
                string text = panel.ID + " " + panel.Text + " " + tabs.TabPages[0].Text;
                // The tab's close button, with HomeForm's active control in the tab's form while
                // another window has the focus, as after a dialog.
                tabs.TabPages[0].Controls[0].Controls["txtCode"].Focus();
                using (Form dialog = new Form())
                {
                    dialog.Show();
                    dialog.Focus();
                    // The close button handler removes the restored Orders tab, leaving no tab
                    // pages.
                    Call(home, "tabControl_CloseButtonClick", null, EventArgs.Empty);
                }
                text += " " + tabs.TabPages.Count;
                host.Close();
                return text;
            });
            // Expected: the same panel ID, the panel text Notes, the tab text Orders, and 0 tabs
            // after the close.
            Assert.Equal(saved + " Notes Orders 0", restored);
        }
    }
}
