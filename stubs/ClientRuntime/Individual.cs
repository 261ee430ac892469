// Stand-in for the client runtime's personal designer (IndividualDesigner) and its proxy to the
// application server's store of personal XML files (i6.Common.Util.IndividualXmlService).
// Local files: <IndividualSettings.Directory>/<UserId>/<form>.xml and <Directory>/Common/*.xml;
// the server's copies: <data folder>/Individual/<UserId>/ and <data folder>/Individual/Common/.
namespace IndividualDesigner
{
    using System.Collections.Generic;
    using System.IO;
    using i6.Common.Util;
    using NG.Windows.Design;
    using NG.Windows.Interface;

    /// <summary>
    /// The personal settings of one form, as the designer saves them.
    /// </summary>
    public class LegacyFormDesignDocument
    {
        private readonly string formName;
        private readonly string xml;

        public LegacyFormDesignDocument(string formName, string xml)
        {
            this.formName = formName;
            this.xml = xml;
        }

        public string FormName
        {
            get { return formName; }
        }

        public string Xml
        {
            get { return xml; }
        }
    }

    /// <summary>
    /// The design-time service: the runtime calls PrepareDesign before the designer opens and a
    /// designer calls SaveDesign; both go through the overridable steps.
    /// </summary>
    public class IndividualDesignTimeService : IIndividualDesigner, IFormDesigner
    {
        private IndividualXmlFilePesistantInfo lastSaved;

        public void PrepareDesign()
        {
            PrepareIndividualXmlFile();
        }

        public void SaveDesign(LegacyFormDesignDocument designerDocument)
        {
            SaveDesigner(designerDocument);
        }

        /// <summary>Makes the user's local folder.</summary>
        protected virtual void PrepareIndividualXmlFile()
        {
            Directory.CreateDirectory(IndividualXmlService.LocalUserFolder);
        }

        /// <summary>Writes the form's settings to the user's local folder.</summary>
        protected virtual void SaveDesigner(LegacyFormDesignDocument designerDocument)
        {
            Directory.CreateDirectory(IndividualXmlService.LocalUserFolder);
            string file = Path.Combine(IndividualXmlService.LocalUserFolder, designerDocument.FormName + ".xml");
            File.WriteAllText(file, designerDocument.Xml);
            lastSaved = new IndividualXmlFilePesistantInfo(NG.Windows.Manager.ManagerHelper.IndividualSettings.UserId, new List<string> { file });
        }

        /// <summary>The files of the last save, or null before any.</summary>
        protected IndividualXmlFilePesistantInfo GetIndividualXmlFileInfo()
        {
            return lastSaved;
        }
    }

    /// <summary>
    /// The personal files common to the application (file name to XML text): Open prepares and
    /// reads them, Save writes them, each through the overridable step.
    /// </summary>
    public class IndividualApplicationManager
    {
        private readonly Dictionary<string, string> documents = new Dictionary<string, string>();

        public IndividualApplicationManager()
        {
        }

        public Dictionary<string, string> Documents
        {
            get { return documents; }
        }

        public void Open()
        {
            PrepareIndividualApplicationXmlFile();
            documents.Clear();
            string folder = IndividualXmlService.LocalCommonFolder;
            if (!Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                documents[Path.GetFileName(file)] = File.ReadAllText(file);
            }
        }

        public void Save()
        {
            SaveIndividualApplication();
        }

        protected virtual void PrepareIndividualApplicationXmlFile()
        {
            Directory.CreateDirectory(IndividualXmlService.LocalCommonFolder);
        }

        protected virtual void SaveIndividualApplication()
        {
            Directory.CreateDirectory(IndividualXmlService.LocalCommonFolder);
            foreach (KeyValuePair<string, string> document in documents)
            {
                File.WriteAllText(Path.Combine(IndividualXmlService.LocalCommonFolder, document.Key), document.Value);
            }
        }
    }
}

namespace i6.Common.Util
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using NG.Windows.Manager;
    using NG.Windows.Runtime;

    /// <summary>
    /// Which user's files a save wrote, with their full paths.
    /// </summary>
    public class IndividualXmlFilePesistantInfo
    {
        private readonly string userId;
        private readonly List<string> files;

        public IndividualXmlFilePesistantInfo(string userId, List<string> files)
        {
            this.userId = userId;
            this.files = files;
        }

        public string UserId
        {
            get { return userId; }
        }

        public List<string> Files
        {
            get { return files; }
        }
    }

    /// <summary>
    /// Uploads and downloads personal XML files between this machine and the server's store. A
    /// failure gives false and its message in errorInfo.
    /// </summary>
    public static class IndividualXmlService
    {
        internal static string LocalUserFolder
        {
            get { return Path.Combine(ManagerHelper.IndividualSettings.Directory, ManagerHelper.IndividualSettings.UserId); }
        }

        internal static string LocalCommonFolder
        {
            get { return Path.Combine(ManagerHelper.IndividualSettings.Directory, "Common"); }
        }

        private static string ServerFolder(string name)
        {
            return Path.Combine(Path.Combine(RuntimeData.Folder, "Individual"), name);
        }

        public static bool UploadIndividualXmls(IndividualXmlFilePesistantInfo pesistantInfo, ref string errorInfo)
        {
            try
            {
                string target = ServerFolder(pesistantInfo.UserId);
                Directory.CreateDirectory(target);
                foreach (string file in pesistantInfo.Files)
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                return false;
            }
        }

        public static bool DownloadCommonIndividualXmls(ref string errorInfo)
        {
            return CopyCommonFolder(true, ref errorInfo);
        }

        public static bool UploadCommonIndividualXmls(ref string errorInfo)
        {
            return CopyCommonFolder(false, ref errorInfo);
        }

        /// <summary>A missing source folder has nothing to copy.</summary>
        private static bool CopyCommonFolder(bool download, ref string errorInfo)
        {
            try
            {
                string source = download ? ServerFolder("Common") : LocalCommonFolder;
                string target = download ? LocalCommonFolder : ServerFolder("Common");
                if (!Directory.Exists(source)) return true;
                Directory.CreateDirectory(target);
                foreach (string file in Directory.GetFiles(source, "*.xml"))
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                return false;
            }
        }
    }
}
