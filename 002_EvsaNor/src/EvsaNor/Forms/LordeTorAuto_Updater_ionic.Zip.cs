/*
 * Windows Forms window that lists logged rows in a details-view ListView filling the form,
 * numbering each row and marking cells whose text equals the TO_BE_CONFIRMED_TEXT constant.
 */
namespace EvsaNor.Forms {
    [System.Runtime.InteropServices.ComVisible(true)]
    public class TestBpmnImportExportWindow : System.Windows.Forms.Form {
        private int _logCount;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView _messageList;
        private System.Windows.Forms.ColumnHeader COUNTER;
        private System.Windows.Forms.ColumnHeader DESCRIPTION;
        private System.Windows.Forms.ColumnHeader EXCEPTION;
        private System.Windows.Forms.ColumnHeader _command;
        private System.Windows.Forms.ColumnHeader _request;
        private System.Windows.Forms.ColumnHeader _response;

        public TestBpmnImportExportWindow() {
            this.InitializeComponent();
        }

        /// <summary>
        /// arr[0] is overwritten with the running count, so the caller's array is changed and must
        /// have at least one element; the third logged row shows 3 in the first column.
        /// </summary>
        public void LogTest(string[] arr) {
            _logCount++;
            arr[0] = _logCount.ToString();
            System.Windows.Forms.ListViewItem itm = new System.Windows.Forms.ListViewItem(arr);
            foreach (System.Windows.Forms.ListViewItem.ListViewSubItem sub in itm.SubItems) {
                itm.BackColor = System.Drawing.Color.LawnGreen;
                if (sub.Text == LordeTorAutoUpdater.Resources2.ResourcesManager.TO_BE_CONFIRMED_TEXT) {
                    sub.BackColor = System.Drawing.Color.OrangeRed;
                    itm.BackColor = System.Drawing.Color.Yellow;
                    // Turning off item style for subitems lets the OrangeRed cell color show
                    // instead of the row's color.
                    itm.UseItemStyleForSubItems = false;
                }
            }

            this._messageList.Items.Add(itm);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order in AddRange decides which array position passed to LogTest appears
        /// under which header.
        /// </summary>
        private void InitializeComponent() {
            this._messageList = new System.Windows.Forms.ListView();
            this._command = new System.Windows.Forms.ColumnHeader();
            this.COUNTER = new System.Windows.Forms.ColumnHeader();
            this.DESCRIPTION = new System.Windows.Forms.ColumnHeader();
            this.EXCEPTION = new System.Windows.Forms.ColumnHeader();
            this._request = new System.Windows.Forms.ColumnHeader();
            this._response = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // _messageList
            // 
            this._messageList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this._messageList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._command,
            this.COUNTER,
            this.DESCRIPTION,
            this.EXCEPTION,
            this._request,
            this._response});
            this._messageList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._messageList.GridLines = true;
            this._messageList.HideSelection = false;
            this._messageList.LabelEdit = true;
            this._messageList.Location = new System.Drawing.Point(0, 0);
            this._messageList.Name = "_messageList";
            this._messageList.ShowItemToolTips = true;
            this._messageList.Size = new System.Drawing.Size(1255, 496);
            this._messageList.TabIndex = 0;
            this._messageList.UseCompatibleStateImageBehavior = false;
            this._messageList.View = System.Windows.Forms.View.Details;
            // 
            // _command
            // 
            this._command.Text = "Global";
            this._command.Width = 30;
            // 
            // COUNTER
            // 
            this.COUNTER.Text = "Counter";
            this.COUNTER.Width = 400;
            // 
            // DESCRIPTION
            // 
            this.DESCRIPTION.Text = "Test Name";
            // 
            // EXCEPTION
            // 
            this.EXCEPTION.Text = "Qualified Video Name";
            // 
            // _request
            // 
            this._request.Text = "Original Video Name";
            // 
            // _response
            // 
            this._response.Text = "Comment";
            this._response.Width = 500;
            // 
            // TestBpmnImportExportWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1255, 496);
            this.Controls.Add(this._messageList);
            this.Name = "TestBpmnImportExportWindow";
            this.Text = "TestBpmnImportExportWindow";
            this.ResumeLayout(false);
        }
    }
}
