// Stand-in for the client runtime's host part (NG.Windows.Runtime): the service registry, the
// manager registry that opens business forms in the main window's tabs or as windows, and the
// runtime's message box.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NG.Windows.Frame;
using NG.Windows.Interface;
using IndividualDesigner;

namespace NG.Windows.Runtime
{
    /// <summary>
    /// Services are registered under an interface type and found again by it; a second
    /// registration under the same type replaces the first.
    /// </summary>
    public static class ServiceManager
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void AddService(Type serviceType, object service)
        {
            lock (services)
            {
                services[serviceType] = service;
            }
        }

        public static void AddService<T>(T service)
        {
            AddService(typeof(T), service);
        }

        public static object GetService(Type serviceType)
        {
            lock (services)
            {
                object service;
                services.TryGetValue(serviceType, out service);
                return service;
            }
        }
    }

    /// <summary>
    /// The managers by name, from Managers.xml in the data folder: each row names the manager, the
    /// assembly (relative to the program's folder) and the type that implements IManagerBase.
    /// </summary>
    public class InteractingService : IInteractingService, IWinFormFrameTabControlEventSubscriber
    {
        private Dictionary<string, IManagerBase> managers;

        public void Load()
        {
            Dictionary<string, IManagerBase> loaded = new Dictionary<string, IManagerBase>();
            DataTable table = RuntimeData.ReadTable("Managers.xml", "name", "assembly", "type");
            foreach (DataRow row in table.Rows)
            {
                string assemblyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, row["assembly"].ToString());
                IManagerBase manager = Assembly.LoadFrom(assemblyFile).CreateInstance(row["type"].ToString()) as IManagerBase;
                if (manager == null)
                    throw new InvalidOperationException("Manager " + row["name"] + ": " + row["type"] + " is no IManagerBase in " + assemblyFile);
                loaded[row["name"].ToString()] = manager;
            }
            managers = loaded;
        }

        /// <summary>
        /// Null when no manager has that name. The managers are loaded on first use.
        /// </summary>
        public IManagerBase GetManager(string name)
        {
            if (managers == null) Load();
            IManagerBase manager;
            managers.TryGetValue(name, out manager);
            return manager;
        }

        /// <summary>
        /// The stand-in keeps nothing per tab, so tab events need no work here.
        /// </summary>
        public void OnTabControlEvent(WinFormFrameTabControlEventType eventType, TabPage page)
        {
        }
    }

    public static class InteractingServiceGenericHelp
    {
        /// <summary>
        /// Makes the named manager's form and shows it in a new tab of the main window, or, when
        /// showInfo says ShowInMainTabControl = false, as a window of its own.
        /// </summary>
        public static Form ShowManager<T>(string managerName, T showInfo, IWin32Window owner) where T : ShowExtraManagerInfo
        {
            IInteractingService service = ServiceManager.GetService(typeof(IInteractingService)) as IInteractingService;
            IManagerBase manager = service.GetManager(managerName);
            if (manager == null) throw new InvalidOperationException("No manager named " + managerName);

            Form form = manager.CreateForm(showInfo);
            if (showInfo == null || showInfo.ShowInMainTabControl)
            {
                IWinFormFrameTabControlServiceGeneric tabService =
                    ServiceManager.GetService(typeof(IWinFormFrameTabControlServiceGeneric)) as IWinFormFrameTabControlServiceGeneric;
                tabService.AddTab(form, managerName);
            }
            else if (owner != null) form.Show(owner);
            else form.Show();
            return form;
        }

        /// <summary>
        /// Prepares the personal files through the registered designer service, then shows the
        /// designer manager's form in a tab; designerName reaches the manager as
        /// AdditionalInfo["DesignerName"].
        /// </summary>
        public static Form ShowDesigner(string managerName, string designerName)
        {
            IndividualDesignTimeService designer = ServiceManager.GetService(typeof(IIndividualDesigner)) as IndividualDesignTimeService;
            designer.PrepareDesign();
            ShowExtraManagerInfo info = new ShowExtraManagerInfo(UIStateType.Create);
            info.AdditionalInfo.Add("DesignerName", designerName);
            return ShowManager(managerName, info, null);
        }
    }

    public static class MessageBoxService
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }

    public class FormPreparationServiceGeneric : IFormPreparationServiceGeneric
    {
        private readonly FormPreparationService service;

        public FormPreparationServiceGeneric(FormPreparationService service)
        {
            this.service = service;
        }
    }

    public class WinWebInteractingService : IWinWebInteractingService
    {
        public WinWebInteractingService(Form mainForm)
        {
        }
    }

    public class IndividualRunTimeServiceGeneric<T> : IIndividualRunTimeService, IIndividualRunTimeServiceGeneric
    {
    }
}
