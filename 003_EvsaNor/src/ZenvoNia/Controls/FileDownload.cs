/*
 * Shows one downloadable file with its icon, type and size, and saves it to disk with a progress
 * bar. On load, Init opens the URL with the service's cookies only to read Content-Length, then
 * calls OpenFile. OpenFile picks a target path, either a fresh temp folder or a numbered name in
 * baseDir, and SaveAs starts an asynchronous WebClient download. When the download completes, the
 * controls are reset; for a single .emx download the user asked to open, the owning dialog is
 * closed and the saved path is passed to the open strategy. saveTo, tryToOpen and
 * downloadInProgress carry state between these steps.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using ZenvoNia.Forms;
using ZenvoNia.WebBrowser;
using ZenvoNia.Utils;
using ZenvoNia.Interfaces;

using ZenvoNia.Models;
using ZenvoNia.API;

namespace ZenvoNia.Controls
{
    public class FileDownload : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label lblFileName;
        private PictureBox pictureBox1;
        private Button btnCancel;
        private Button btnOpen;
        private Label lblFileDesc;
        private Label lblFromUrl;
        private Label lblSizeText;
        private ProgressBar pbarProgress;
        private Label lblDownload;
        private Label lblProgress;
        /// <summary>
        /// Null until SaveAs runs; OpenFile uses it to tell whether the file is already on disk.
        /// </summary>
        private string saveTo = null;
        private string baseDir = null;
        private string fileName = null;
        private string url = null;
        private CookieAwareWebClient webClient = null;
        /// <summary>
        /// True only when the probe response had Content-Length; false switches the bar to marquee
        /// in SaveAs.
        /// </summary>
        private bool knowFileSize = false;
        private DownloadFilesDialog dialog;
        private OpenDownloadedFileStrategy strategy;
        /// <summary>
        /// Set by OpenFile; the completion handler opens the file only when this is true.
        /// </summary>
        private bool tryToOpen = false;
        private bool downloadInProgress = false;
        private CommonGARLATORServiceClient client;



        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblFileName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.lblFileDesc = new System.Windows.Forms.Label();
            this.lblFromUrl = new System.Windows.Forms.Label();
            this.lblSizeText = new System.Windows.Forms.Label();
            this.pbarProgress = new System.Windows.Forms.ProgressBar();
            this.lblDownload = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(126, 14);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(83, 17);
            this.lblFileName.TabIndex = 0;
            this.lblFileName.Text = "--file--name--";
            this.lblFileName.UseCompatibleTextRendering = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ActiveXHosts.ImageResources2.b();
            this.pictureBox1.Location = new System.Drawing.Point(7, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(370, 116);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(289, 116);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = false;
            this.btnOpen.Click += new System.EventHandler(this.OpenFile);
            // 
            // lblFileDesc
            // 
            this.lblFileDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileDesc.Location = new System.Drawing.Point(49, 14);
            this.lblFileDesc.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFileDesc.Name = "lblFileDesc";
            this.lblFileDesc.Size = new System.Drawing.Size(43, 13);
            this.lblFileDesc.TabIndex = 4;
            this.lblFileDesc.Text = "Name";
            // 
            // lblFromUrl
            // 
            this.lblFromUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFromUrl.Location = new System.Drawing.Point(49, 38);
            this.lblFromUrl.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFromUrl.Name = "lblFromUrl";
            this.lblFromUrl.Size = new System.Drawing.Size(39, 13);
            this.lblFromUrl.TabIndex = 5;
            this.lblFromUrl.Text = "Type";
            // 
            // lblSizeText
            // 
            this.lblSizeText.AutoSize = true;
            this.lblSizeText.Location = new System.Drawing.Point(126, 38);
            this.lblSizeText.Name = "lblSizeText";
            this.lblSizeText.Size = new System.Drawing.Size(31, 13);
            this.lblSizeText.TabIndex = 6;
            this.lblSizeText.Text = "[type]";
            // 
            // pbarProgress
            // 
            this.pbarProgress.Location = new System.Drawing.Point(52, 84);
            this.pbarProgress.Name = "pbarProgress";
            this.pbarProgress.Size = new System.Drawing.Size(393, 15);
            this.pbarProgress.TabIndex = 7;
            this.pbarProgress.Visible = false;
            // 
            // lblDownload
            // 
            this.lblDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDownload.Location = new System.Drawing.Point(49, 59);
            this.lblDownload.Name = "lblDownload";
            this.lblDownload.Size = new System.Drawing.Size(35, 13);
            this.lblDownload.TabIndex = 8;
            this.lblDownload.Text = "Size";
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(126, 59);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(27, 13);
            this.lblProgress.TabIndex = 9;
            this.lblProgress.Text = "Size";
            // 
            // FileDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pbarProgress);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblDownload);
            this.Controls.Add(this.lblSizeText);
            this.Controls.Add(this.lblFromUrl);
            this.Controls.Add(this.lblFileDesc);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblFileName);
            this.Name = "FileDownload";
            this.Size = new System.Drawing.Size(448, 142);
            this.Load += new System.EventHandler(this.FileDownload_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FileDownload(DownloadFilesDialog dialog, string baseDir, string fileName, String url, OpenDownloadedFileStrategy openDownloadedFile, CommonGARLATORServiceClient client)
        {
            InitializeComponent();
            this.dialog = dialog;
            this.baseDir = baseDir;
            // Keeps only the last path segment, so "models/order.emx" or "C:order.emx" becomes
            // "order.emx" and the file is placed directly in baseDir.
            this.fileName = LeafName(fileName);
            this.url = url;
            this.strategy = openDownloadedFile;
            this.client = client;
        }

        private static string LeafName(string name)
        {
            if (name == null)
                return null;
            int idx = name.LastIndexOfAny(new char[] { '\\', '/', ':' });
            string leaf = idx >= 0 ? name.Substring(idx + 1) : name;
            // "." and ".." would name a directory rather than a file, so they become "_".
            if (leaf == "." || leaf == "..")
                leaf = "_";
            return leaf;
        }

        private void FileDownload_Load(object sender, EventArgs e)
        {
            this.lblFileName.Text = fileName;
            this.pictureBox1.Image = FileDescriptionAPI.GetFileIcon(fileName, true).ToBitmap();
            this.lblSizeText.Text = FileDescriptionAPI.GetFileTypeDescription(fileName);
            // Invoke called from the UI thread runs Init at once, so the blocking probe request
            // and the download start happen while the control loads.
            this.Invoke(new MethodInvoker(this.Init));
        }

        public void Init()
        {
            this.webClient = new CookieAwareWebClient(CommonGARLATORServiceClient.GetCookieContainerForUrl(new Uri(url)));
            try {
                // The stream is opened only to get the response headers and is closed unread
                // below.
                Stream str = webClient.OpenRead(url);
                if (webClient.ResponseHeaders[HttpResponseHeader.ContentLength] != null) {
                    // For example, a header value of 20480 shows "20480 bytes".
                    long size = long.Parse(webClient.ResponseHeaders[HttpResponseHeader.ContentLength]);
                    lblProgress.Text = size.ToString() + " bytes";
                    this.knowFileSize = true;
                } else {
                    this.knowFileSize = false;
                    lblProgress.Text = "Error";
                }
                try {
                    str.Close();
                } catch (Exception) { }
                // Starts the download at once with the open-after-download flag set, the same as
                // clicking Open.
                OpenFile(null, null);
            } catch (WebException we) {
                // A failed probe leaves both buttons disabled, and the message text comes from the
                // service error parser.
                this.btnOpen.Enabled = false;
                this.btnCancel.Enabled = false;
                GARLATORMessageBox.Show(ValriTroServiceException.fromWebException(we).Message, false);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Asks for a save location, starting in baseDir with the current file name, and
            // downloads there; dismissing the dialog does nothing.
            SaveFileDialog diag = new SaveFileDialog();
            if (baseDir != null)
                diag.InitialDirectory = baseDir;
            diag.FileName = fileName;
            if (diag.ShowDialog() == DialogResult.OK)
            {
                SaveAs(diag.FileName);
            }
        }

        private void SaveAs(string saveFile)
        {
            ZenvoNia.Models.Configuration.Instance.Trace("Downloading file from " + saveFile);
            webClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(Client_ProgressChanged);
            webClient.DownloadFileCompleted -= new AsyncCompletedEventHandler(WebClient_DownloadFinished);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_ProgressChanged);
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(WebClient_DownloadFinished);            
            this.saveTo = saveFile;
            this.downloadInProgress = true;
            // The download runs asynchronously, and progress and completion arrive through the
            // handlers above; both buttons stay disabled until the completion handler enables them
            // again.
            webClient.DownloadFileAsync(new Uri(url), saveTo);
            btnOpen.Enabled = false;
            btnCancel.Enabled = false;
            pbarProgress.Visible = true;
            if (!knowFileSize)
            {
                // Without Content-Length no percentage is known, so a marquee bar only shows
                // activity.
                this.pbarProgress.Style = ProgressBarStyle.Marquee;
                this.pbarProgress.MarqueeAnimationSpeed = 100;
                this.pbarProgress.Value = 20;
            }
        }

        private void WebClient_DownloadFinished(object sender, AsyncCompletedEventArgs e)
        {
            ZenvoNia.Models.Configuration.Instance.Trace("Downloaded finished.");
            this.downloadInProgress = false;
            btnCancel.Enabled = true;
            btnOpen.Enabled = true;
            pbarProgress.Style = ProgressBarStyle.Blocks;
            pbarProgress.MarqueeAnimationSpeed = 0;
            pbarProgress.Value = 100;
            if (e.Error != null && !e.Cancelled)
                GARLATORMessageBox.Show(e.Error.Message, false);
            // open the file
            if (this.saveTo != null && this.tryToOpen && !e.Cancelled && e.Error == null
            && this.dialog.Downloads.Length == 1 && this.fileName.EndsWith(".emx"))
            {
                // Auto-open needs all of these: a target path, an open request, no cancellation,
                // exactly one download in the dialog, and a name ending in ".emx" (case-sensitive,
                // so ".EMX" does not count). The dialog is closed before the strategy opens the
                // file.
                dialog.Close();
                this.strategy.Open(this.dialog, this.saveTo);
            }
        }

        private void Client_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, which matches the bar's default range.
            this.pbarProgress.Value = e.ProgressPercentage;
        }

        public void OpenFile(Object sender, EventArgs e)
        {
            // If the file is already saved, it is opened now; otherwise it is saved first and the
            // completion handler opens it.
            this.tryToOpen = true;
            if (this.saveTo != null)
            {
                this.strategy.Open(this.dialog, this.saveTo);
                if (this.dialog.Downloads.Length == 1)
                {
                    // The dialog is closed only when it lists exactly one download.
                    this.dialog.Close();
                }
            }
            else
            {
                if (baseDir == null)
                {
                    // With no baseDir, each download gets its own new random folder under the temp
                    // path.
                    baseDir = Path.GetTempPath() + @"\" + Path.GetRandomFileName();
                    Directory.CreateDirectory(baseDir);
                }
                else if (File.Exists(baseDir + @"\" + fileName))
                {
                    // Increase name
                    int i = 1;
                    string nameOnly = fileName;
                    string ext = "";
                    if (fileName.LastIndexOf(@".") != -1)
                    {
                        // Splits at the last dot, so "a.b.emx" keeps "a.b" as the base name and
                        // ".emx" as the extension.
                        nameOnly = fileName.Substring(0, fileName.LastIndexOf(@"."));
                        ext = fileName.Substring(fileName.LastIndexOf(@"."));
                    }
                    // For example, if "order.emx" exists it tries "order (1).emx", then "order
                    // (2).emx", until a name is free; a name without a dot gets the suffix at the
                    // end, as in "readme (1)".
                    while (File.Exists(baseDir + @"\" + nameOnly + " (" + i + ")" + ext))
                    {
                        i++;
                    }
                    fileName = nameOnly + " (" + i + ")" + ext;
                    this.lblFileName.Text = fileName;
                }
                SaveAs(baseDir + @"\" + fileName);
            }

        }

        public void Abort()
        {
            // CancelAsync makes WebClient raise DownloadFileCompleted with Cancelled set, which
            // stops the completion handler from opening the file.
            this.webClient.CancelAsync();
            this.downloadInProgress = false;
        }

        public bool DownloadInProgress
        {
            get { return downloadInProgress; }
            set { downloadInProgress = value; }
        }
    }

}
