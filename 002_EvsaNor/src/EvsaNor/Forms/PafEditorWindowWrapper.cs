/*
 * Windows Forms host for an embedded CEF browser that shows an editor page and keeps it in step
 * with a Visio document. LoadShapes stores the XML and the document. When the page calls
 * InitPafModelFromVisio, the host pushes shapes, resource names, the XML, the active-page filter
 * and the current selection into the page through InvokeScript, and later methods mirror single
 * changes. GetXml and IsDirty send a request, pump the message loop until the matching _Response
 * callback from script stores the reply, then clear it for the next call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Windows.Forms;
using App.Text;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using EvsaNor.CustomProperties;
using Microsoft.Office.Interop.Visio;
using Application = System.Windows.Forms.Application;
using Document = Microsoft.Office.Interop.Visio.Document;
using Shape = Microsoft.Office.Interop.Visio.Shape;

namespace EvsaNor.Forms
{
    /// <summary>
    /// Made COM-visible so the browser's script bridge can call the JavaScriptCallable methods on
    /// this object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [Obfuscation(Exclude = true)]
    public class PafEditorWindowWrapper : InlineCefBrowser
    {
        private Document _document;
        private string _xml;
        /// <summary>
        /// Reply slot filled by GetPAFModelFromVisio_Response; null means no reply yet, which
        /// GetXml relies on to keep waiting.
        /// </summary>
        private string _receivedXml;

        /// <summary>
        /// Url is set before InitializeComponent builds the browser control, and ObjectForScripting
        /// routes calls from page script to this instance.
        /// </summary>
        public PafEditorWindowWrapper(CommonGARLATORServiceClient client, string url)
        {
            Url = url;
            InitializeComponent();
            browser.ObjectForScripting = this;
        }

        [JavaScriptCallable]
        public void InitPafModelFromVisio()
        {
            AddShapesJs();
            browser.InvokeScript(StringTable.GetString3050(), null);
            browser.InvokeScript(StringTable.GetString3051(), new object[] { _xml });
            FilterShapes(_document.Application.ActivePage);

            SelectShape(_document.Application.ActiveWindow.Selection);
        }

        /// <summary>
        /// Blocks the caller while DoEvents pumps Windows messages so the browser can run script
        /// and call back. The loop has no timeout and runs until a reply arrives. Setting
        /// _receivedXml back to null lets the next call wait again.
        /// </summary>
        public string GetXml()
        {
            browser.InvokeScript(StringTable.GetString3052(), null);
            while (_receivedXml == null)
            {
                Application.DoEvents();
            }

            var returnValue = _receivedXml;
            _receivedXml = null;
            return returnValue;
        }

        [JavaScriptCallable]
        public void GetPAFModelFromVisio_Response(string xml)
        {
            _receivedXml = xml;
        }

        public void LoadShapes(string xml, Document document)
        {
            _document = document;
            _xml = xml;
        }

        /// <summary>
        /// Walks only foreground pages (Background == 0) and leaves each page's background logo
        /// shape out of the shape entries. Shapes whose type maps to null are not sent. Source
        /// names are gathered across all pages without duplicates, and the logo shape's name is
        /// included. Values equal to one string-table entry are skipped.
        /// </summary>
        public void AddShapesJs()
        {
            List<string> sourceNames = new List<string>();
            foreach (Page page in _document.Pages)
            {
                if (page.Background == 0)
                {
                    var bgShape = LogoManager.GetBackgroundLogoShape(page);
                    foreach (Shape shape in page.Shapes)
                    {
                        if (!shape.Equals(bgShape))
                        {
                            var shapeId = GetShapeId(shape);
                            var shapeName = shape.Text;
                            var type = GetShapeType(shape);
                            if (type != null)
                            {
                                browser.InvokeScript(StringTable.GetString3053(),
                                    new object[] {shapeId, shapeName, type});
                            }
                        }

                        var sourceName =
                            CustomPropertiesManager.GetCustomProperyValue(shape,
                                StringTable.GetString3054());
                        if (!StringTable.GetString9().Equals(sourceName))
                        {
                            if (!sourceNames.Contains(sourceName))
                            {
                                sourceNames.Add(sourceName);
                            }
                        }
                    }
                }
            }

            // Each source name is sent once through the same script function as shapes: an ID made
            // of a fixed prefix plus the name after a regex replacement, then the raw name and a
            // fixed type string.
            foreach (var sourceName in sourceNames)
            {
                browser.InvokeScript(StringTable.GetString3053(),
                    new object[]
                    {
                        StringTable.GetString3055() +
                        Regex.Replace(sourceName, StringTable.GetString3056(), StringTable.GetString80()),
                        sourceName,
                        StringTable.GetString695()
                    });
            }
        }

        /// <summary>
        /// Same scan as AddShapesJs but for one page and through a different script function; here
        /// the logo shape is left out of both the shape entries and the source-name collection.
        /// </summary>
        public void FilterShapesJs(Page page)
        {
            List<string> sourceNames = new List<string>();
            var bgShape = LogoManager.GetBackgroundLogoShape(page);
            foreach (Shape shape in page.Shapes)
            {
                if (!shape.Equals(bgShape))
                {
                    var shapeId = GetShapeId(shape);
                    var shapeName = shape.Text;
                    var type = GetShapeType(shape);
                    if (type != null)
                    {
                        browser.InvokeScript(StringTable.GetString3057(),
                            new object[] {shapeId, shapeName, type});
                    }

                    var sourceName =
                        CustomPropertiesManager.GetCustomProperyValue(shape,
                            StringTable.GetString3054());
                    if (!StringTable.GetString9().Equals(sourceName))
                    {
                        if (!sourceNames.Contains(sourceName))
                        {
                            sourceNames.Add(sourceName);
                        }
                    }
                }
            }

            foreach (var sourceName in sourceNames)
            {
                browser.InvokeScript(StringTable.GetString3057(),
                    new object[]
                    {
                        StringTable.GetString3055() +
                        Regex.Replace(sourceName, StringTable.GetString3056(), StringTable.GetString80()),
                        sourceName,
                        StringTable.GetString695()
                    });
            }
        }

        /// <summary>
        /// Strips the first and last character of each ID before sending, so "{abc}" gives
        /// Substring(1, 3) = "abc"; an ID shorter than two characters makes Substring throw.
        /// </summary>
        public void UpdateShapeId(string oldId, string newId)
        {
            browser.InvokeScript(StringTable.GetString3058(),
                new object[]
                {oldId.Substring(1, oldId.Length - 2), newId.Substring(1, newId.Length - 2)});
        }

        public void AddShape(Shape shape)
        {
            var shapeId = GetShapeId(shape);
            var shapeType = GetShapeType(shape);
            if (shapeType != null)
            {
                browser.InvokeScript(StringTable.GetString3059(), new object[] {shapeId, shape.Text, shapeType});
            }
        }

        /// <summary>
        /// Same request-and-pump pattern as GetXml, with _receivedIsDirty as the reply slot.
        /// </summary>
        public bool IsDirty()
        {
            browser.InvokeScript(StringTable.GetString3060(), null);
            while (!_receivedIsDirty.HasValue)
            {
                Application.DoEvents();
            }

            var returnValue = _receivedIsDirty.Value;
            _receivedIsDirty = null;

            return returnValue;
        }

        [JavaScriptCallable]
        public void IsDirty_Response(string isDirty)
        {
            // Convert.ToBoolean accepts "True" or "False" in any case, returns false for null, and
            // throws FormatException on any other text.
            _receivedIsDirty = Convert.ToBoolean(isDirty);
        }


        /// <summary>
        /// Checks the type property for substrings in a fixed order, so the first match wins when a
        /// value contains several keys. If none matches, it compares a relationship-type property
        /// for exact equality. It returns null when the type equals the skip entry or nothing
        /// matches, and callers use null to leave the shape out.
        /// </summary>
        private string GetShapeType(Shape shape)
        {
            var type = CustomPropertiesManager.GetCustomProperyValue(shape, StringTable.GetString1986());
            if (!StringTable.GetString9().Equals(type))
            {
                if (type.Contains(StringTable.GetString3061()))
                {
                    return StringTable.GetString3062();
                }

                if (type.Contains(StringTable.GetString3063()))
                {
                    return StringTable.GetString3064();
                }

                if (type.Contains(StringTable.GetString3065()))
                {
                    return StringTable.GetString656();
                }

                if (type.Contains(StringTable.GetString554()))
                {
                    return StringTable.GetString3066();
                }

                if (type.Contains(StringTable.GetString463()) ||
                    type.Contains(StringTable.GetString548()))
                {
                    return StringTable.GetString1874();
                }

                var relationshipType =
                    CustomPropertiesManager.GetCustomProperyValue(shape, StringTable.GetString578());
                if (StringTable.GetString572().Equals(relationshipType))
                {
                    return StringTable.GetString3067();
                }

                if (StringTable.GetString577().Equals(relationshipType))
                {
                    return StringTable.GetString229();
                }
            }

            return null;
        }


        /// <summary>
        /// The ID is read from a custom property, not from Visio's own shape ID.
        /// </summary>
        private string GetShapeId(Shape shape)
        {
            return CustomPropertiesManager.GetCustomProperyValue(shape, StringTable.GetString517());
        }

        /// <summary>
        /// Sends the ID without checking the shape type, unlike AddShape.
        /// </summary>
        public void RemoveShape(Shape shape)
        {
            var shapeId = GetShapeId(shape);
            browser.InvokeScript(StringTable.GetString3068(), new object[] {shapeId});
        }

        public void AddResource(string name)
        {
            browser.InvokeScript(StringTable.GetString3059(),
                new object[]
                {
                    StringTable.GetString3055() +
                    Regex.Replace(name, StringTable.GetString3056(), StringTable.GetString80()),
                    name,
                    StringTable.GetString695()
                });
        }

        /// <summary>
        /// Rebuilds the same prefixed, regex-replaced ID as AddResource so the page can match the
        /// entry; only that ID is sent.
        /// </summary>
        public void RemoveResource(string name)
        {
            browser.InvokeScript(StringTable.GetString3068(),
                new object[]
                {
                    StringTable.GetString3055() +
                    Regex.Replace(name, StringTable.GetString3056(), StringTable.GetString80())
                });
        }

        /// <summary>
        /// Uses only the first selected shape, since Visio selections are 1-based. It sends null
        /// when nothing is selected or the first shape has no mapped type.
        /// </summary>
        public void SelectShape(Selection selection)
        {
            string shapeId = null;
            if (selection.Count > 0)
            {
                shapeId = GetShapeId(selection[1]);
                if (GetShapeType(selection[1]) == null)
                {
                    shapeId = null;
                }
            }

            browser.InvokeScript(StringTable.GetString3069(), new object[] {shapeId});
        }

        public void UpdateShape(Shape shape)
        {
            var shapeId = GetShapeId(shape);
            // One string-table substring in the shape text is replaced with another before the
            // text is sent.
            browser.InvokeScript(StringTable.GetString3070(), new object[] {shapeId, shape.Text.Replace(StringTable.GetString182(),
                StringTable.GetString7())});
        }

        /// <summary>
        /// The per-page entries are sent between two argument-less script calls, one before the
        /// scan and one after it.
        /// </summary>
        public void FilterShapes(Page page)
        {
            browser.InvokeScript(StringTable.GetString3071(), null);
            FilterShapesJs(page);
            browser.InvokeScript(StringTable.GetString3072(), null);
        }

        public void OnPafEditorLeave()
        {
            browser.InvokeScript(StringTable.GetString3073(), null);
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then defers to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // browser 
            // 
            this.browser.Dock = DockStyle.Fill;
            this.browser.Location = new System.Drawing.Point(0, 0);
            this.browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.browser.Name = StringTable.GetString2870();
            this.browser.Size = new System.Drawing.Size(416, 313);
            this.browser.TabIndex = 0;

            // 
            // PafEditorWindowWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 313);
            this.Controls.Add(this.browser);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = StringTable.GetString3074();
            this.Text = StringTable.GetString3075();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Reply slot for IsDirty; null means the page has not answered yet.
        /// </summary>
        private Boolean? _receivedIsDirty;
        private IContainer components = null;

        #endregion
    }
}
