/*
 * Runs a web service against Visio content. InternalRun prepares the input stream and file name
 * from the service's input type: a file the user picks, BPMN exported from the current drawing, or
 * a saved copy of the active drawing converted to the extension that fits the application version.
 * It then hands over to the base run. HandleResponse treats success, warning and failure
 * differently; on success it downloads files, makes sure a document is open, shows the report and
 * places markers. The class is also its own strategy for opening downloaded files: it imports XML
 * and opens other files with the shell.
 */
using ZenvoNia.Actions;
using System;
using Microsoft.Office.Interop.Visio;
using ZenvoNia.API;
using System.Xml;
using System.IO;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using EvsaNor.API;
using EvsaNor.Forms;
using ZenvoNia.Interfaces;
using EvsaNor.Utils;
using EvsaNor.BpmnImportExport.Export;
using System.Xml.Linq;
using Path = System.IO.Path;

namespace EvsaNor.Actions
{
    using Configuration = ZenvoNia.Models.Configuration;

    public class VisioExecuteServiceAction : ExecuteServiceAction, OpenDownloadedFileStrategy
    {
        /// <summary>
        /// Decides the input type, whether files may come back and whether the report is always
        /// shown.
        /// </summary>
        private WebServiceInfo webServiceInfo;
        /// <summary>
        /// Kept by HandleResponse so that Open, which is reached from the download started there,
        /// can show the same response.
        /// </summary>
        private XmlDocument responseXml;
        private XElement bpmnXml;

        public VisioExecuteServiceAction(CommonGARLATORServiceClient client, WebServiceInfo webServiceInfo, bool enableGzipCompression)
            : base(client, webServiceInfo.ServiceSku, enableGzipCompression)
        {
            this.webServiceInfo = webServiceInfo;
        }

