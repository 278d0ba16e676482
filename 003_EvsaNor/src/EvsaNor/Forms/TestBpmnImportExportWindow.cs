/*
 * Shows BPMN import and export test results as rows in a six-column details list view. LogTest
 * numbers each row with a running counter and colours it green, or yellow when a cell reads
 * "PROBLEM", with that cell shown in orange-red. The rest is the designer's layout and disposal
 * code.
 */
using System;
using System.Windows.Forms;
using ZenvoNia.Models;
using System.Drawing;

namespace EvsaNor.Forms
{
    public class TestBpmnImportExportWindow : Form
    {
        /// <summary>
        /// Counts rows for this window. It starts at 0, so the first logged row is numbered 1.
        /// </summary>
        private int counter = 0;

        public TestBpmnImportExportWindow()
        {
            InitializeComponent();
        }

        public void LogTest(string[] arr)
        {
            counter++;

            // This overwrites the caller's first array element with the row number, so the array
            // must hold at least one element.
            arr[0] = counter.ToString();

            var listViewItem = new ListViewItem(arr);
            foreach (ListViewItem.ListViewSubItem subItem in listViewItem.SubItems)
            {
                // The row is set back to green on every subitem pass. With a "PROBLEM" cell in the
                // fourth of six columns, the later passes leave the row green while that cell
                // stays orange-red. Only a "PROBLEM" in the last cell leaves the row yellow.
                listViewItem.BackColor = Color.LawnGreen;

                if (subItem.Text == "PROBLEM")
                {
                    subItem.BackColor = Color.OrangeRed;
                    listViewItem.BackColor = Color.Yellow;
                    // Without this, WinForms draws subitems with the item's style and the
                    // orange-red cell colour would not show.
                    listViewItem.UseItemStyleForSubItems = false;
                }
            }

            logTestsListView.Items.Add(listViewItem);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.logTestsListView = new System.Windows.Forms.ListView();
            this.idColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.staticIdColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.visioIdColumnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.elementNameColumnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.actionColumnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.messageColumnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // logTestsListView
            // 
            this.logTestsListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.logTestsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.idColumnHeader1,
            this.staticIdColumnHeader,
            this.visioIdColumnHeader2,
            this.elementNameColumnHeader3,
            this.actionColumnHeader4,
            this.messageColumnHeader5});
            this.logTestsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTestsListView.GridLines = true;
            this.logTestsListView.HideSelection = false;
            this.logTestsListView.LabelEdit = true;
            this.logTestsListView.Location = new System.Drawing.Point(0, 0);
            this.logTestsListView.Name = "logTestsListView";
            this.logTestsListView.ShowItemToolTips = true;
            this.logTestsListView.Size = new System.Drawing.Size(1255, 496);
            this.logTestsListView.TabIndex = 0;
            this.logTestsListView.UseCompatibleStateImageBehavior = false;
            this.logTestsListView.View = System.Windows.Forms.View.Details;
            // 
            // idColumnHeader1
            // 
            this.idColumnHeader1.Text = "ID";
            this.idColumnHeader1.Width = 30;
            // 
            // staticIdColumnHeader
            // 
            this.staticIdColumnHeader.Text = "Static ID";
            this.staticIdColumnHeader.Width = 400;
            // 
            // visioIdColumnHeader2
            // 
            this.visioIdColumnHeader2.Text = "Visio ID";
            // 
            // elementNameColumnHeader3
            // 
            this.elementNameColumnHeader3.Text = "Element Name";
            // 
            // actionColumnHeader4
            // 
            this.actionColumnHeader4.Text = "Action";
            // 
            // messageColumnHeader5
            // 
            this.messageColumnHeader5.Text = "Message";
            this.messageColumnHeader5.Width = 500;
            // 
            // TestBpmnImportExportWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1255, 496);
            this.Controls.Add(this.logTestsListView);
            this.Name = "TestBpmnImportExportWindow";
            this.Text = "TestBpmnImportExportWindow";
            this.ResumeLayout(false);

        }

        #endregion

        private global::System.Windows.Forms.ListView logTestsListView;
        private global::System.Windows.Forms.ColumnHeader idColumnHeader1;
        private global::System.Windows.Forms.ColumnHeader staticIdColumnHeader;
        private global::System.Windows.Forms.ColumnHeader visioIdColumnHeader2;
        private global::System.Windows.Forms.ColumnHeader elementNameColumnHeader3;
        private global::System.Windows.Forms.ColumnHeader actionColumnHeader4;
        private global::System.Windows.Forms.ColumnHeader messageColumnHeader5;
    }
}
