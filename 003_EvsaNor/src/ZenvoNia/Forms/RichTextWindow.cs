/*
 * A dialog to write a longer text (a shape's notes): a heading over a text box, with OK and
 * Cancel. RichTextData is the text that the user left: the edited text after OK, the text the
 * dialog was opened with otherwise.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenvoNia.API;

namespace ZenvoNia.Forms
{
    public class RichTextWindow : Form
    {
        private readonly string _initialText;
        private readonly Label _heading;
        private readonly RichTextBox _textBox;

        /// <summary>
        /// Makes the dialog with <paramref name="heading"/> over a text box holding
        /// <paramref name="text"/>; the window is titled with the client's product name.
        /// </summary>
        public RichTextWindow(CommonGARLATORServiceClient client, string heading, string text)
        {
            _initialText = text;

            _heading = new Label { Text = heading, Dock = DockStyle.Top, AutoEllipsis = true, Padding = new Padding(4), Height = 28 };
            _textBox = new RichTextBox { Text = text, Dock = DockStyle.Fill, AcceptsTab = true };

            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            cancelButton.Location = new Point(buttons.Width - cancelButton.Width - 8, 8);
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 8, 8);

            Controls.Add(_textBox);
            Controls.Add(_heading);
            Controls.Add(buttons);

            Text = client.Product.ProductName;
            ClientSize = new Size(500, 350);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The edited text once the user pressed OK, else the text the dialog was opened with.
        /// </summary>
        public string RichTextData
        {
            get { return DialogResult == DialogResult.OK ? _textBox.Text : _initialText; }
        }
    }
}
