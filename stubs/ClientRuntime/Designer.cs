// Stand-in for the client runtime's personal designer (the form of the "IndividualDesigner"
// manager): it shows the personal layout XML of a business form chosen from the managers, or one
// of the application's common personal files, and saves it through the registered IFormDesigner
// service (a form's layout) or IndividualApplicationManager (a common file).
namespace IndividualDesigner
{
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using i6.Common.Util;
    using NG.Windows.Design;
    using NG.Windows.Interface;
    using NG.Windows.Runtime;

    public class IndividualDesignerManager : IManagerBase, IIndividualDesigner
    {
        public Form CreateForm(ShowExtraManagerInfo showInfo)
        {
            return new IndividualDesignerForm();
        }
    }

    /// <summary>
    /// The list holds the business forms' manager names, then "Common/" and each common file.
    /// </summary>
    public class IndividualDesignerForm : Form
    {
        private const string Common = "Common/";
        private readonly ComboBox documents = new ComboBox();
        private readonly TextBox xml = new TextBox();
        private readonly IInteractingService managers = (IInteractingService)ServiceManager.GetService(typeof(IInteractingService));
        private readonly IndividualApplicationManager register =
            (IndividualApplicationManager)ServiceManager.GetService(typeof(IndividualApplicationManager));

        public IndividualDesignerForm()
        {
            Text = "Designer";
            documents.Name = "cboDocument";
            documents.DropDownStyle = ComboBoxStyle.DropDownList;
            documents.Dock = DockStyle.Top;
            xml.Name = "txtXml";
            xml.Multiline = true;
            xml.ScrollBars = ScrollBars.Both;
            xml.Dock = DockStyle.Fill;
            Button save = new Button();
            save.Name = "btnSave";
            save.Text = "Save";
            save.Dock = DockStyle.Bottom;
            save.Click += delegate { Save(); };
            Controls.Add(xml);
            Controls.Add(documents);
            Controls.Add(save);

            foreach (DataRow row in RuntimeData.ReadTable("Managers.xml", "name").Rows)
            {
                if (!(managers.GetManager(row["name"].ToString()) is IIndividualDesigner)) documents.Items.Add(row["name"]);
            }
            register.Open();
            foreach (string file in register.Documents.Keys) documents.Items.Add(Common + file);
            documents.SelectedIndexChanged += delegate { xml.Text = Read(documents.Text); };
            if (documents.Items.Count > 0) documents.SelectedIndex = 0;
        }

        /// <summary>
        /// A form's saved layout from the user's local folder, or else the layout of its controls.
        /// </summary>
        private string Read(string name)
        {
            if (name.StartsWith(Common)) return register.Documents[name.Substring(Common.Length)];
            string file = Path.Combine(IndividualXmlService.LocalUserFolder, name + ".xml");
            if (File.Exists(file)) return File.ReadAllText(file);

            XmlDocument layout = new XmlDocument();
            XmlElement root = layout.CreateElement("form");
            root.SetAttribute("name", name);
            layout.AppendChild(root);
            using (Form form = managers.GetManager(name).CreateForm(null))
            {
                foreach (Control control in form.Controls)
                {
                    XmlElement element = layout.CreateElement("control");
                    element.SetAttribute("name", control.Name);
                    element.SetAttribute("type", control.GetType().Name);
                    element.SetAttribute("dock", control.Dock.ToString());
                    element.SetAttribute("height", control.Height.ToString());
                    root.AppendChild(element);
                }
            }
            StringBuilder text = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, NewLineChars = "\r\n", OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(text, settings)) layout.Save(writer);
            return text.ToString();
        }

        private void Save()
        {
            string name = documents.Text;
            if (name.StartsWith(Common))
            {
                register.Documents[name.Substring(Common.Length)] = xml.Text;
                register.Save();
            }
            else
            {
                ((IndividualDesignTimeService)ServiceManager.GetService(typeof(IFormDesigner))).SaveDesign(new LegacyFormDesignDocument(name, xml.Text));
            }
        }
    }
}
