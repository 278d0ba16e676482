using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Interfaces;
using ZenvoNia.Utils;

namespace ZenvoNia.Actions
{
    /// <summary>
    /// Runs a remote service of the collaboration service: a derived action prepares the file to
    /// send (content, named fileName) and the folder that downloads go to (baseDir); this action
    /// posts the file to the service while a progress window shows, then hands the service's
    /// answer to HandleResponse. Files that the answer lists are downloaded in a dialog.
    /// </summary>
    public abstract class ExecuteServiceAction : AbstractClientAction
    {
        /// <summary>
        /// SKU of the service that the file is posted to.
        /// </summary>
        protected string serviceSku;

        /// <summary>
        /// Path (or name) of the file that is posted; the service sees its name only.
        /// </summary>
        protected string fileName;

        /// <summary>
        /// Folder that the downloaded files go to; empty until a derived action sets it, and then
        /// the files go to a new temporary folder.
        /// </summary>
        protected string baseDir = GlobalConstants.EMPTY_STRING;

        /// <summary>
        /// The file that is posted; the post closes it.
        /// </summary>
        protected Stream content;

        private readonly bool _enableGzipCompression;

        protected ExecuteServiceAction(CommonGARLATORServiceClient client, string serviceSku, bool enableGzipCompression)
            : base(client)
        {
            this.serviceSku = serviceSku;
            _enableGzipCompression = enableGzipCompression;
        }

        /// <summary>
        /// Posts content to the service in the background while the progress window stays
        /// responsive. A cancelled post is left to end on its own; a failed one is reported;
        /// otherwise the answer goes to HandleResponse.
        /// </summary>
        protected override void InternalRun()
        {
            ProgressWindow window = new ProgressWindow(Client.Product.ProductName, Client.getServiceName(serviceSku));
            Stream posted = content;
            string postedName = Path.GetFileName(fileName);
            XmlDocument response = null;
            Exception error = null;
            ManualResetEvent finished = new ManualResetEvent(false);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    response = Client.PostFileToService(window, serviceSku, posted, postedName, _enableGzipCompression);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    finished.Set();
                }
            });

            window.Show(this);
            do
            {
                System.Windows.Forms.Application.DoEvents();
            }
            while (!finished.WaitOne(20) && !window.HasAborted());
            window.Close();

            if (window.HasAborted())
            {
                return;
            }
            if (error != null)
            {
                GARLATORMessageBox.Show(error, true);
                return;
            }
            HandleResponse(window, response);
        }

        /// <summary>
        /// Acts on the service's answer to the post that <paramref name="window"/> showed.
        /// </summary>
        protected abstract void HandleResponse(ProgressWindow window, XmlDocument response);

        /// <summary>
        /// Decides how a downloaded file is opened.
        /// </summary>
        protected abstract OpenDownloadedFileStrategy GetOpenDownloadedFileStrategy();

        /// <summary>
        /// Downloads the files that the answer lists into baseDir (a new temporary folder when
        /// baseDir is empty) in a dialog; a downloaded file is opened by the action's strategy.
        /// </summary>
        protected void DownloadFiles(XmlDocument response)
        {
            DownloadFilesDialog dialog = new DownloadFilesDialog(response, string.IsNullOrEmpty(baseDir) ? null : baseDir, Client);
            dialog.OpenDownlodedFile = GetOpenDownloadedFileStrategy();
            dialog.ShowDialog(this);
        }
    }
}
