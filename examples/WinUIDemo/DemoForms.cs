// A small business form module for the client: the forms its navigator items open and the
// managers through which the client runtime finds them (RuntimeData/Managers.xml).
using System.Windows.Forms;
using Framework;
using NG.Windows.Forms;
using NG.Windows.Interface;
using NG.Windows.Runtime;
using NG.Windows.View.Base;

namespace WinUIDemo
{
    /// <summary>
    /// An order (code and quantity) with the buttons a business form has: Save (confirmed, written
    /// to the business log), Note, Copy and Paste of the values between Orders forms, Close.
    /// </summary>
    public class OrderForm : NGForm
    {
        private static byte[] copied;

        public OrderForm()
        {
            Text = "Orders";
            TextBox code = new TextBox();
            code.Name = "txtCode";
            code.Dock = DockStyle.Top;
            TextBox qty = new TextBox();
            qty.Name = "txtQty";
            qty.Dock = DockStyle.Top;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Name = "buttons";
            buttons.Dock = DockStyle.Top;
            AddButton(buttons, "Save", delegate
            {
                if (BPM.ShowConfirmBox("Save order " + code.Text + "?") != DialogResult.OK) return;
                IBusinessLogService log = (IBusinessLogService)ServiceManager.GetService(typeof(IBusinessLogService));
                log.InsertSysLog("OrderSave", "Order " + code.Text + ", quantity " + qty.Text);
                BPM.StatusMessage = "Order " + code.Text + " saved";
                BPM.ShowMessage("Order " + code.Text + " saved");
            });
            AddButton(buttons, "Note", delegate { BPM.ShowDialog("WinUIDemo", "WinUIDemo.NoteForm," + code.Text); });
            AddButton(buttons, "Copy", delegate { copied = BPM.GetControlsValue(this); });
            AddButton(buttons, "Paste", delegate { if (copied != null) BPM.SetControlsValue(this, copied); });
            AddButton(buttons, "Close", delegate { BPM.RemoveTab(); });
            Controls.Add(buttons);
            Controls.Add(qty);
            Controls.Add(code);
        }

        private static void AddButton(Control panel, string text, System.EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Click += click;
            panel.Controls.Add(button);
        }
    }

    public class NoteForm : NGForm
    {
        public NoteForm(string title)
        {
            Text = title;
            Label label = new Label();
            label.Text = title;
            label.Dock = DockStyle.Fill;
            Controls.Add(label);
        }
    }

    public class OrderManager : IManagerBase, IFormPolicyManager
    {
        public Form CreateForm(ShowExtraManagerInfo showInfo) { return new OrderForm(); }
    }

    public class StockManager : IManagerBase, IFormPolicyManager
    {
        public Form CreateForm(ShowExtraManagerInfo showInfo) { return new NoteForm("Stock"); }
    }

    public class PageManager : IManagerBase
    {
        public Form CreateForm(ShowExtraManagerInfo showInfo) { return new NoteForm("Portal page"); }
    }

    /// <summary>
    /// A designer item: the navigator opens the "IndividualDesigner" manager's designer instead.
    /// </summary>
    public class DesignManager : IManagerBase, IIndividualDesigner
    {
        public Form CreateForm(ShowExtraManagerInfo showInfo) { return new IndividualDesigner.IndividualDesignerForm(); }
    }
}
