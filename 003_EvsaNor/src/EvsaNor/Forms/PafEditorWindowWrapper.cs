/*
 * Hosts a browser-based process editor in a borderless form and keeps it in step with a Visio
 * document. LoadShapes stores the document and model XML. When page script calls
 * InitPafModelFromVisio, every typed shape and actor is pushed, the editor is initialised, the XML
 * is loaded, and the view is filtered to the active page with the selection mirrored. Other public
 * methods forward single shape, resource and selection changes as script calls. GetXml and IsDirty
 * send a request script, then pump messages until the matching response callback fills a field,
 * which they read and reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Forms;
using EvsaNor.Utils;
using VisioShape = Microsoft.Office.Interop.Visio.Shape;
using Visio = Microsoft.Office.Interop.Visio;
using System.Text.RegularExpressions;
using ZenvoNia.Models;
using static EvsaNor.CustomProperties.CustomPropertiesManager;
using App.Text;

namespace EvsaNor.Forms
{
    /// <summary>
    /// The class is COM visible and is registered as the browser's scripting object, so page script
    /// can call its JavaScriptCallable methods.
    /// </summary>
    [ComVisible(true), Obfuscation(Exclude = true)]
    public class PafEditorWindowWrapper : InlineCefBrowser
    {

        private Visio.Document _document;
        /// <summary>
        /// _xml is only read during initialisation. _receivedXml and _receivedIsDirty are one-shot
        /// slots filled by page callbacks, where null means no answer has arrived yet.
        /// </summary>
        private string _xml;
        private string _receivedXml;
        private bool? _receivedIsDirty = null;
       
        /// <summary>
        /// Url is set before the browser is laid out. The form then registers itself as the
        /// scripting object.
        /// </summary>
        public PafEditorWindowWrapper(CommonGARLATORServiceClient client, string url)
        {
            this.Url = url;
            InitializeComponent();
            this.browser.ObjectForScripting = this;
        }
      
        /// <summary>
        /// LoadShapes must run first, otherwise _document is null here. Shapes and actors from
        /// every foreground page are added before the init and load scripts. Only after the model
        /// is loaded is the view filtered to the active page and the selection mirrored.
        /// </summary>
        [JavaScriptCallable]
        public void InitPafModelFromVisio()
        {
            AddShapesJs();
            this.browser.InvokeScript(StringDecoder.InitEditorScript());
            this.browser.InvokeScript(StringDecoder.LoadModelScript(), new object[] { _xml });
            FilterShapes(_document.Application.ActivePage);
            SelectShape(_document.Application.ActiveWindow.Selection);
        }

        /// <summary>
        /// Waits on the UI thread: DoEvents keeps pumping, so other UI events can run inside this
        /// loop, until GetPAFModelFromVisio_Response sets _receivedXml. Resetting it to null
        /// afterwards makes the next call wait for a fresh answer rather than reuse this one.
        /// </summary>
        public string GetXml()
        {
            this.browser.InvokeScript(StringDecoder.GetModelScript());
            while (_receivedXml == null)
            {
                Application.DoEvents();
            }
            var xml = _receivedXml;
            _receivedXml = null;
            return xml;
        }

        #region Process Editor Events
        [JavaScriptCallable]
        public void GetPAFModelFromVisio_Response(string xml)
        {
            _receivedXml = xml;
        }
        #endregion


        /// <summary>
        /// Only stores the values. Nothing is sent until the page calls InitPafModelFromVisio.
        /// </summary>
        public void LoadShapes(string xml, Visio.Document document)
        {
            this._document = document;
            this._xml = xml;
        }

        /// <summary>
        /// Walks only foreground pages (Background == 0) and skips each page's background logo. A
        /// shape is sent only when GetShapeType maps it to an editor type. Actor values from all
        /// pages are collected and deduplicated, then each distinct actor is added once as a
        /// resource.
        /// </summary>
        public void AddShapesJs()
        {
            List<string> actorsList = new List<string>();
            foreach (Visio.Page page in _document.Pages)
            {
                if (page.Background == 0)
                {
                    Visio.Shape backgroundLogo = LogoManager.GetBackgroundLogoShape(page);
                    foreach (Visio.Shape shape in page.Shapes)
                    {
                        if (!shape.Equals(backgroundLogo))
                        {
                            string id = GetShapeId(shape);
                            string label = shape.Text;
                            string type = GetShapeType(shape);
                            if (type != null)
                            {
                                this.browser.InvokeScript(StringDecoder.AddShapeScript(), new object[] {id, label, type});
                            }
                        }
                        // Unlike FilterShapesJs, this actor lookup sits outside the logo check, so
                        // the logo's actor value is collected too.
                        string actor = GetCustomProperyValue(shape, StringDecoder.ActorPropertyName());
                        if (!StringDecoder.DecodedString110().Equals(actor) && !actorsList.Contains(actor))
                        {
                            actorsList.Add(actor);
                        }
                    }
                }
            }
            foreach(string actor in actorsList)
            {
                // A resource id is the prefix plus the actor name with the pattern's matches
                // replaced. AddResource and RemoveResource build the same id, so adds and removes
                // line up.
                this.browser.InvokeScript(StringDecoder.AddShapeScript(), new object[] { StringDecoder.ResourceIdPrefix()+Regex.Replace(actor, StringDecoder.ResourceIdPattern(), StringDecoder.DecodedString184()), actor, StringDecoder.DecodedString287() });
            }
        }

        /// <summary>
        /// Same walk as AddShapesJs but for one page and using the filter script. FilterShapes runs
        /// it between the begin and end scripts.
        /// </summary>
        public void FilterShapesJs(Visio.Page page)
        {
            List<string> actorsList = new List<string>();
            Visio.Shape backgroundLogo = LogoManager.GetBackgroundLogoShape(page);
            foreach (Visio.Shape shape in page.Shapes)
            {
                if (!shape.Equals(backgroundLogo))
                {
                    string id = GetShapeId(shape);
                    string label = shape.Text;
                    string type = GetShapeType(shape);
                    if (type != null)
                    {
                        this.browser.InvokeScript(StringDecoder.FilterShapeScript(), new object[] {id, label, type});
                    }
                    string actor = GetCustomProperyValue(shape, StringDecoder.ActorPropertyName());
                    if (!StringDecoder.DecodedString110().Equals(actor) && !actorsList.Contains(actor))
                    {
                        actorsList.Add(actor);
                    }
                }
            }
            foreach (string actor in actorsList)
            {
                this.browser.InvokeScript(StringDecoder.FilterShapeScript(), new object[] { StringDecoder.ResourceIdPrefix()+Regex.Replace(actor, StringDecoder.ResourceIdPattern(), StringDecoder.DecodedString184()), actor, StringDecoder.DecodedString287() });
            }
        }

        public void UpdateShapeId(string oldId, string newId)
        {
            // Drops the first and last character of each id, so a 5-character id sends its middle
            // 3. An id shorter than 2 characters makes Substring throw
            // ArgumentOutOfRangeException, and a null id throws NullReferenceException.
            this.browser.InvokeScript(StringDecoder.UpdateShapeIdScript(), new object[] { oldId.Substring(1, oldId.Length - 2), newId.Substring(1, newId.Length - 2) });
        }

        public void AddShape(VisioShape shape)
        {
            string id = GetShapeId(shape);
            string type = GetShapeType(shape);
            if (type != null)
            {
                // Untyped shapes are not sent here, while RemoveShape sends the id whatever the
                // type.
                this.browser.InvokeScript(StringDecoder.AddElementScript(), new object[] {id, shape.Text, type});
            }
        }

        /// <summary>
        /// Uses the same request-and-pump pattern as GetXml, with the answer coming from
        /// IsDirty_Response.
        /// </summary>
        public bool IsDirty()
        {
            this.browser.InvokeScript(StringDecoder.IsDirtyScript());
            while (!_receivedIsDirty.HasValue)
            {
                Application.DoEvents();
            }
            var isDirty = _receivedIsDirty.Value;
            _receivedIsDirty = null;
            return isDirty;
        }

        #region Process Editor Events
        [JavaScriptCallable]
        public void IsDirty_Response(string isDirty)
        {
            // Convert.ToBoolean accepts true or false in any case and returns false for null. Any
            // other text throws FormatException, which leaves the slot unset.
            _receivedIsDirty = Convert.ToBoolean(isDirty);
        }

        #endregion

        /// <summary>
        /// Checks the type property against the match strings in a fixed order, and the first
        /// contains-match wins. A type holding two match strings therefore gets the earlier result.
        /// If none matches, the subtype property is compared by equality. Null means the shape is
        /// not shown in the editor, which callers use to skip it.
        /// </summary>
        private string GetShapeType(Visio.Shape shape)
        {
            var type = GetCustomProperyValue(shape, StringDecoder.ShapeTypePropertyName());
            if (!StringDecoder.DecodedString110().Equals(type))
            {
                if (type.Contains(StringDecoder.ShapeTypeMatch1()))
                {
                    return StringDecoder.EditorType1();
                }
                else if (type.Contains(StringDecoder.ShapeTypeMatch2()))
                {
                    return StringDecoder.EditorType2();
                }
                else if (type.Contains(StringDecoder.ShapeTypeMatch3()))
                {
                    return StringDecoder.DecodedString241();
                }
                else if (type.Contains(StringDecoder.DecodedString122()))
                {
                    return StringDecoder.EditorType3();
                }
                else if (type.Contains(StringDecoder.DecodedString76()) || type.Contains(StringDecoder.DecodedString115())){
                    return StringDecoder.EditorType4();
                }
                var subType = GetCustomProperyValue(shape, StringDecoder.DecodedString146());
                if (StringDecoder.DecodedString140().Equals(subType))
                {
                    return StringDecoder.EditorType5();
                }
                if (StringDecoder.DecodedString145().Equals(subType))
                {
                    return StringDecoder.DecodedString92();
                }
            }
            return null;
        }

        private string GetShapeId(Visio.Shape shape)
        {
            return GetCustomProperyValue(shape, StringDecoder.DecodedString321());
        }

        public void RemoveShape(VisioShape shape)
        {
            string id = GetShapeId(shape);
            this.browser.InvokeScript(StringDecoder.RemoveElementScript(), new object[] {id});
        }

        public void AddResource(string name)
        {
            this.browser.InvokeScript(StringDecoder.AddElementScript(), new object[] { StringDecoder.ResourceIdPrefix()+Regex.Replace(name, StringDecoder.ResourceIdPattern(), StringDecoder.DecodedString184()), name, StringDecoder.DecodedString287() });
        }

        public void RemoveResource(string name)
        {
            this.browser.InvokeScript(StringDecoder.RemoveElementScript(), new object[] { StringDecoder.ResourceIdPrefix()+Regex.Replace(name, StringDecoder.ResourceIdPattern(), StringDecoder.DecodedString184()) });
        }

        public void SelectShape(Visio.Selection selection)
        {
            string id = null;
            if (selection.Count > 0)
            {
                // Visio selections are 1-based, so only the first selected shape is used. An empty
                // selection or an untyped shape sends null.
                id = GetShapeId(selection[1]);
                if (GetShapeType(selection[1]) == null) { 
                    id = null;
                }
            }
            this.browser.InvokeScript(StringDecoder.SelectShapeScript(), new object[] {id});

        }

        
        public void UpdateShape(VisioShape shape)
        {
            string id = GetShapeId(shape);
            // Replaces one decoded string in the shape text with another before sending.
            this.browser.InvokeScript(StringDecoder.UpdateShapeScript(), new object[] {id, shape.Text.Replace(StringDecoder.DecodedString150(), StringDecoder.DecodedString118())});
        }

        public void FilterShapes(Visio.Page page)
        {
            // The begin and end scripts bracket the per-shape filter calls from FilterShapesJs.
            this.browser.InvokeScript(StringDecoder.BeginFilterScript());
            FilterShapesJs(page);
            this.browser.InvokeScript(StringDecoder.EndFilterScript());
            
        }

        public void OnPafEditorLeave()
        {
            this.browser.InvokeScript(StringDecoder.EditorLeaveScript());
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.browser.Name = StringDecoder.BrowserControlName();
            this.browser.Size = new System.Drawing.Size(416, 313);
            this.browser.TabIndex = 0;
            // 
            // PafEditorWindowWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 313);
            this.Controls.Add(this.browser);
            FormBorderStyle = FormBorderStyle.None;
            this.Name = StringDecoder.FormName();
            this.Text = StringDecoder.FormText();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
