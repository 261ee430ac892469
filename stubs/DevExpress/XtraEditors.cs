// Stands in for DevExpress.XtraEditors.BaseEdit (an editor holding an EditValue) and the
// DevExpress.XtraEditors.Controls.BorderStyles enumeration.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder }
}

namespace DevExpress.XtraEditors
{
    /// <summary>An editor whose value is EditValue; the box shows it as text, and typed text becomes the value.</summary>
    public class BaseEdit : TextBox
    {
        private object editValue;
        private bool settingValue;

        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                settingValue = true;
                base.Text = value == null ? "" : value.ToString();
                settingValue = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!settingValue) editValue = base.Text;
            base.OnTextChanged(e);
        }
    }
}
