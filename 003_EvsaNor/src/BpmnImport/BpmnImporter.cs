using System.IO;
using System.Net;
using System.Reflection;
using EvsaNor.API;
using EvsaNor.BpmnImportExport.Import;
using EvsaNor.Managers;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace BpmnImport
{
    /// <summary>
    /// Imports a BPMN json model kept in a repository of the service into a Visio drawing.
    /// </summary>
    internal class BpmnImporter
    {
        /// <summary>
        /// Downloads the model at path (its address on the service) and draws it into document, or
        /// into a new drawing of the BPMN template when document is null. The drawing is
        /// remembered as opened from that repository path.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public Document A(string path, Document document)
        {
            VisioGarlatorServiceClient client = VisioGarlatorServiceClient.Instance;
            string json;
            HttpWebResponse response = client.CreateHttpWebRequest(path).GetResponse();
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                json = reader.ReadToEnd();
            }
            response.Close();

            if (document == null)
            {
                document = client.VisioApplication.Documents.Add(
                    Path.Combine(ZenvoNia.Models.Configuration.Instance.GetAppValue("DefaultTemplatePath"), "BPMN.vst"));
                VisioMacroUtil.OpenStencilWindows20(client.VisioApplication, ZenvoNia.Models.Configuration.Instance);
            }

            new BpmnJsonImportDoc(json).ConvertToVisioDocument(document);
            RepositoryManager.Instance.OpenDocumentFromRepository(document, null, path);
            return document;
        }
    }
}
