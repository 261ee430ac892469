// Stand-in for Windows' calc.exe, which the client starts from Tools > Calculator:
// a one-line calculator; type an expression and press Enter to see its value.
using System;
using System.Data;
using System.Windows.Forms;

namespace Calc
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "Calculator";
            form.ClientSize = new System.Drawing.Size(240, 24);
            TextBox box = new TextBox();
            box.Dock = DockStyle.Fill;
            box.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode != Keys.Enter) return;
                try { box.Text = Convert.ToString(new DataTable().Compute(box.Text, null)); }
                catch (Exception ex) { box.Text = ex.Message; }
                box.SelectAll();
            };
            form.Controls.Add(box);
            Application.Run(form);
        }
    }
}
