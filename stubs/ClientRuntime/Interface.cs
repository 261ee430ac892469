// Stand-in for the client runtime's service interfaces (NG.Windows.Interface): the interfaces
// the client registers its services under, the manager interface and the show information.
using System.Collections.Generic;
using System.Windows.Forms;

namespace NG.Windows.Interface
{
    /// <summary>
    /// A manager makes the form of one business function.
    /// </summary>
    public interface IManagerBase
    {
        /// <summary>showInfo may be null.</summary>
        Form CreateForm(ShowExtraManagerInfo showInfo);
    }

    /// <summary>
    /// Marks the manager (and the design-time service) of the personal designer.
    /// </summary>
    public interface IIndividualDesigner
    {
    }

    public interface IInteractingService
    {
        IManagerBase GetManager(string name);
    }

    public enum UIStateType
    {
        Create
    }

    /// <summary>
    /// What a manager is shown with: its state, extra name/value pairs, and whether it goes into a
    /// tab of the main window (the default) or into a window of its own.
    /// </summary>
    public class ShowExtraManagerInfo
    {
        private Dictionary<string, object> additionalInfo = new Dictionary<string, object>();
        private bool showInMainTabControl = true;

        public ShowExtraManagerInfo(UIStateType uiState)
        {
        }

        /// <summary>
        /// Takes over the pairs and the tab choice of another show information.
        /// </summary>
        public ShowExtraManagerInfo(UIStateType uiState, ShowExtraManagerInfo info)
            : this(uiState)
        {
            foreach (KeyValuePair<string, object> pair in info.AdditionalInfo) additionalInfo.Add(pair.Key, pair.Value);
            showInMainTabControl = info.ShowInMainTabControl;
        }

        public Dictionary<string, object> AdditionalInfo
        {
            get { return additionalInfo; }
        }

        public bool ShowInMainTabControl
        {
            get { return showInMainTabControl; }
            set { showInMainTabControl = value; }
        }
    }

    public class FormPreparationService
    {
    }

    public interface IFormPreparationServiceGeneric
    {
    }

    public interface IWinWebInteractingService
    {
    }

    public interface IIndividualRunTimeService
    {
    }

    public interface IIndividualRunTimeServiceGeneric
    {
    }
}
