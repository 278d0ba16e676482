/*
 * A browser-hosted log viewer form that exposes itself to page scripts, so the page can select
 * Visio shapes and look up page names. The host in turn pushes log XML and row highlights into the
 * page. Log entry IDs are mapped to a page ID and a shape ID through VisioMacroUtil.ToVisioId
 * against the Document property, which must be set before scripts call in.
 */
using EvsaNor.API;
using EvsaNor.Utils;
using ZenvoNia.API;
using ZenvoNia.Forms;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ZenvoNia.Models;
using ZenvoNia.WebBrowser;
using ZenvoNia.Utils;
using Microsoft.Office.Interop.Visio;
using Xilium.CefGlue.WindowsForms;

namespace EvsaNor.Forms
{
    [ComVisible(true)]
    public class LogViewerWrapper : InlineCefBrowser
    {
        /// <summary>
        /// Set once the browser finishes loading; PopulateEntries waits on it.
        /// </summary>
        public bool Ready;

        private Document _document;

        private System.ComponentModel.IContainer components;

        public LogViewerWrapper(CommonGARLATORServiceClient client, string url)
        {
            InitializeComponent();
            browser.StartUrl = url;
            // Makes the JavaScriptCallable methods of this object reachable from page script.
            browser.ObjectForScripting = this;
            browser.LoadEnd += webBrowser_LoadEnd;
        }

        void webBrowser_LoadEnd(object sender, LoadEndEventArgs e)
        {
            Ready = true;
        }

        void webBrowser_DocumentCompleted(object sender,DocumentCompleteEventArgs e)
        {
            Ready = true;
        }

        [JavaScriptCallable]
        public void SelectShape(String id)
        {
            if (id != null && !id.Equals(""))
            {
                // ToVisioId returns null for an unmapped ID; otherwise element 0 is the page ID
                // and element 1 is the shape ID.
                string[] values = VisioMacroUtil.ToVisioId(_document,id); 
                if (values != null)
                {
                    string pageId = values[0];
                    string shapeId = values[1];

                    VisioMacroUtil.SelectShape(pageId,shapeId);
                }
            }
        }

        public void SelectRow(String id)
        {

            InvokeScript("highlightLogViewerEntry",new object[]{id});
        }

        [JavaScriptCallable]
        public String GetPageName(String id)
        {
            try
            {
                if (id != null)
                {
                    string[] values = VisioMacroUtil.ToVisioId(_document, id);
                    if (values != null)
                    {
                        string pageId = values[0];
                        // A page ID that is not an integer makes int.Parse throw. The catch then
                        // returns an empty string, as the null and unmapped cases do.
                        return VisioMacroUtil.GetPageName(int.Parse(pageId));
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        public void PopulateEntries(XmlDocument xml)
        {
            // Pumps Windows messages until the LoadEnd handler sets Ready, so the script call is
            // made only after the page has loaded.
            while (!Ready)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            InvokeScript("PopulateEntries", new object[] { CefBrowserUtils.EncodeJsString(xml.OuterXml) });
        }

        protected void InvokeScript(string name, Object[] parameters)
        {
            browser.InvokeScript(name,parameters);
            // Processes pending Windows messages right after each script call.
            System.Windows.Forms.Application.DoEvents();
        }

        public Document Document {
            get { return _document; }
            set { _document = value; }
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
        /// Lays out the form without a border, adds the browser control and names it
        /// "HTMLAREAEDITOR".
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(browser);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "HTMLAREAEDITOR";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "HTMLAREAEDITOR";
            this.ResumeLayout(false);
        }
    }
}
