/*
 * Modal dialog in which the user types or picks a structure name in a sorted, autocompleting combo
 * box. A BindingDefinition supplies the list, the title and the prompt. OK copies the combo text
 * into Structure and closes with DialogResult.OK; Cancel, Escape or the close box leave Structure
 * as it was. Import and Export move the list to and from a text file, one value per line. Import
 * also hands the lines it read to the definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvsaNor.Actions;
using ZenvoNia.Forms;
using System.IO;

namespace EvsaNor.Forms
{
    /**
     * Dialog to be used to define a structure to be connected with an aggregation. Shows OK, Cancel
     */
    public class DefineStructureDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Quote that opens and closes a text in a cell formula.
        /// </summary>
        public const string formula_escape = "\"";

        /// <summary>
        /// A quote inside a text of a cell formula, written twice.
        /// </summary>
        public const string http_s_conv = "\"\"";

        /// <summary>
        /// Separates the structures in the document's list of them.
        /// </summary>
        public const string json_jsr_delimiter = ";";

        /// <summary>
        /// Formula of the Invisible cell of the document's row that lists the structures: the
        /// list is kept out of the user's sight.
        /// </summary>
        public const string JsrListName = "TRUE";

        /// <summary>
        /// Set only by OK or by the Structure setter, so after a cancel Structure holds null or
        /// whatever the caller assigned.
        /// </summary>
        private string actualValue;
        private BindingDefinition definition;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Label m_label;
        private System.Windows.Forms.ComboBox m_comboBox;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;

        public DefineStructureDialog(string predefinedValue, BindingDefinition definition)
        {
            InitializeComponent();
            this.definition = definition;

            this.Text = definition.GetDialogTitle();
            m_label.Text = definition.GetDialogText();
            // The predefined value is shown as editable text whether or not it is one of the list
            // items added next.
            m_comboBox.Text = predefinedValue;
            m_comboBox.Items.AddRange(definition.GetPossiblePropertyValues().ToArray());
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            actualValue = m_comboBox.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public string Structure
        {
            get { return this.actualValue; }
            set { this.actualValue = value; }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // Selecting the preset text lets the first keystroke replace it.
            m_comboBox.SelectAll();
            m_comboBox.Focus();
        }

        private void ExportClick(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "TXT files (*.txt)|*.txt";
            saveFileDialog.Title = "Export";

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string savePath = saveFileDialog.FileName;

                //values are separted by new lines
                string content = "";

                // Items are written in the combo's sorted order, each followed by "\n", so the
                // file ends with a newline.
                foreach (string str in m_comboBox.Items)
                {
                    content = content + str + "\n";
                }

                //now write the whole content
                File.WriteAllText(savePath, content);

                GARLATORMessageBox.Show("Structure export done to:" + savePath + ".", false);
            }
        }

        private void ImportClick(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "TXT files (*.txt)|*.txt";
            openFileDialog.Title = "Import";

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string savePath = openFileDialog.FileName;

                //values are read from the file per line
                string[] lines = File.ReadAllLines(savePath);

                List<string> valuesRead = new List<string>();
                for (int i = 0; i < lines.Length; i++)
                {
                    // Only fully empty lines are skipped; whitespace-only lines are kept. A line
                    // already in the combo isn't added twice but still goes into valuesRead, so
                    // duplicates in the file reach the definition.
                    if (!"".Equals(lines[i]))
                    {
                        if (!m_comboBox.Items.Contains(lines[i]))
                        {
                            m_comboBox.Items.Add(lines[i]);
                        }

                        valuesRead.Add(lines[i]);
                    }
                }

                // The definition receives only the values read from this file, while the combo box
                // keeps both its earlier items and the new ones.
                definition.SetPossiblePropertyValues(valuesRead);

                GARLATORMessageBox.Show("Structure imported from:" + savePath + ".", false);
            }
        }

        /**
           * Overriden to release resources
           */
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Import and Export sit on the left, OK and Cancel on the right; OK is the AcceptButton so
        /// Enter commits, and Cancel carries DialogResult.Cancel itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_label = new System.Windows.Forms.Label();
            this.m_comboBox = new System.Windows.Forms.ComboBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(366, 80);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 0;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(285, 80);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // m_label
            // 
            this.m_label.AutoSize = true;
            this.m_label.Location = new System.Drawing.Point(13, 13);
            this.m_label.Name = "m_label";
            this.m_label.Size = new System.Drawing.Size(167, 13);
            this.m_label.TabIndex = 2;
            this.m_label.Text = "Enter the structure for the aggregation";
            // 
            // m_comboBox
            // 
            this.m_comboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.m_comboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.m_comboBox.FormattingEnabled = true;
            this.m_comboBox.Location = new System.Drawing.Point(16, 40);
            this.m_comboBox.Name = "m_comboBox";
            this.m_comboBox.Size = new System.Drawing.Size(425, 21);
            this.m_comboBox.Sorted = true;
            this.m_comboBox.TabIndex = 0;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(97, 80);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.ExportClick);
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(16, 80);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 4;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.ImportClick);
            // 
            // DefineStructureDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(453, 114);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.m_comboBox);
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefineStructureDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Structure Definition";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
