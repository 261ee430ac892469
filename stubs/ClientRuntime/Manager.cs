// Stand-in for the client runtime's manager services (NG.Windows.Manager): the status strip
// interface business forms use, the manager process services and the personal-file settings.
namespace NG.Windows.Manager
{
    public interface IStatusStripService
    {
        string MsgStatus { get; }
        string MsgOperation { get; set; }
        int ProgressCurrentValue { get; }
        void SetProgressCurrentValue(string msgOperation, int progressCurrentValue);
    }

    public interface IManagerProcessCreateService
    {
    }

    public interface IManagerProcessExecuteService
    {
    }

    public class ManagerProcessExecuteService : IManagerProcessCreateService, IManagerProcessExecuteService
    {
    }

    /// <summary>
    /// Where the personal XML files of the logged-in user are kept on this machine.
    /// </summary>
    public class IndividualSettings
    {
        private string userId;
        private string directory;

        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string Directory
        {
            get { return directory; }
            set { directory = value; }
        }
    }

    public static class ManagerHelper
    {
        private static readonly IndividualSettings individualSettings = new IndividualSettings();

        public static IndividualSettings IndividualSettings
        {
            get { return individualSettings; }
        }
    }
}
