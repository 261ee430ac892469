/*
 * Static entry point that lets modules reach the single main window, hold shared settings such as
 * the service address, website and user ID, show message boxes, and open forms by loading a named
 * assembly and creating a class from it by reflection. ShowForm and ShowDialog turn a
 * comma-separated form name into a class name plus string constructor arguments. GetControlsValue
 * and SetControlsValue work as a pair: the first writes a container's direct child controls to
 * UTF-8 XML bytes, and the second reads those bytes back and assigns values to controls by name.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using NG.Windows.Runtime;
using System.IO;
using System.Reflection;


namespace Framework
{
	internal delegate void AsyncAuth();

	internal delegate void AsyncGetAuthentication();

	internal delegate void AsyncLoadSevice();

    
	/// <summary>
	/// 基本框架
	/// </summary>
	public static class BPM
	{
        private static string webServiceUrl;
        private static string logid;
        private static string webSite = "http://support.example/forums/";
        /// <summary>
        /// Created when the class is first used, so every member that touches the main window works
        /// on this one instance.
        /// </summary>
        private static MainForm mainForm = new MainForm();

        /// <summary>
        /// 主框架窗口
        /// </summary>
        public static Form MainForm
        {
            get{return mainForm;}
        }
        /// <summary>
        /// web service 地址
        /// </summary>
        public static string WebServiceUrl
        {
            set { webServiceUrl = value; }
            get { return webServiceUrl; }      
        }
        /// <summary>
        /// web服务器(用于打开帮助页)
        /// </summary>
        public static string WebSite
        {
            set { webSite = value; }
            get { return webSite; }
        }
        /// <summary>
        /// 用户的标示ID
        /// </summary>
        public static string LogID
        {
            set { logid = value; }
            get { return logid; }
        }

        /// <summary>
        /// 图片列表(用于菜单和工具栏)
        /// </summary>
        public static ImageList ImageList
        {
            get { return mainForm.imageList; }
        }
		/// <summary>
		/// 提示信息
		/// </summary>
		public static string StatusMessage
		{
            set { mainForm.SetStatusMessage(value); }
		}
		/// <summary>
		/// 关闭当前已打开的窗口
		/// </summary>
		public static void RemoveTab()
        { 
            mainForm.RemoveTab();
        }
        /// <summary>
        /// 关闭所有已打开的窗口
        /// </summary>
        public static void CloseAllTab()
        { 
            mainForm.CloseAllTab();
        }

		/// <summary>
		/// 显示一个提示框
		/// </summary>
		public static void ShowMessage(string msg)
		{
            MessageBoxService.Show(msg);
		}
		/// <summary>
		/// 显示警告框
		/// </summary>
		public static void ShowWarning(string warningMsg)
		{
            // Shown through the same single-argument call as ShowMessage and ShowError, so the
            // three look alike to the user.
            MessageBoxService.Show(warningMsg);
		}
		/// <summary>
		/// 显示错误框
		/// </summary>
		public static void ShowError(string errorMsg)
		{
            MessageBoxService.Show(errorMsg);
		}
		/// <summary>
		/// 显示一个对话框
		/// </summary>
		public static void ShowBox(string msg,string title,MessageBoxIcon icon)
		{
            MessageBox.Show(msg, title, MessageBoxButtons.OK, icon);
		}
		/// <summary>
		/// 显示一个带确定或取消的对话框
		/// </summary>
		/// <param name="msg"></param>
		/// <returns></returns>
		public static DialogResult ShowConfirmBox(string msg)
		{
			// Returns OK or Cancel; the caller decides what each one means.
			return MessageBox.Show(msg, "确认", MessageBoxButtons.OKCancel);
		}
		
		/// <summary>
		/// 记录模块日志
		/// </summary>
		/// <param name="moduleNo"></param>
		/// <param name="log"></param>
		/// <returns></returns>
		public static bool Log(int moduleNo, string log)
		{          
			return true;           
            
		}

        public static System.Windows.Forms.Form ShowDialog(string dllName,string formName)
        {
           // Passes "dialog", so the form is shown modally and this call returns only after the
           // form closes.
           return ShowForm(dllName, formName, "dialog");        
        }

		/// <summary>
		/// 显示自定义Form
		/// </summary>
		/// <param name="dllName">程序集名</param>
		/// <param name="formName">form名</param>
		/// <param name="showType">
		/// 如果 tab 则不显示
		/// 如果 dialog 则显示一个模式对话框
		/// </param>
		/// <returns></returns>
		public static System.Windows.Forms.Form ShowForm(string dllName, string formName,string showType)
		{
            Form form = null;
            object[] pars = null;
			try
            {
                // Example: "Ns.OrderForm,A,12" gives class "Ns.OrderForm" and the arguments "A"
                // and "12", both as strings, so the class needs a public constructor taking that
                // many strings; a name without commas uses the parameterless constructor.
                string[] strName = formName.Split(',');
                string className = strName[0];
                if (strName.Length > 1)
                {
                    pars = new object[strName.Length-1];
                    for (int i = 0; i < strName.Length - 1; i++) 
                    {
                        pars[i] = strName[i+1];
                    }
                }

                // Load throws when the name cannot be resolved; the file in the start-up folder is
                // then tried.
                Assembly assembly = null;
                // Only a missing file is caught here; other load errors reach the outer handler.
                try { assembly = Assembly.Load(dllName); } catch (System.IO.FileNotFoundException) { }
				if (assembly == null)
				{
					// The file is looked up as dllName plus ".dll" in the application's start-up
					// folder.
					string fileName = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, dllName + ".dll");
					assembly = Assembly.LoadFrom(fileName);
					if (assembly == null)
					{
						ShowError(fileName+" 装入失败");
						return null;
					}
				}
                if (pars == null)
                { 
                    form = assembly.CreateInstance(className) as Form;
                }
                else
                {
                    // ignoreCase is true, so the class name matches regardless of case, and the
                    // default binder picks a constructor for the string arguments.
                    form = assembly.CreateInstance(className, true, BindingFlags.Default, null, pars, null, null) as Form;
                }
				
				// Also null when the class exists but does not derive from Form.
				if (form == null)
				{
					ShowError(className + " 生成失败");
					return null;
				}
                // For "tab" the form is only created and returned, and showing it is left to the
                // caller; any other value, including "dialog", shows it modally.
                if (showType == "tab")
                {
                }
                else if (showType == "dialog")
                {
					form.ShowDialog();
				}
				else
                {
					form.ShowDialog();
				}
			}
			catch(Exception ex)
			{
				// Failures are reported in a message box rather than thrown; the form is returned
				// if it was already created, otherwise null.
				ShowError(ex.Message);
			}
			return form;
		}
		/// <summary>
		/// 提取页面内所有控件值。
		/// </summary>
		/// <param name="form"></param>
		/// <returns></returns>
		public static byte[] GetControlsValue(Control form)
		{
			MemoryStream ms = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(ms,System.Text.Encoding.UTF8);
			writer.WriteStartDocument();
			// The root element is named after the container's full type name, and each direct
			// child becomes one element named after its own type; controls nested inside child
			// containers are not visited.
			writer.WriteStartElement(form.GetType().FullName);
			for(int i=0;i<form.Controls.Count;i++)
			{
                // Editors deriving from the DevExpress BaseEdit are saved by EditValue, all other
                // controls by Text.
                DevExpress.XtraEditors.BaseEdit control = form.Controls[i] as DevExpress.XtraEditors.BaseEdit;
                if (control == null)
                {
                    Control cont = form.Controls[i];
                    writer.WriteStartElement(cont.GetType().FullName);
                    writer.WriteAttributeString("name", cont.Name);
                    // Example: a TextBox named txtCode holding A1 is written as an element with
                    // name="txtCode" and value="A1".
                    writer.WriteAttributeString("value", cont.Text);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement(control.GetType().FullName);
                    writer.WriteAttributeString("name", control.Name);
                    // A null EditValue writes no value attribute, so restoring these bytes later
                    // leaves that editor unchanged.
                    if (control.EditValue != null)
                    {
                        writer.WriteAttributeString("value", control.EditValue.ToString());
                    }
                    writer.WriteEndElement();
                }
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();
			// Closing the writer also closes the stream, but ToArray still returns the written
			// bytes.
			return ms.ToArray();
		}
		/// <summary>
		/// 过滤页面控件值。
		/// </summary>
		/// <param name="form"></param>
		/// <param name="values"></param>
		public static void SetControlsValue(Control form,byte[] values)
		{
			MemoryStream ms = new MemoryStream(values);
			XmlDocument doc = new XmlDocument();
			// With no resolver, external resources referenced by the XML are not fetched while
			// loading.
			doc.XmlResolver = null;
			doc.Load(ms);
			XmlNode node = doc.DocumentElement;			
			for(int i=0;i<node.ChildNodes.Count;i++)
			{
				XmlNode item = node.ChildNodes[i];
				// Only the name attribute is used to find the control, and element names are
				// ignored. A saved name that is empty or no longer a direct child control is skipped.
				string controlName = item.Attributes["name"].Value;
                if (item.Attributes["value"] != null)
                {
                    string controlValue = item.Attributes["value"].Value;
                    // Lookup uses the Controls key among direct children only, matching the flat
                    // layout GetControlsValue writes.
                    DevExpress.XtraEditors.BaseEdit ctrl = form.Controls[controlName] as DevExpress.XtraEditors.BaseEdit;

                    if (ctrl == null)
                    {
                        if (form.Controls[controlName] != null) form.Controls[controlName].Text = controlValue;

                    }
                    else
                    {
                        // The value is assigned as a string, whatever type the editor held when it
                        // was saved.
                        ctrl.EditValue = controlValue;
                    }
                    
                }
				
			}
		}

        public static TabControl MainTabControl
        {
            get { return mainForm.mainTab; }
        }
	}

    /// <summary>
    /// 业务日志抽象类
    /// </summary>
    public interface IBusinessLogService
    {
        DataView GetSysLogDv(string ASql);
        bool InsertSysLog(int AEsCode, string AMemo);
        bool InsertSysLog(string AEsCode);
        bool InsertSysLog(string AEsCode, string AMemo);
        bool DeleteSysLog(string AEsCode);
        string GetEsName(string AEsCode);
    }

#region 

    /// <summary>
    /// 接口： IToolStrip
    /// 20091021
    /// 未使用
    /// </summary>
    internal interface IToolStrip
    {
        ToolStrip ToolStrip { get; }
    }
#endregion
}
