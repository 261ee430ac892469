// A small business form module for the client: the forms its navigator items open and the
// managers through which the client runtime finds them (RuntimeData/Managers.xml).
using System.Windows.Forms;
using NG.Windows.Forms;
using NG.Windows.Interface;
using NG.Windows.View.Base;

namespace WinUIDemo
{
    public class OrderForm : NGForm
    {
        public OrderForm()
        {
            Text = "Orders";
            TextBox code = new TextBox();
            code.Name = "txtCode";
            code.Dock = DockStyle.Top;
            TextBox qty = new TextBox();
            qty.Name = "txtQty";
            qty.Dock = DockStyle.Top;
            Controls.Add(qty);
            Controls.Add(code);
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
}
