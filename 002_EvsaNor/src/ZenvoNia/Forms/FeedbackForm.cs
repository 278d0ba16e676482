/*
 * Collects a free-text feedback message and sends it through the service client. It can also
 * attach a capture of the primary screen and the product's current file, and both checkboxes start
 * checked. The constructor fills the text box and stores a hidden note. OK rejects blank text,
 * then Local_OK hides the form, gathers the chosen attachments, builds a header of product,
 * Office, OS and connection details, and calls SendFeedback. Cancel asks for confirmation only
 * when text has been typed.
 */
using System;
using ZenvoNia.Utils;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Models;
using App.Text;

namespace ZenvoNia.Forms
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FeedbackForm : Form
    {
        /// <summary>
        /// Set once in the constructor. It supplies the product's version, current file and file
        /// name, and it makes the SendFeedback call in Local_OK.
        /// </summary>
        private CommonGARLATORServiceClient _Client;
        /// <summary>
        /// Appended after the user's text when the message is sent, but never shown in the text
        /// box; null leaves it out.
        /// </summary>
        private string _HiddenMessage;

        private System.ComponentModel.IContainer components = null;
        private Button btnCancel;
        private Button btnOk;
        private TextBox txtMessage;
        private CheckBox cbSendScreenshot;
        private CheckBox cbSendCurrentFileOpen;
        private Label lblHeader;

        /// <summary>
        /// InitializeComponent must run before txtMessage is assigned, or the text box would not
        /// exist yet; a null prePopulatedMessage leaves the box empty.
        /// </summary>
        public FeedbackForm(CommonGARLATORServiceClient client, string prePopulatedMessage, string hiddenMessage)
        {
            InitializeComponent();
            this._Client = client;
            if (prePopulatedMessage != null)
            {
                this.txtMessage.Text = prePopulatedMessage;
            }
            this._HiddenMessage = hiddenMessage;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Any text, even only spaces, triggers a Yes/No prompt, and answering No keeps the
            // dialog open; an empty box closes at once.
            if (this.txtMessage.Text.Length > 0)
            {
                if (MessageBox.Show("Are you sure you want to cancel?", "Cancel", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Trim makes a message of only spaces or newlines count as empty, so a notice is shown
            // and nothing is sent.
            if (this.txtMessage.Text.Trim().Equals(""))
            {
                GARLATORMessageBox.ShowDialogInternal("Enter message feedback.", null, this, false, null, false);
            }
            else
            {
                this.Local_OK();
            }
        }

        /// <summary>
        /// Reads stream.Length bytes into one buffer and writes them to fileFullPath, which
        /// File.Create creates or truncates; a zero-length stream returns before any file is
        /// touched.
        /// </summary>
        public void SaveStreamToFile(string fileFullPath, System.IO.Stream stream)
        {
            if (stream.Length == 0) return;
            using (System.IO.FileStream fs = System.IO.File.Create(fileFullPath, (int)stream.Length))
            {
                byte[] bytesInStream = new byte[stream.Length];
                stream.Read(bytesInStream, 0, (int)bytesInStream.Length);
                fs.Write(bytesInStream, 0, bytesInStream.Length);
                fs.Close();
            }
        }

        private void Local_OK()
        {
            try
            {
                System.IO.Stream screenShotStream = null;
                // Hiding first and then running DoEvents lets the hide be processed before
                // CopyFromScreen, so the dialog is not in the capture.
                this.Hide();
                if (cbSendScreenshot.Checked == true)
                {
                    Application.DoEvents();
                    screenShotStream = GetScreenShotAsStream();
                }

                System.IO.Stream foundFileStream = null;
                if (cbSendCurrentFileOpen.Checked == true)
                {
                    // The active document is saved before its stream is fetched.
                    this._Client.Product.SaveActiveDocument();
                    foundFileStream = this.getProductFileAsStream();
                }

                // Lines are joined with CRLF, and the send call turns each CRLF into "<br />"; for
                // example "Message: hi\r\n" becomes "Message: hi<br />".
                string message = "From LordeTor Version: " + this._Client.Product.Version + "\r\n";
                message += StringTable.GetString208() + this._Client.Product.OfficeProductVersion + "\r\n";
                message += "Operating System: " + System.Environment.OSVersion.VersionString + "\r\n";
                message += "Connected to: " + ZenvoNia.Models.Configuration.Instance.GetConnectedURL() + "\r\n";
                message += "Message: " + txtMessage.Text;
                if (this._HiddenMessage != null)
                {
                    message += "Hidden Message: " + this._HiddenMessage;
                }
                this._Client.SendFeedback(message.Replace("\r\n", "<br />"), foundFileStream, screenShotStream, this._Client.Product.getCurrentFileName());
                if (foundFileStream != null) foundFileStream.Close();
                GARLATORMessageBox.Show("Message Sent");
                this.Close();
            }
            catch (System.Net.WebException ex)
            {
                // Only WebException is handled here, converted through ValriTroServiceException
                // for its message; other exception types propagate to the caller.
                GARLATORMessageBox.Show(ValriTroServiceException.fromWebException(ex).Message, this, false);
            }
        }

        private System.IO.Stream getProductFileAsStream()
        {
            return this._Client.Product.GetCurrentFileStream();
        }

        /// <summary>
        /// Draws the primary screen's full bounds into a 32bpp ARGB bitmap, encodes it as PNG into
        /// a new MemoryStream and returns that stream; the bitmap and Graphics are disposed when
        /// the using block ends.
        /// </summary>
        private System.IO.Stream GetScreenShotAsStream()
        {
            System.IO.Stream stream = new System.IO.MemoryStream();
            using (System.Drawing.Bitmap screenBmp = new System.Drawing.Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            using (System.Drawing.Graphics bmpGraphics = System.Drawing.Graphics.FromImage(screenBmp))
            {
                bmpGraphics.CopyFromScreen(System.Windows.Forms.Screen.PrimaryScreen.Bounds.X, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Y, 0, 0, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size, System.Drawing.CopyPixelOperation.SourceCopy);
                screenBmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            }
            return stream;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The same string-table entry supplies both the OK button caption and the window title.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.txtMessage = new TextBox();
            this.cbSendScreenshot = new CheckBox();
            this.cbSendCurrentFileOpen = new CheckBox();
            this.lblHeader = new Label();
            this.SuspendLayout();

            this.btnCancel.Location = new System.Drawing.Point(522, 471);
            this.btnCancel.Name = StringTable.GetString215();
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = StringTable.GetString147();
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.btnOk.Location = new System.Drawing.Point(416, 471);
            this.btnOk.Name = StringTable.GetString216();
            this.btnOk.Size = new System.Drawing.Size(100, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = StringTable.GetString217();
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);

            this.txtMessage.Location = new System.Drawing.Point(12, 42);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = StringTable.GetString218();
            this.txtMessage.Size = new System.Drawing.Size(587, 423);
            this.txtMessage.TabIndex = 0;

            this.cbSendScreenshot.AutoSize = true;
            this.cbSendScreenshot.Checked = true;
            this.cbSendScreenshot.CheckState = CheckState.Checked;
            this.cbSendScreenshot.Location = new System.Drawing.Point(13, 476);
            this.cbSendScreenshot.Name = StringTable.GetString219();
            this.cbSendScreenshot.Size = new System.Drawing.Size(118, 17);
            this.cbSendScreenshot.TabIndex = 1;
            this.cbSendScreenshot.Text = StringTable.GetString220();
            this.cbSendScreenshot.UseVisualStyleBackColor = true;

            this.cbSendCurrentFileOpen.AutoSize = true;
            this.cbSendCurrentFileOpen.Checked = true;
            this.cbSendCurrentFileOpen.CheckState = CheckState.Checked;
            this.cbSendCurrentFileOpen.Location = new System.Drawing.Point(151, 476);
            this.cbSendCurrentFileOpen.Name = StringTable.GetString221();
            this.cbSendCurrentFileOpen.Size = new System.Drawing.Size(80, 17);
            this.cbSendCurrentFileOpen.TabIndex = 2;
            this.cbSendCurrentFileOpen.Text = StringTable.GetString222();
            this.cbSendCurrentFileOpen.UseVisualStyleBackColor = true;

            this.lblHeader.BackColor = System.Drawing.Color.White;
            this.lblHeader.Font = new System.Drawing.Font(StringTable.GetString223(), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblHeader.Location = new System.Drawing.Point(12, 6);
            this.lblHeader.Name = StringTable.GetString22();
            this.lblHeader.Size = new System.Drawing.Size(585, 33);
            this.lblHeader.TabIndex = 5;
            this.lblHeader.Text = StringTable.GetString224();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(611, 506);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.cbSendCurrentFileOpen);
            this.Controls.Add(this.cbSendScreenshot);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.GetString225();
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.GetString217();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
