/*
 * Lists the files described by an XML document. On load, each file element becomes a FileDownload
 * control in a flow panel and gets the base directory, name, url, open strategy and client. By
 * default the open strategy is the dialog itself, whose Open hands the file to the shell and shows
 * a message box if that throws. Another strategy set through OpenDownlodedFile takes effect only
 * if it is set before Load, which is where _strategy is read. Closing aborts downloads that are
 * still running.
 */
using System.Windows.Forms;
using ZenvoNia.Controls;
using ZenvoNia.Interfaces;
using System.Diagnostics;
using ZenvoNia.API;
using System.Runtime.InteropServices;
using App.Text;

namespace ZenvoNia.Forms
{
    [ComVisible(true)]
    public class DownloadFilesDialog : Form, OpenDownloadedFileStrategy
    {
        private System.Xml.XmlDocument _xml;
        private OpenDownloadedFileStrategy _strategy;
        private string _baseDir;
        private bool _openCompleted;
        private FileDownload[] _downloads;
        private CommonGARLATORServiceClient _client;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel filesPanel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Panel buttonPanel;

        public DownloadFilesDialog(System.Xml.XmlDocument xml, string baseDir, CommonGARLATORServiceClient client)
        {
            InitializeComponent();
            _xml = xml;
            _baseDir = baseDir;
            _strategy = this;
            _client = client;
        }

        public void Open(DownloadFilesDialog dialog, string fileName)
        {
            try
            {
                // Any exception from starting the file is reported in a message box and does not
                // propagate.
                Process.Start(fileName);
            }
            catch
            {
                GARLATORMessageBox.Show("No files can be opened. Tried to open " + fileName, false);
            }
        }

        public OpenDownloadedFileStrategy OpenDownlodedFile
        {
            get { return _strategy; }
            set { _strategy = value; }
        }

        

        private void DownloadFilesDialog_Load(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            
            // Matches file elements at any depth. Each one needs name and url attributes, because
            // GetNamedItem returns null for a missing attribute and reading Value from it throws.
            var nodelist = _xml.SelectNodes("//file");
            // Exactly one file replaces the designer description with a singular prompt. Any other
            // count keeps the designer text.
            if (nodelist.Count == 1)
            {
                descriptionLabel.Text = "Please save the file";
            }

            _downloads = new FileDownload[nodelist.Count];
            int count = 0;

            foreach(System.Xml.XmlNode n in nodelist)
            {   
                var fileName = n.Attributes.GetNamedItem("name").Value;
                var url = n.Attributes.GetNamedItem("url").Value;
                _downloads[count] = new FileDownload(this, _baseDir, fileName, url, _strategy, _client);
                filesPanel.Controls.Add(_downloads[count]);
                count++;
            }
            
            // Both checks can apply, so two files add 160 px and three or more add 200 px. Zero or
            // one file keeps the designer height of 222.
            if (nodelist.Count >= 2)
            {
                Height += 160;
            }

            if (nodelist.Count >= 3)
            {
                Height += 40;
            }
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            // Only downloads still in progress are aborted before the form closes. Finished ones
            // are left alone.
            foreach (FileDownload download in _downloads)
            {
                if (download.DownloadInProgress)
                {
                    download.Abort();
                }
            }

            Close();
        }

        public FileDownload[] Downloads
        {
            get { return _downloads; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.filesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // filesPanel
            // 
            this.filesPanel.AutoScroll = true;
            this.filesPanel.AutoSize = true;
            this.filesPanel.BackColor = System.Drawing.SystemColors.Control;
            this.filesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filesPanel.Location = new System.Drawing.Point(0, 28);
            this.filesPanel.Margin = new System.Windows.Forms.Padding(10, 1, 5, 1);
            this.filesPanel.MinimumSize = new System.Drawing.Size(200, 0);
            this.filesPanel.Name = StringTable.FilesPanelName();
            this.filesPanel.Size = new System.Drawing.Size(477, 160);
            this.filesPanel.TabIndex = 0;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.BackColor = System.Drawing.SystemColors.Control;
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.descriptionLabel.Font = new System.Drawing.Font(StringTable.GetString16(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.descriptionLabel.Location = new System.Drawing.Point(0, 0);
            this.descriptionLabel.Margin = new System.Windows.Forms.Padding(10);
            this.descriptionLabel.Name = StringTable.GetString150();
            this.descriptionLabel.Size = new System.Drawing.Size(477, 28);
            this.descriptionLabel.TabIndex = 1;
            this.descriptionLabel.Text = StringTable.DescriptionLabelText();
            // 
            // closeButton
            // 
            this.closeButton.BackColor = System.Drawing.SystemColors.Control;
            this.closeButton.Location = new System.Drawing.Point(391, 6);
            this.closeButton.Name = StringTable.CloseButtonName();
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = StringTable.GetString348();
            this.closeButton.UseVisualStyleBackColor = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPanel.Controls.Add(this.closeButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 188);
            this.buttonPanel.Name = StringTable.ButtonPanelName();
            this.buttonPanel.Size = new System.Drawing.Size(477, 34);
            this.buttonPanel.TabIndex = 5;
            // 
            // DownloadFilesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(477, 222);
            this.Controls.Add(this.filesPanel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.DialogName();
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.DialogTitle();
            this.Load += new System.EventHandler(this.DownloadFilesDialog_Load);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
