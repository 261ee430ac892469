/*
 * Adds XML file transfers to the design-time individual application manager. Opening downloads the
 * common individual XMLs, and saving uploads them after the base save. A failed transfer shows its
 * error text and is otherwise ignored.
 */
using IndividualDesigner;
using i6.Common.Util;
using System.Windows.Forms;

namespace Framework
{
    //设计时环境中的个性化资源管理器
    class IndividualRegister : IndividualApplicationManager
    {
        public IndividualRegister()
            : base()
        {
        }

        //打开时文件准备
        protected override void PrepareIndividualApplicationXmlFile()
        {
            // Unlike the save path, no base method is called here, so only the download runs.
            string errorInfo = string.Empty;
            if (!IndividualXmlService.DownloadCommonIndividualXmls(ref errorInfo))
            {
                MessageBox.Show(errorInfo);
            }
        }

        //保存时处理
        protected override void SaveIndividualApplication()
        {
            base.SaveIndividualApplication();

            string errorInfo = string.Empty;
            if (!IndividualXmlService.UploadCommonIndividualXmls(ref errorInfo))
            {
                NG.Windows.Runtime.MessageBoxService.Show(errorInfo);
            }
        }
    }
}
