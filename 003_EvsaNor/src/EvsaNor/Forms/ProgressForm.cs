/*
 * A progress dialog that uses a determinate bar when a total is given and a marquee bar when the
 * total is zero. Callers report steps or plain messages, and the form closes itself once the
 * reported steps reach the total.
 */
using System;
using System.Windows.Forms;

namespace EvsaNor.Forms
{
    public partial class ProgressForm : Form
    {
        public ProgressForm(int total, string title)
        {
            StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();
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
            // Forms with five or fewer steps are not shown here, so the caller must call Show
            // itself, as a zero-total marquee caller does.
            if (total > 5)
            {
                base.Show();
            }
            this.BringToFront();
        }

        public void ProgressHappened(int number, string message)
        {
            this.BringToFront();
            messageLabel.Text = message;
            // The step that would reach the total closes the form instead of filling the bar. For
            // example, total 10, value 8 and number 2 give 10 >= 10, so the form closes.
            if (progressBar.Value + number >= progressBar.Maximum)
            {
                Close();
                return;
            }
            progressBar.Value += number;
            this.Update();
        }

        /// <summary>
        /// Changes only the message and leaves the bar alone, which suits the marquee style.
        /// </summary>
        public void ProgressHappened(string message)
        {
            this.BringToFront();
            messageLabel.Text = message;
        }

        private void label1_Click(object sender, EventArgs e)
        {
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
        }
    }
}
