/*
 * Hosts the log viewer page in an embedded CEF browser and links it to Visio. Through
 * ObjectForScripting, the page calls SelectShape and GetPageName to map a log entry ID to a Visio
 * page and shape. The host pushes data in with PopulateEntries and SelectRow, which call page
 * script functions. The Ready flag, set when the browser load ends, gates PopulateEntries.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using ZenvoNia;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using ZenvoNia.WebBrowser;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using CefBrowserUtils = ZenvoNia.Utils.CefBrowserUtils;
using XmlDocument = System.Xml.XmlDocument;
using XmlNode = System.Xml.XmlNode;

namespace EvsaNor.Forms
{
    [ComVisible(true)]
    public class LogViewerWrapper : InlineCefBrowser
    {
        public bool Ready = false;

        private Document _document;
        private System.ComponentModel.IContainer components;

        public Document Document
        {
            get { return _document; }
            set { _document = value; }
        }
        
        public LogViewerWrapper(CommonGARLATORServiceClient client, string url)
        {
            InitializeComponent();
            browser.StartUrl = url;
            browser.ObjectForScripting = this;

            browser.LoadEnd += new EventHandler<LoadEndEventArgs>(this.browser1_DocumentLoaded);
        }

        private void browser1_DocumentLoaded(object sender, LoadEndEventArgs e) {
            Ready = true;
        }

        private void browser1_DocumentLoaded(Object sender, DocumentCompleteEventArgs e) {
            Ready = true;
        }
        
        [JavaScriptCallable]
        public void SelectShape(string id)
        {
            // Null or empty IDs are ignored, and a null result from ToVisioId leaves the selection
            // unchanged. Otherwise element 0 is the page ID and element 1 the shape passed to
            // SelectShape.
            if (id != null && !id.Equals(""))
            {
                string[] selection = VisioMacroUtil.ToVisioId(_document, id);
                if (selection!=null)
                {
                    string pageId = selection[0];
                    string shape = selection[1];
                    VisioMacroUtil.SelectShape(pageId, shape);
                }

            }
        }

        public void SelectRow(string id)
        {   
            InvokeScript( "selectRow", new object[] { id });
        }

        [JavaScriptCallable]
        public string GetPageName(string id)
        {
            // Any exception, such as a page ID that Int32.Parse cannot read, is swallowed. The
            // page then gets an empty string, as it does for a null id or a null mapping.
            try
            {
                if (id != null)
                {
                    string[] selection = VisioMacroUtil.ToVisioId(_document, id);
                    if (selection != null)
                    {
                        string pageId = selection[0];
                        return VisioMacroUtil.GetPageName(Int32.Parse(pageId));
                    }
                }
            } catch(Exception) {}

            return "";
        }

        public void PopulateEntries(XmlDocument xml)
        {
            // Pumps the message loop until Ready is set, so the call does not return, and the
            // script is not invoked, until the page load has ended.
            while(!Ready)
            {
                System.Windows.Forms.Application.DoEvents();    
            }
            // The whole XML document is serialized with OuterXml and escaped as a JavaScript
            // string, then passed as the single argument.
            InvokeScript( "loadLogEntries", new object[] { CefBrowserUtils.EncodeJsString(xml.OuterXml) });
        }

        protected void InvokeScript(String name, Object[] parameters)
        {
            browser.InvokeScript(name, parameters);
            // DoEvents after each script call lets queued window messages run before the caller
            // continues.
            System.Windows.Forms.Application.DoEvents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(browser);
            FormBorderStyle = FormBorderStyle.None;
            Name = "LogViewerWrapper";
            StartPosition = FormStartPosition.CenterParent;
            Text = "LogViewerWrapper";
            ResumeLayout(false);
        }        
    }
}
