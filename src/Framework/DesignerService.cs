/*
 * Adds individual XML file transfers around the design-time designer. Before a file is prepared,
 * the common individual XMLs are downloaded. After a designer document is saved, the individual
 * XML files are uploaded. A failed transfer only shows its error text.
 */
using IndividualDesigner;
using i6.Common.Util;
using NG.Windows.Interface;
using NG.Windows.Runtime;

namespace Framework
{
    //设计时环境中的个性化设计器服务
    class DesignerService : IndividualDesignTimeService
    {
        //保存设计时业务窗体个性处理结果
        protected override void SaveDesigner(LegacyFormDesignDocument designerDocument)
        {
            // The base save runs first, so the upload starts only after the designer's own save
            // logic has returned.
            base.SaveDesigner(designerDocument);

            IndividualXmlFilePesistantInfo pesistant = GetIndividualXmlFileInfo();
            string errorInfo = string.Empty;
            if (!i6.Common.Util.IndividualXmlService.UploadIndividualXmls(pesistant, ref errorInfo))
            {
                NG.Windows.Runtime.MessageBoxService.Show(errorInfo);
            }
        }
        protected override void PrepareIndividualXmlFile()
        {
            base.PrepareIndividualXmlFile();

            string errorInfo = string.Empty;
            if (!IndividualXmlService.DownloadCommonIndividualXmls(ref errorInfo))
            {
                NG.Windows.Runtime.MessageBoxService.Show(errorInfo);
            }
        }
    }
}
