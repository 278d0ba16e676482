// The add-in's own BrowserLinks.BrowserLinkAction (missing from the tree), written from its caller MacroDispatcher
// ("save to cloud repository") and its twin RepositoryDialogAction ("download from cloud repository").
namespace BrowserLinks
{
    using System;
    using System.IO;
    using System.Text;

    using App.Text;
    using ActiveXHosts;
    using EvsaNor.API;
    using EvsaNor.Managers;
    using Microsoft.Office.Interop.Visio;
    using Newtonsoft.Json;
    using ZenvoNia.API;
    using ZenvoNia.Forms;

    /// <summary>
    /// Saves the active drawing to the user's repository on the service: the repository window
    /// opens in save mode on the drawing's file there (when it was opened from one), and the BPMN
    /// model of the drawing, the json that the repository import reads, is uploaded under the
    /// chosen name to the chosen folder.
    /// </summary>
    internal class BrowserLinkAction : ZenvoNia.Actions.AbstractClientAction
    {
        private RepositoryDialog _dialog;
        private Document _document;

        public BrowserLinkAction(CommonGARLATORServiceClient client) : base(client) { }

        protected override void InternalRun()
        {
            _document = ((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument;
            if (_document == null)
            {
                return;
            }
            string filePath;
            RepositoryManager.Instance.ModelDescriptors.TryGetValue(_document.FullName.Replace(@".vdx", @".vsdx"), out filePath);

            _dialog = new RepositoryDialog(Client.Product, true, filePath);
            _dialog.OnFileChosen += SaveFile;
            _dialog.Show(this);
        }

        private void SaveFile(string fileName, string folderPath)
        {
            if (folderPath == null)
            {
                GARLATORMessageBox.Show("Choose the folder to save the model in.", _dialog, false);
                return;
            }
            try
            {
                string json = JsonConvert.SerializeObject(new BpmnDocumentExporter(_document).ExportDocument());
                using (Stream content = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    UploadFile file = new UploadFile { Name = StringDecoder.DecodedString1106(), Filename = fileName, Stream = content };
                    Client.UploadFiles(folderPath, new UploadFile[] { file }, null);
                }
                _dialog.Close();
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
        }
    }
}
