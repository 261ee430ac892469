// Stand-in for the client runtime's main-window services (NG.Windows.Frame): the service that
// places business forms in the main window's TabControl and tells subscribers of its tabs, and the
// shortcut-key service that hands mnemonics to the form of the current tab.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NG.Windows.Frame
{
    [Flags]
    public enum WinFormFrameTabControlEventType
    {
        Created = 1,
        Closed = 2,
        ALL = Created | Closed
    }

    public interface IWinFormFrameTabControlEventSubscriber
    {
        void OnTabControlEvent(WinFormFrameTabControlEventType eventType, TabPage page);
    }

    public interface IWinFormFrameTabControlEventPublisher
    {
        /// <summary>A null subscriber is ignored.</summary>
        void Subscribe(IWinFormFrameTabControlEventSubscriber subscriber, WinFormFrameTabControlEventType eventTypes);
    }

    public interface IWinFormFrameTabControlServiceGeneric
    {
        TabPage AddTab(Form form, object tag);
    }

    public class WinFormFrameTabControlServiceGeneric : IWinFormFrameTabControlServiceGeneric, IWinFormFrameTabControlEventPublisher
    {
        private readonly TabControl tabControl;
        private readonly List<KeyValuePair<IWinFormFrameTabControlEventSubscriber, WinFormFrameTabControlEventType>> subscribers
            = new List<KeyValuePair<IWinFormFrameTabControlEventSubscriber, WinFormFrameTabControlEventType>>();

        /// <summary>
        /// Raised after a form has been placed in a new tab; the sender is that form.
        /// </summary>
        public event EventHandler TabControlCreated;

        public WinFormFrameTabControlServiceGeneric(TabControl tabControl)
        {
            this.tabControl = tabControl;
            this.tabControl.ControlRemoved += delegate(object sender, ControlEventArgs e)
            {
                TabPage page = e.Control as TabPage;
                if (page != null) Publish(WinFormFrameTabControlEventType.Closed, page);
            };
        }

        public void Subscribe(IWinFormFrameTabControlEventSubscriber subscriber, WinFormFrameTabControlEventType eventTypes)
        {
            if (subscriber == null) return;
            subscribers.Add(new KeyValuePair<IWinFormFrameTabControlEventSubscriber, WinFormFrameTabControlEventType>(subscriber, eventTypes));
        }

        /// <summary>
        /// The form fills a new page titled with its text; the page carries tag and is selected.
        /// The runtime never removes pages: the window that owns the TabControl does.
        /// </summary>
        public TabPage AddTab(Form form, object tag)
        {
            TabPage page = new TabPage(form.Text);
            page.Tag = tag;
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            page.Controls.Add(form);
            tabControl.TabPages.Add(page);
            tabControl.SelectedTab = page;
            form.Show();

            Publish(WinFormFrameTabControlEventType.Created, page);
            if (TabControlCreated != null) TabControlCreated(form, EventArgs.Empty);
            return page;
        }

        private void Publish(WinFormFrameTabControlEventType eventType, TabPage page)
        {
            foreach (KeyValuePair<IWinFormFrameTabControlEventSubscriber, WinFormFrameTabControlEventType> subscriber in subscribers.ToArray())
            {
                if ((subscriber.Value & eventType) != 0) subscriber.Key.OnTabControlEvent(eventType, page);
            }
        }
    }

    public interface IWinFormFrameShortCutKeyService
    {
        bool ProcessMnemonic(char charCode);
    }

    public class WinFormFrameShortCutKeyService : IWinFormFrameShortCutKeyService
    {
        private readonly TabControl tabControl;

        public WinFormFrameShortCutKeyService(Form mainForm, TabControl tabControl)
        {
            this.tabControl = tabControl;
        }

        /// <summary>
        /// Clicks the first visible, enabled button of the current tab whose text has the
        /// mnemonic; false when there is none, so the main window handles the key itself.
        /// </summary>
        public bool ProcessMnemonic(char charCode)
        {
            if (tabControl.SelectedTab == null) return false;
            return ProcessMnemonic(tabControl.SelectedTab.Controls, charCode);
        }

        private static bool ProcessMnemonic(Control.ControlCollection controls, char charCode)
        {
            foreach (Control control in controls)
            {
                if (!control.Visible || !control.Enabled) continue;
                IButtonControl button = control as IButtonControl;
                if (button != null && Control.IsMnemonic(charCode, control.Text))
                {
                    button.PerformClick();
                    return true;
                }
                if (ProcessMnemonic(control.Controls, charCode)) return true;
            }
            return false;
        }
    }
}
