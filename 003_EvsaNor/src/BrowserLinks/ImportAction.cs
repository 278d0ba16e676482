namespace BrowserLinks
{
    using System.IO;

    using EvsaNor.API;
    using EvsaNor.Actions;
    using EvsaNor.BpmnImportExport.Import;
    using EvsaNor.Forms;
    using EvsaNor.Utils;

    using Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Imports a BPMN model that a remote service answered with (a downloaded XML file) into a
    /// drawing.
    /// </summary>
    internal class ImportAction
    {
        private const string TemplatePathKey = "DefaultTemplatePath";
        private const string BpmnTemplate = "BPMN.vst";

        /// <summary>
        /// Converts <paramref name="xml"/> to the add-in's BPMN json (through the BPMN import
        /// service where the service offers it) and draws the model into
        /// <paramref name="document"/>, or into a new drawing made from the add-in's BPMN template
        /// when it is null. Nothing is imported when the conversion is cancelled or fails.
        /// </summary>
        public void ImportSyncXml(string xml, Document document)
        {
            VisioGarlatorServiceClient client = VisioGarlatorServiceClient.Instance;
            ZenvoNia.Models.Configuration configuration = ZenvoNia.Models.Configuration.Instance;

            string json;
            using (FormatConverter converter = new FormatConverter(client, BpmnServices.BpmnImport, xml, true))
            {
                converter.ShowDialog();
                json = converter.ConvertedFile;
            }
            if (json == null)
            {
                return;
            }

            BpmnJsonImportDoc import = new BpmnJsonImportDoc(json);
            if (document == null)
            {
                document = client.VisioApplication.Documents.Add(Path.Combine(configuration.GetAppValue(TemplatePathKey), BpmnTemplate));
                VisioMacroUtil.OpenStencilWindows20(client.VisioApplication, configuration);
            }
            import.ConvertToVisioDocument(document);
        }
    }
}
