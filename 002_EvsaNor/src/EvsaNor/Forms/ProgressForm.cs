/*
 * A WinForms dialog with a title, a message line, an icon and a progress bar that callers advance
 * step by step. The constructor picks a continuous bar for a known step count or a marquee for
 * zero. It shows itself only for more than five steps; otherwise the caller must call Show. The
 * counting ProgressHappened overload adds to the bar and closes the form once the total is
 * reached, while the message-only overload just replaces the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using App;
using App.Text;

namespace EvsaNor.Forms
{
    /// <summary>
    /// Shows the progress of a long running operation.
    /// </summary>
    [ComVisible(true)]
    public class ProgressForm : Form
    {
        private IContainer components;
        private ProgressBar progressBar;
        private Label titleLabel;
        private Label messageLabel;
        private PictureBox iconPictureBox;

        /// <summary>
        /// Creates the form; a total of 0 shows an indeterminate progress bar.
        /// </summary>
        /// <param name="total">Number of steps</param>
        /// <param name="title">Title shown above the progress bar</param>
        public ProgressForm(int total, string title)
        {
            StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();
            // Negative totals also take this branch, and assigning a negative Maximum makes
            // ProgressBar throw ArgumentOutOfRangeException.
            if (total != 0)
            {
                progressBar.Maximum = total;
                progressBar.Minimum = 0;
                progressBar.Style = ProgressBarStyle.Continuous;
            }
            else
            {
                progressBar.Style = ProgressBarStyle.Marquee;
            }
            titleLabel.Text = title;
            // E.g. total 3 leaves the form hidden until the caller shows it, while total 6 shows
            // it at once.
            if (total > 5)
            {
                base.Show();
            }
            this.BringToFront();
        }

        /// <summary>
        /// Advances the progress bar; closes the form when the end is reached.
        /// </summary>
        public void ProgressHappened(int number, string message)
        {
            this.BringToFront();
            messageLabel.Text = message;
            // Trace: with Maximum 10 and Value 8, number 2 gives 10 >= 10, so the form closes
            // without the bar being drawn full; number 1 instead sets Value to 9.
            if (progressBar.Value + number >= progressBar.Maximum)
            {
                Close();
                return;
            }
            progressBar.Value += number;
            // Repaints at once, so the new value appears even while the calling thread keeps
            // working.
            this.Update();
        }

        /// <summary>
        /// Updates the message only.
        /// </summary>
        public void ProgressHappened(string message)
        {
            this.BringToFront();
            messageLabel.Text = message;
        }

        private void titleLabel_Click(object sender, EventArgs e)
        {
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes designer-created components together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressBar = new ProgressBar();
            this.titleLabel = new Label();
            this.messageLabel = new Label();
            this.iconPictureBox = new PictureBox();
            ((ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            this.ShowIcon = false;
            // 
            // progressBar
            // 
            this.progressBar.ForeColor = SystemColors.ActiveCaption;
            this.progressBar.Location = new Point(83, 55);
            this.progressBar.Name = StringTable.GetString1100();
            this.progressBar.Size = new Size(621, 39);
            this.progressBar.TabIndex = 0;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new Font(StringTable.GetString1101(), 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new Point(83, 22);
            this.titleLabel.Name = StringTable.GetString1102();
            this.titleLabel.Size = new Size(137, 30);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = StringTable.GetString1103();
            this.titleLabel.Click += new EventHandler(this.titleLabel_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.Font = new Font(StringTable.GetString1101(), 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.messageLabel.Location = new Point(83, 97);
            this.messageLabel.Name = StringTable.GetString346();
            this.messageLabel.Size = new Size(117, 17);
            this.messageLabel.TabIndex = 2;
            this.messageLabel.Text = StringTable.GetString1104();
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.iconPictureBox.Image = Resources4.GetBitmapResource048();
            this.iconPictureBox.Location = new Point(20, 51);
            this.iconPictureBox.Name = StringTable.GetString14();
            this.iconPictureBox.Size = new Size(48, 48);
            this.iconPictureBox.TabIndex = 3;
            this.iconPictureBox.TabStop = false;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(716, 129);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.titleLabel);
            this.Name = StringTable.GetString1105();
            this.Load += new EventHandler(this.ProgressForm_Load);
            ((ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
