/*
 * Shows the add-in's modal message dialogs: each Show overload fills in its defaults and calls
 * ShowDialogInternal, which builds a box, shows it modally and disposes it once it closes. The
 * private constructor stacks the message, a hidden read-only text box holding the exception's full
 * text, and a row of buttons. The Details button is added only when the caller asks for it and an
 * exception is given; it toggles that text box. Overloads that take an exception also colour the
 * message dark red.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenvoNia.Forms
{
    using Configuration = ZenvoNia.Models.Configuration;

    /// <summary>
    /// The add-in's message box: a message under the product's name, with a Details button that
    /// shows the error behind it where there is one and the caller asks for it.
    /// </summary>
    public class GARLATORMessageBox : Form
    {
        private readonly TextBox _details;

        private GARLATORMessageBox(string message, Exception exception, bool showDetailsButton, string caption, bool isError)
        {
            // A null caption falls back to the product name; every Show overload passes null, so
            // only direct ShowDialogInternal callers set a title.
            Text = caption ?? Configuration.Instance.GetAppValue("ProductName");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            // With GrowAndShrink the form resizes to its layout, so showing or hiding the details
            // box grows or shrinks the dialog.
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            FlowLayoutPanel layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            // A MaximumSize height of 0 means no height limit, so the label wraps at 420 pixels
            // and grows downward as the text needs.
            Label label = new Label { Text = message, AutoSize = true, MaximumSize = new Size(420, 0) };
            if (isError)
            {
                label.ForeColor = Color.DarkRed;
            }
            layout.Controls.Add(label);

            // Starts hidden at the label's width; only the Details button shows it.
            _details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Width = 420, Height = 160, Visible = false };
            if (exception != null)
            {
                _details.Text = exception.ToString();
            }
            layout.Controls.Add(_details);

            // RightToLeft puts the first button added, OK, at the right edge and Details to its
            // left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(ok);
            // Both are needed: Show(message, true) passes no exception, so it gets no Details
            // button.
            if (showDetailsButton && exception != null)
            {
                Button details = new Button { Text = "Details" };
                details.Click += (sender, e) => _details.Visible = !_details.Visible;
                buttons.Controls.Add(details);
            }
            layout.Controls.Add(buttons);
            Controls.Add(layout);
            AcceptButton = ok;
        }

        public static void Show(string message)
        {
            ShowDialogInternal(message, null, null, false, null, false);
        }

        public static void Show(string message, bool showDetailsButton)
        {
            ShowDialogInternal(message, null, null, showDetailsButton, null, false);
        }

        public static void Show(string message, IWin32Window owner, bool showDetailsButton)
        {
            ShowDialogInternal(message, null, owner, showDetailsButton, null, false);
        }

        public static void Show(string message, Exception exception)
        {
            ShowDialogInternal(message, exception, null, true, null, true);
        }

        /// <summary>
        /// The exception's Message becomes the text, so a null exception throws
        /// NullReferenceException before any box is made.
        /// </summary>
        public static void Show(Exception exception, bool showDetailsButton)
        {
            ShowDialogInternal(exception.Message, exception, null, showDetailsButton, null, true);
        }

        public static DialogResult ShowDialogInternal(string message, Exception exception, IWin32Window owner, bool showDetailsButton, string caption, bool isError)
        {
            using (GARLATORMessageBox box = new GARLATORMessageBox(message, exception, showDetailsButton, caption, isError))
            {
                // ShowDialog does not dispose the form, so the using block frees it; without an
                // owner WinForms uses the active window as owner.
                return owner != null ? box.ShowDialog(owner) : box.ShowDialog();
            }
        }
    }
}
