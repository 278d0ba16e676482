using System;
using System.Drawing;
using System.Windows.Forms;
using ZenvoNia.Interfaces;

namespace ZenvoNia.Forms
{
    /// <summary>
    /// Shown while a file goes to a remote service and the service works on it: a running bar and
    /// a Cancel button. It is the progress monitor of the upload, which stops once the user has
    /// cancelled (<see cref="HasAborted"/>).
    /// </summary>
    public class ProgressWindow : Form, ProgressMonitor
    {
        private readonly Label _messageLabel;
        private readonly ProgressBar _progressBar;
        private readonly Button _cancelButton;
        private volatile bool _aborted;

        public ProgressWindow(string title, string message)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 100);

            _messageLabel = new Label { Text = message, AutoSize = false };
            _messageLabel.SetBounds(12, 12, 336, 20);
            _progressBar = new ProgressBar { Style = ProgressBarStyle.Marquee, MarqueeAnimationSpeed = 50 };
            _progressBar.SetBounds(12, 38, 336, 18);
            _cancelButton = new Button { Text = "Cancel" };
            _cancelButton.SetBounds(273, 66, 75, 23);
            _cancelButton.Click += CancelButton_Click;
            Controls.AddRange(new Control[] { _messageLabel, _progressBar, _cancelButton });
        }

        /// <summary>
        /// True once the user has cancelled; asked by the upload from another thread.
        /// </summary>
        public bool HasAborted()
        {
            return _aborted;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            _aborted = true;
            _cancelButton.Enabled = false;
        }
    }
}