        protected override void InternalRun()
        {
            Application application = VisioGarlatorServiceClient.Instance.VisioApplication;
            LogWindow.CloseLogWindow(application.ActiveDocument);

            // Processes pending window messages so closing the log window takes effect before
            // dialogs or long work begin.
            System.Windows.Forms.Application.DoEvents();

            //File upload
            if (webServiceInfo.InputType == ServiceInputType.OpenFileDialog)
            {
                System.Windows.Forms.FileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Filter = GetFilter(serviceSku);

                // Cancelling returns before the base run, so no service call is made.
                if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
                fileName = dialog.FileName;

                // A base directory set earlier is kept. Only an empty one takes the picked file's
                // folder.
                if (GlobalConstants.EMPTY_STRING.Equals(baseDir))
                    baseDir = Path.GetDirectoryName(fileName);

                FileInfo fileInfo = new FileInfo(fileName);

                //Special treatment for Begin File Validation
                if (webServiceInfo.ServiceSku == VisioConstant.BPMN_BEGIN_FILE_VALIDATION_SKU)
                {
                    Microsoft.Office.Interop.Visio.Document syncDoc;
                    try
                    {
                        syncDoc = application.Documents.Add(fileName);
                    }
                    catch (Exception)
                    {
                        GARLATORMessageBox.Show(Resources.UnableToLoadInvalidVisioDocument, false);
                        return;
                    }

                    if (VisioMacroUtil.IsPeldabexDocument(syncDoc))
                    {
                        GARLATORMessageBox.Show(Resources.ContentIsAlreadySynced, false);
                    }
                    else
                    {
                        // A missing preference defaults to YES, and compression is on only for an
                        // exact YES.
                        bool enableGzipCompression = Configuration.Instance.GetUserValue(WebServiceConstant.GZIP_COMPRESSION_PREFERENCE, GlobalConstants.YES).Equals(GlobalConstants.YES);

                        ExecuteServiceAction action = new VisioExecuteServiceAction(VisioGarlatorServiceClient.Instance, WebServiceInfoContainer.GetWebServiceInfo(VisioConstant.BPMN_END_FILE_VALIDATION_SKU), enableGzipCompression);
                        action.Run();
                    }
                    syncDoc.Saved = true;
                    syncDoc.Close();
                    return;
                }
                content = fileInfo.Open(FileMode.Open, FileAccess.Read);
            }
            else
            {
                if (webServiceInfo.InputType == ServiceInputType.BpmnAsInput)
                {
                    String bpmn;
                    try
                    {
                        // A document that only supports upgraded use raises
                        // UpgradedDocsSupportsOnly, which ends the run silently. Unlike the other
                        // branches, this one always resets baseDir.
                        bpmn = new BpmnExportAction().GetBpmnOfCurrentDoc();
                        //Reset the base directory
                        baseDir = Path.GetDirectoryName(application.ActiveDocument.FullName);
                        fileName = application.ActiveDocument.Name;
                    }
                    catch (EvsaNor.Models.UpgradedDocsSupportsOnly)
                    {
                        return;
                    }

                    content = IOUtils.GenerateStreamFromString(bpmn);
                }
                else if (webServiceInfo.InputType == ServiceInputType.VisioAsInput)
                {
                    Configuration.Instance.Trace(Resources.ValidationStartTracingMessage);
                    // The drawing is saved first because the copy below is taken from the file on
                    // disk, not from the open document.
                    Client.Product.SaveActiveDocument();
                    Configuration.Instance.Trace(Resources.ValidationTracingMessageAfterSave);
                    ValidationMarkersUtil.RemoveMarkers(application.ActiveDocument);
                    if (GlobalConstants.EMPTY_STRING.Equals(baseDir)
                        && application.ActiveDocument != null)
                    {
                        baseDir = Path.GetDirectoryName(application.ActiveDocument.FullName);
                    }
                    Configuration.Instance.Trace(Resources.ValidationMidTracingMessageResetValiidateation);
                    String tempdir = Path.GetTempPath()
                        + GlobalConstants.DIRECTORY_SEPARATOR
                        + Path.GetRandomFileName();
                    Directory.CreateDirectory(tempdir);
                    String tempFileName = tempdir + GlobalConstants.DIRECTORY_SEPARATOR + application.ActiveDocument.Name;

                    // File.Copy keeps the source's attributes, so a read-only drawing gives a
                    // read-only copy. The flag is cleared before the copy is reopened and saved.
                    File.Copy(application.ActiveDocument.FullName, tempFileName, true);
                    FileInfo tempFile = new FileInfo(tempFileName);
                    if (tempFile.IsReadOnly)
                    {
                        tempFile.IsReadOnly = false;
                    }

                    // The required extension is VISIO_2013_EXTENSION when the application version
                    // starts with VISIO_14, and OLD_VISIO_EXTENSION otherwise.
                    bool isVersion14 = application.Version.StartsWith(VisioConstant.VISIO_14);
                    string newExtension = isVersion14 ? VisioConstant.VISIO_2013_EXTENSION : VisioConstant.OLD_VISIO_EXTENSION;

                    if (!tempFileName.EndsWith(newExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        // Opened hidden and minimized with macros disabled, then saved under the
                        // same base name with the new extension. The name must contain
                        // GlobalConstants.DOT, or LastIndexOf returns -1 and Substring throws.
                        Microsoft.Office.Interop.Visio.Document doc = application.Documents.OpenEx(tempFileName, (short)(VisOpenSaveArgs.visOpenMacrosDisabled | VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenMinimized));
                        tempFileName = tempFileName.Substring(0, tempFileName.LastIndexOf(GlobalConstants.DOT)) + newExtension;
                        doc.SaveAs(tempFileName);
                        doc.Close();
                    }

                    // The upload reads the converted copy when a conversion happened, otherwise
                    // the plain copy.
                    fileName = tempFileName;
                    content = File.OpenRead(fileName);
                    Configuration.Instance.Trace(Resources.ValidationEndTracingMessage);
                }
            }

            // Reached only when the branches above did not return. For any other input type,
            // content and fileName keep whatever values they already had.
            base.InternalRun();
        }

        public XElement BpmnXml
        {
            get { return this.bpmnXml; }
            set { this.bpmnXml = value; }
        }

        /// <summary>
        /// A null response does nothing, including no toolbar refresh. Otherwise the success node
        /// is checked first, then the warning node, and anything else counts as a failure.
        /// </summary>
        protected override void HandleResponse(ProgressWindow window, XmlDocument response)
        {
            responseXml = response;
            if (response != null)
            {
                if (response.SelectSingleNode(GlobalConstants.XML_PATH_TO_SUCCESS) != null)
                {
                    try
                    {
                        if (webServiceInfo.MayHasFileResponse)
                        {
                            // A failed download shows a message, but the report and markers below
                            // are still handled.
                            DownloadFiles(response);
                        }
                    }
                    catch (Exception e)
                    {
                        GARLATORMessageBox.Show(Resources.UnableToDownloadFiles, e);
                    }


                    Microsoft.Office.Interop.Visio.Document doc = ((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument;

                    // When no drawing is active, a new one is created from the configured name and
                    // maximized, so the markers have somewhere to go.
                    if (doc == null)
                    {
                        //create new page
                        String docName = Configuration.Instance.GetAppValue(WebServiceConstant.UPGRADE_DOCUMENT_NAME_KEY);
                        doc = ((VisioGarlatorServiceClient)Client).VisioApplication.Documents.Add(docName + GlobalConstants.VISIO_EXTENSION);
                        doc.Application.ActiveWindow.WindowState = (int)VisWindowStates.visWSMaximized;
                    }

                    HandleResponseActions(doc, response);
                }
                else if (response.SelectSingleNode(GlobalConstants.XML_PATH_TO_WARNING) != null)
                {
                    GARLATORMessageBox.Show(Resources.ValidationFinishedWithWarnings, false);
                }
                else
                {
                    GARLATORMessageBox.Show(Resources.ValidationHasFailed, false);
                }

                Client.Product.InvalidateToolbar();
            }
        }

        /// <summary>
        /// Returns this action as the strategy that decides how to open the downloaded file
        /// </summary>
        protected override OpenDownloadedFileStrategy GetOpenDownloadedFileStrategy()
        {
            // Returning this makes the base download flow call Open below for each downloaded
            // file.
            return this;
        }
        
        /// <summary>
        /// Opens a downloaded file and shows the validation report when needed
        /// </summary>
        public void Open(DownloadFilesDialog dialog, string fileName)
        {
            if (fileName.EndsWith(VisioConstant.XML_EXTENSION))
            {
                string xml = File.ReadAllText(fileName);
                new BrowserLinks.ImportAction().ImportSyncXml(xml, null);
            }
            else
            {
                try
                {
                    System.Diagnostics.Process.Start(fileName);
                }
                catch
                {
                    GARLATORMessageBox.Show(Resources.UnableToOpenFile + fileName, false);
                }
            }

            //Showing the validation report under any one of the conditions mentioned
            //1. "Show Validation Report" is set to "Always" in Preferences
            //2. When webService info has been set force attribute to see always report at the end
            if (GlobalConstants.YES.Equals(Configuration.Instance.GetPersistentUserValue(WebServiceConstant.WEB_SERVICE_DOWNLOAD_PREFERENCES, WebServiceConstant.DO_NOT_DISPLAY)) || webServiceInfo.ForceShowLog)
            {
                VisualizeValidationErrors(((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument, responseXml);
            }

        }

        /// <summary>
        /// The log window is looked up by the BPMN validation SKU and the document, whatever SKU
        /// this action runs.
        /// </summary>
        private void VisualizeValidationErrors(Microsoft.Office.Interop.Visio.Document doc, XmlDocument response)
        {
            LogWindow window = LogWindow.GetLogWindow(WebServiceConstant.BPMN_VALIDATION_SKU, doc);
            window.Show(Client, response);
        }

        /// <summary>
        /// SKUs that match no case fall through to the EA filter. The begin-validation SKU picks
        /// its 2013 filter only when the version starts with VISIO_14.
        /// </summary>
        private static string GetFilter(string serviceSku)
        {
            switch (serviceSku)
            {
                case BpmnServices.PublishServiceSku:
                    return Resources.ProcessFileFilter;
                case BpmnServices.BpmnImport:
                    return Resources.BpmnImportFilterType;
                case VisioConstant.BPMN_BEGIN_FILE_VALIDATION_SKU:
                    bool isVersion14 = VisioGarlatorServiceClient.Instance.VisioApplication.Version.StartsWith(VisioConstant.VISIO_14);
                    if (!isVersion14)
                    {
                        return Resources.VisioValidateAllFilter;
                    }
                    else
                    {
                        return Resources.VisioValidateAllFilter2013;
                    }
                case VisioConstant.BPMN_IMPORT_SKU:
                    return Resources.VisioAllFilter;
                default:
                    return Resources.EAAllFilter;
            }
        }

        /// <summary>
        /// The report and the markers sit in separate try blocks, so a failure showing the report
        /// still lets markers be placed. A notification node, looked up with the namespace prefix,
        /// also forces the report.
        /// </summary>
        private void HandleResponseActions(Microsoft.Office.Interop.Visio.Document doc, XmlDocument response)
        {
            try
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(response.NameTable);
                nsmgr.AddNamespace(VisioConstant.NS_PREFIX, VisioConstant.NS_URI);

                //Show the report when it is always wanted, when it is forced or when the response holds a notification
                if (GlobalConstants.YES.Equals(Configuration.Instance.GetPersistentUserValue(WebServiceConstant.WEB_SERVICE_DOWNLOAD_PREFERENCES, WebServiceConstant.DO_NOT_DISPLAY)) 
                    || webServiceInfo.ForceShowLog
                    || response.SelectSingleNode(GlobalConstants.XML_PATH_TO_NOTIFICATION, nsmgr) != null)
                {
                    VisualizeValidationErrors(doc, response);
                }
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(Resources.UnableToShowValidationReport, e);
            }

            //Injecting errors into the drawing
            try
            {
                ValidationMarkersUtil.InjectMarkers(Configuration.Instance, doc, response);
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(Resources.UnableToPlaceValidationOnDiagram, e);
            }
        }
    }
}
