/*
 * Exports the active document to a BPMN file the user chooses. The constructor refuses documents
 * older than the latest upgrade version. InternalRun asks for a target path and calls
 * GetBpmnOfCurrentDoc. That method runs BpmnDocumentExporter on a BackgroundWorker and pumps UI
 * messages behind a progress form until the worker sets _result or _asyncMethodException. The JSON
 * then goes to a FormatConverter dialog, whose ConvertedFile is returned and written to the chosen
 * path.
 */
using ActiveXHosts;

using ZenvoNia.Actions;
using ZenvoNia.Forms;

using EvsaNor.API;
using EvsaNor.Forms;
using EvsaNor.Models;
using EvsaNor.Utils;

namespace EvsaNor.BpmnImportExport.Export
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class BpmnExportAction : AbstractClientAction
    {
        private String _pathToBpmn;

        private ProgressForm _progressForm = null;

        /// <summary>
        /// Written by the worker thread and polled by the UI loop in GetBpmnOfCurrentDoc, like
        /// _asyncMethodException.
        /// </summary>
        private string _result;

        private Exception _asyncMethodException;

        public BpmnExportAction()
            : base(VisioGarlatorServiceClient.Instance)
        {
            this.CheckVersion();
        }

        protected override void InternalRun()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.AddExtension = true;
            saveDialog.Filter = AbstractVisioConstants.FilterBpmn;
            saveDialog.FilterIndex = 1;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                _pathToBpmn = saveDialog.FileName;
                try
                {
                    string format = GetBpmnOfCurrentDoc();
                    // A null or blank conversion writes no file, yet the success message below is
                    // still shown.
                    if (!string.IsNullOrWhiteSpace(format))
                    {
                        File.WriteAllText(_pathToBpmn, format);
                    }

                    GARLATORMessageBox.Show(AbstractVisioConstants.BpmnSaveSuccessful, true);
                }
                catch (Exception ex)
                {
                    GARLATORMessageBox.Show(ex, false);
                }
            }
        }

        public string GetBpmnOfCurrentDoc()
        {
            _progressForm = new ProgressForm(0, AbstractVisioConstants.ExportToBpmnProgressMessage);
            _progressForm.ProgressHappened(AbstractVisioConstants.InProgress);
            _progressForm.Show();

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += ExportIntoBpmnAsync;
            worker.RunWorkerAsync();

            // DoEvents keeps the progress form responsive while waiting; a worker failure closes
            // the form and is rethrown wrapped in BpmnExportDialogMessage.
            while (string.IsNullOrEmpty(_result))
            {
                if (_asyncMethodException != null)
                {
                    _progressForm.Close();
                    throw new Exception(AbstractVisioConstants.BpmnExportDialogMessage, _asyncMethodException);
                }

                System.Windows.Forms.Application.DoEvents();
            }

            _progressForm.Close();

            // The serialised JSON is shown modally in a FormatConverter for the process product,
            // and ConvertedFile is read before the dialog is closed.
            var bpmnFormat = new FormatConverter(Client, AbstractVisioConstants.ProcessProductId, _result, false);
            bpmnFormat.ShowDialog();

            string localResult = bpmnFormat.ConvertedFile;

            bpmnFormat.Close();

            return localResult;
        }

        private void ExportIntoBpmnAsync(object sender, DoWorkEventArgs e)
        {
            try
            {
                BpmnDocumentExporter exporter = new BpmnDocumentExporter(((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument);
                // The exception is stored rather than thrown because no RunWorkerCompleted handler
                // exists, so only the polling loop can see it.
                _result = Newtonsoft.Json.JsonConvert.SerializeObject(exporter.ExportDocument());
            }
            catch (Exception ex)
            {
                _asyncMethodException = ex;
            }
        }

        private void CheckVersion()
        {
            var requiredVersion = DocumentUpgrader.GetInstance().GetLatestVersion();
            var currentVersion = VisioMacroUtil.GetDocVersion(VisioGarlatorServiceClient.Instance.VisioApplication.ActiveDocument);
            // A negative CompareTo means the document is older than required; the message gets the
            // required and current versions, and the throw aborts construction.
            if (currentVersion.CompareTo(requiredVersion) < 0)
            {
                StringBuilder msgBuilder = new StringBuilder();
                msgBuilder.AppendFormat(AbstractVisioConstants.UpgradeDocDialogBody, requiredVersion, currentVersion);
                GARLATORMessageBox.Show(msgBuilder.ToString(), false);
                throw new UpgradedDocsSupportsOnly();
            }
        }
    }
}
