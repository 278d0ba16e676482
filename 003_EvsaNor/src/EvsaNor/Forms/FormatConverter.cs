using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ZenvoNia.API;
using ZenvoNia.Forms;

namespace EvsaNor.Forms
{
    /// <summary>
    /// Asks for the format of a BPMN model and converts the model to it. The model's own format
    /// is the BPMN json that the add-in exports and imports; the service of the given SKU, when
    /// the service offers it, converts to its format (on import: from the file's format to the
    /// json). With nothing to choose the model is taken as it is, without asking.
    /// </summary>
    public class FormatConverter : Form
    {
        private const string JsonFormat = "BPMN JSON";

        private readonly CommonGARLATORServiceClient _client;
        private readonly string _serviceSku;
        private readonly string _content;
        private readonly bool _isImport;
        private readonly ComboBox _formatList = new ComboBox();
        private readonly Button _okButton = new Button();
        private readonly Button _cancelButton = new Button();

        /// <summary>
        /// The model in the chosen format; null when the conversion was cancelled or failed.
        /// </summary>
        public string ConvertedFile { get; private set; }

        public FormatConverter(CommonGARLATORServiceClient client, string serviceSku, string content, bool isImport)
        {
            _client = client;
            _serviceSku = serviceSku;
            _content = content;
            _isImport = isImport;
            InitializeComponent();
            _formatList.Items.Add(JsonFormat);
            if (!string.IsNullOrEmpty(serviceSku) && client.ServiceExists(serviceSku))
            {
                _formatList.Items.Add(client.getServiceName(serviceSku));
            }
            _formatList.SelectedIndex = 0;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_formatList.Items.Count == 1)
            {
                Convert();
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            _formatList.DropDownStyle = ComboBoxStyle.DropDownList;
            _formatList.SetBounds(12, 12, 260, 21);
            _okButton.Text = "OK";
            _okButton.SetBounds(116, 44, 75, 23);
            _okButton.Click += (sender, e) => Convert();
            _cancelButton.Text = "Cancel";
            _cancelButton.SetBounds(197, 44, 75, 23);
            _cancelButton.DialogResult = DialogResult.Cancel;
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(284, 79);
            Controls.AddRange(new Control[] { _formatList, _okButton, _cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = _isImport ? "Import BPMN" : "Export BPMN";
            ResumeLayout(false);
        }

        /// <summary>
        /// Converts in the background while the dialog stays responsive, then closes it.
        /// </summary>
        private void Convert()
        {
            if (_formatList.SelectedIndex == 0)
            {
                ConvertedFile = _content;
                DialogResult = DialogResult.OK;
                return;
            }

            _formatList.Enabled = _okButton.Enabled = false;
            UseWaitCursor = true;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = ConvertByService();
            worker.RunWorkerCompleted += (sender, e) =>
            {
                UseWaitCursor = false;
                if (e.Error != null)
                {
                    GARLATORMessageBox.Show(e.Error, false);
                    DialogResult = DialogResult.Cancel;
                    return;
                }
                ConvertedFile = (string)e.Result;
                DialogResult = DialogResult.OK;
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Posts the model to the service and reads back the first file the service returns.
        /// </summary>
        private string ConvertByService()
        {
            string fileName = _isImport ? "model" : "model.json";
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(_content)))
            {
                XmlDocument answer = _client.PostFileToService(null, _serviceSku, stream, fileName, false);
                XmlElement file = (XmlElement)answer.SelectSingleNode("//file[@url]");
                if (file == null)
                {
                    throw new Exception(_client.getServiceName(_serviceSku) + ": no file returned");
                }
                HttpWebResponse response = _client.CreateHttpWebRequest(file.GetAttribute("url")).GetResponse();
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string converted = reader.ReadToEnd();
                    response.Close();
                    return converted;
                }
            }
        }
    }
}
