/*
 * Dialog in which the user picks another Visio drawing file and then one of its pages. Choosing a
 * file opens that drawing hidden with Visio events off, lists only the pages
 * VisioMacroUtil.IsLinkableSubProcessPage accepts, and closes it again. The caller reads the
 * choice through FileName and PageName after the dialog returns. OK stays disabled until a file
 * other than the active drawing has been chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using EvsaNor.API;
using EvsaNor.Utils;
using ZenvoNia.Forms;
using ZenvoNia.Utils;
using App.Text;
#pragma warning disable All
namespace EvsaNor.Forms
{
    public class PagePicker : System.Windows.Forms.Form
    {
        private EvsaNor.API.VisioGarlatorServiceClient _client;
        /// <summary>
        /// Set only when a chosen file passes the checks in buttonFile_Click; null until then.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Set from the drop-down selection; null until a page is selected.
        /// </summary>
        private string _pageName;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Button buttonCancel;
        private global::System.Windows.Forms.Button buttonOk;
        private global::System.Windows.Forms.Label labelFile;
        private global::System.Windows.Forms.Label labelPage;
        private global::System.Windows.Forms.TextBox textFile;
        private global::System.Windows.Forms.Button buttonFile;
        private global::System.Windows.Forms.ComboBox comboPageName;
        public PagePicker(VisioGarlatorServiceClient client)
        {
            this.InitializeComponent();
            _client = client;
        }
        private void buttonFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
            fileDlg.Filter = StringDecoder.Hk();

            var result = fileDlg.ShowDialog(new WindowWrapper(_client));

            // A cancelled dialog or an empty file name leaves the earlier file, page list and OK
            // state unchanged.
            if (result == System.Windows.Forms.DialogResult.OK && fileDlg.FileName.Length > 0)
            {
                // Always check to make sure this is not the active drawing
                if (!fileDlg.FileName.Equals(_client.VisioApplication.ActiveDocument.FullName))
                {

                    _fileName = fileDlg.FileName;
                    textFile.Text = _fileName;
                    PopulateSubProcessPageNames(FileName);
                    // OK is enabled once a different file is chosen, whether or not any page was
                    // listed.
                    buttonOk.Enabled = true;
                }
                else
                {
                    // The comparison with the active drawing's path is an exact, case-sensitive
                    // string match.
                    GARLATORMessageBox.Show(StringDecoder.HL(), false);
                }

            }

            fileDlg.Dispose();
        }

        private void PopulateSubProcessPageNames(string fileName)
        {
            // The current events setting is saved so that the finally block restores it, rather
            // than forcing events back on.
            short saveEventsEnabled = _client.VisioApplication.EventsEnabled;
            _client.VisioApplication.EventsEnabled = 0;

            // Clearing first keeps pages of an earlier file out of the new list.
            comboPageName.Items.Clear();

            Document doc = null;
            try
            {
                // Open the drawing hidden to read its page names.
                doc = (Document)_client.VisioApplication.Documents.OpenEx(fileName,
                    (short)VisOpenSaveArgs.visOpenHidden);

                foreach (Page p in doc.Pages)
                {
                    if (VisioMacroUtil.IsLinkableSubProcessPage(p))
                    {
                        comboPageName.Items.Add(p.Name);
                    }
                }
            }
            finally
            {
                // doc is still null if OpenEx threw, so Close runs only on an opened document; the
                // exception still propagates after events are restored.
                if (doc != null)
                {
                    doc.Close();
                }
                _client.VisioApplication.EventsEnabled = saveEventsEnabled;
            }

            // Selecting the first entry raises SelectedIndexChanged, which copies that page name
            // into _pageName.
            if (comboPageName.Items.Count > 0)
            {
                comboPageName.SelectedIndex = 0;
            }
        }

        private void comboPageName_SelectedIndexChanged(object sender, EventArgs e)
        {
            _pageName = comboPageName.Items[comboPageName.SelectedIndex].ToString();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The DialogResult set here is the value the caller's ShowDialog returns.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The caller should read FileName and PageName only when this OK result comes back.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        public string FileName
        {
            get { return _fileName; }
        }
        public string PageName
        {
            get { return _pageName; }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base Form disposes the controls it
            // holds.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelFile = new System.Windows.Forms.Label();
            this.labelPage = new System.Windows.Forms.Label();
            this.textFile = new System.Windows.Forms.TextBox();
            this.buttonFile = new System.Windows.Forms.Button();
            this.comboPageName = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(318, 82);
            this.buttonCancel.Name = StringDecoder.DecodedString155();
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = StringDecoder.DecodedString156();
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += this.buttonCancel_Click;
            // 
            // buttonOk
            // 
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(237, 82);
            this.buttonOk.Name = StringDecoder.DecodedString157();
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = StringDecoder.DecodedString158();
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += this.buttonOk_Click;
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(13, 13);
            this.labelFile.Name = StringDecoder.DecodedString325();
            this.labelFile.Size = new System.Drawing.Size(26, 13);
            this.labelFile.TabIndex = 2;
            this.labelFile.Text = StringDecoder.Hl();
            // 
            // labelPage
            // 
            this.labelPage.AutoSize = true;
            this.labelPage.Location = new System.Drawing.Point(13, 43);
            this.labelPage.Name = StringDecoder.DecodedString337();
            this.labelPage.Size = new System.Drawing.Size(35, 13);
            this.labelPage.TabIndex = 3;
            this.labelPage.Text = StringDecoder.HM();
            // 
            // textFile
            // 
            this.textFile.Location = new System.Drawing.Point(86, 13);
            this.textFile.Name = StringDecoder.Hm();
            this.textFile.Size = new System.Drawing.Size(265, 20);
            this.textFile.TabIndex = 4;
            // 
            // buttonFile
            // 
            this.buttonFile.Location = new System.Drawing.Point(369, 13);
            this.buttonFile.Name = StringDecoder.DecodedString323();
            this.buttonFile.Size = new System.Drawing.Size(24, 20);
            this.buttonFile.TabIndex = 5;
            this.buttonFile.Text = StringDecoder.DecodedString324();
            this.buttonFile.UseVisualStyleBackColor = true;
            this.buttonFile.Click += this.buttonFile_Click;
            // 
            // comboPageName
            // 
            this.comboPageName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPageName.FormattingEnabled = true;
            this.comboPageName.Location = new System.Drawing.Point(86, 43);
            this.comboPageName.Name = StringDecoder.HN();
            this.comboPageName.Size = new System.Drawing.Size(265, 21);
            this.comboPageName.TabIndex = 6;
            this.comboPageName.SelectedIndexChanged += this.comboPageName_SelectedIndexChanged;
            // 
            // DialogImportPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 116);
            this.Controls.Add(this.comboPageName);
            this.Controls.Add(this.buttonFile);
            this.Controls.Add(this.textFile);
            this.Controls.Add(this.labelPage);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringDecoder.Hn();
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringDecoder.HO();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
