/*
 * Keeps a document's process editor (PAF) panel in step with the Visio drawing. It subscribes once
 * to application events and forwards each event to the PafEditorWindow found for the document.
 * Initialize creates the single manager and attaches the handlers, and Instance throws until then.
 * Page and shape additions, deletions and changes are passed to the panel. Selection and window
 * switches re-select or re-filter its shapes, and document saves and panel closing make the panel
 * save. Closing the panel window also detaches every handler. When a shape is deleted from a
 * document with no open panel, its entries are removed directly from the base64 XML stored in a
 * document sheet cell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Models;
using EvsaNor.Forms;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Window = Microsoft.Office.Interop.Visio.Window;

namespace EvsaNor.Managers
{
    public partial class VisioPafManager
    {
        /// <summary>
        /// Set once by Initialize. A second Initialize call throws instead of replacing it.
        /// </summary>
        private static VisioPafManager instance;
        private Microsoft.Office.Interop.Visio.Application _application;
        private Product _product;
        /// <summary>
        /// Namespace passed to PafEditorWindow.GetWindow by most handlers. OnShapeDeleted reads the
        /// constant directly, which holds the same value.
        /// </summary>
        private string _paf_namespace;
        /// <summary>
        /// Checked and set only by AttachEvents and DettachEvents, so handlers are not added twice
        /// or removed when they are absent.
        /// </summary>
        private bool _eventsAttached;
        #region Constructor, Initializer, Destructor and Singleton Methods

        /// <summary>
        /// -------
        /// Constructor
        /// -------
        /// </summary>
        /// <param name="app"></param>
        /// <param name="product"></param>
        private VisioPafManager(Microsoft.Office.Interop.Visio.Application app, Product product)
        {
            _application = app;
            _product = product;
            _paf_namespace = VisioPafConstants.PAF_NAMESPACE;
        }
        /// <summary>
        /// ---------
        /// Initialize - initializes an instance of this singleton method
        /// ---------
        /// </summary>
        /// <param name="application"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        public static VisioPafManager Initialize(Microsoft.Office.Interop.Visio.Application application, Product product)
        {
            if (instance != null)
            {
                throw new Exception(VisioPafConstants.MULTIPLE_MANAGER_ERROR);
            }
            instance = new VisioPafManager(application, product);
            // Handlers are attached right after construction, so the manager reacts to Visio
            // events as soon as Initialize returns.
            instance.AttachEvents();
            return Instance;
        }
        /// <summary>
        /// ---------
        /// Instance - returns the instance object of this singleton class
        /// ---------
        /// </summary>
        public static VisioPafManager Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception(VisioPafConstants.NO_MANAGER_ERROR);
                }
                return instance;
            }
        }
        /// <summary>
        /// Subscribes the manager to the Visio events that keep the process editor windows in
        /// step with their documents; does nothing while it is subscribed.
        /// </summary>
        public void AttachEvents()
        {
            // DettachEvents resets this flag, so a later call subscribes all handlers again.
            if (_eventsAttached)
            {
                return;
            }
            _application.PageAdded += OnPageAdded;
            _application.BeforePageDelete += OnPageRemoved;
            _application.ShapeAdded += OnShapeAdded;
            _application.BeforeShapeDelete += OnShapeDeleted;
            _application.ShapeChanged += OnShapeUpdated;
            _application.SelectionChanged += OnSelectionChanged;
            _application.WindowActivated += OnDocumentSwitched;
            // QueryCancelDocumentClose is a query event: the handler's return value decides
            // whether Visio cancels the close. OnBeforeDocumentClose returns false, so the close
            // is not cancelled.
            _application.QueryCancelDocumentClose += OnBeforeDocumentClose;
            _application.DocumentSaved += _onInnerDocumentSaved;
            _application.BeforeWindowClosed += OnBeforeWindowClosed;
            _eventsAttached = true;
        }

        /// <summary>
        /// Unsubscribes what <see cref="AttachEvents"/> subscribed.
        /// </summary>
        private void DettachEvents()
        {
            if (!_eventsAttached)
            {
                return;
            }
            _application.PageAdded -= OnPageAdded;
            _application.BeforePageDelete -= OnPageRemoved;
            _application.ShapeAdded -= OnShapeAdded;
            _application.BeforeShapeDelete -= OnShapeDeleted;
            _application.ShapeChanged -= OnShapeUpdated;
            _application.SelectionChanged -= OnSelectionChanged;
            _application.WindowActivated -= OnDocumentSwitched;
            _application.QueryCancelDocumentClose -= OnBeforeDocumentClose;
            _application.DocumentSaved -= _onInnerDocumentSaved;
            _application.BeforeWindowClosed -= OnBeforeWindowClosed;
            _eventsAttached = false;
        }
        #endregion
        #region Event Loopers

        /// <summary>
        /// -------
        /// Page added to document
        /// -------
        /// </summary>
        /// <param name="page"></param>
        private void OnPageAdded(Page page)
        {
            // Documents without an open panel are skipped. For each shape on the new page, the
            // panel is looked up by that shape's document. OnPafEditorLeaveFromVisio runs on it
            // first, and then the shape is added to its wrapper.
            if (PafEditorWindow.HasPafWindow(page.Document))
            {
                foreach (Shape shape in page.Shapes)
                {
                    PafEditorWindow pWindow = PafEditorWindow.GetWindow(shape.Document, _paf_namespace);
                    if (pWindow != null)
                    {
                        pWindow.OnPafEditorLeaveFromVisio();
                        pWindow.Wrapper.AddShape(shape);
                    }
                }
            }
        }
        /// <summary>
        /// ------------
        /// Shape Deleted
        /// --------
        /// </summary>
        /// <param name="shape"></param>
        private void OnShapeDeleted(Shape shape)
        {
            // The outer try shows any failure in a message box. The inner try around the
            // stored-data cleanup discards its own errors.
            try
            {
                // Only shapes whose parent is a page are handled; shapes inside a group have a
                // shape as parent and are ignored.
                if (shape.Parent is Page)
                {
                    // With an open panel, the panel removes the shape. Without one, the XML stored
                    // on the document sheet is edited in the else branch.
                    if (PafEditorWindow.HasPafWindow(shape.Document))
                    {
                        PafEditorWindow pafEditor = PafEditorWindow.GetWindow(shape.Document, VisioPafConstants.PAF_NAMESPACE);
                        if (pafEditor != null)
                        {
                            pafEditor.RemoveShape(shape);
                            pafEditor.OnPafEditorLeaveFromVisio();
                        }
                    }
                    else
                    {
                        //remove pafxml items as well as its data.
                        try
                        {
                            string dataObjectId = "";
                            // get_CellExists returns -1 (true) when the cell is present. Without
                            // the cell, dataObjectId stays empty and nothing is removed.
                            if (shape.get_CellExists(VisioPafConstants.PAF_DATA_OBJECT_ID, (short)0) == -1)
                            {
                                dataObjectId = shape.get_CellsU(VisioPafConstants.PAF_DATA_OBJECT_ID).FormulaU;
                            }

                            if (dataObjectId != "")
                            {
                                if (shape.Document.DocumentSheet.get_CellExists(VisioPafConstants.VISIO_PANEL_DATA, (short)0) == -1)
                                {
                                    // The panel data cell holds base64 text, which is decoded into
                                    // an XML string here. If the cell is missing, the stored data
                                    // is left unchanged.
                                    string base64 = VisioMacroUtil.DecodeFrom64(shape.Document.DocumentSheet.get_CellsU(VisioPafConstants.VISIO_PANEL_DATA).get_ResultStr(0));
                                    XmlDocument xmlDoc = new XmlDocument();
                                    xmlDoc.XmlResolver = null;
                                    xmlDoc.LoadXml(base64);
                                    //pafdataobject
                                    XmlNamespaceManager nsmng = new XmlNamespaceManager(xmlDoc.NameTable);
                                    // The namespace URI for the query comes from the first child
                                    // node's xmlns declaration: xmlns plus the prefix when the
                                    // node has a prefix, plain xmlns otherwise.
                                    XmlNode documentNode = xmlDoc.ChildNodes[0];
                                    nsmng.AddNamespace(VisioPafConstants.PAF_OBJ_NS_PREFIX,
                                        (documentNode.Prefix.Length > 0)
                                            ? documentNode.Attributes[VisioPafConstants.XMLNS_PREFIX + documentNode.Prefix].Value
                                            : documentNode.Attributes[VisioPafConstants.XMLNS].Value);
                                    // Every node matched by the selector built around the shape's
                                    // data object id is detached from its parent.
                                    XmlNodeList deleteNodes = xmlDoc.SelectNodes(VisioPafConstants.PAF_OBJ_SELECTOR + dataObjectId + VisioPafConstants.PAF_OBJ_SELECTOR_END,
                                        nsmng);
                                    foreach (XmlNode deleteNode in deleteNodes)
                                    {
                                        deleteNode.ParentNode.RemoveChild(deleteNode);
                                    }

                                    using (StringWriter sw = new StringWriter())
                                    {
                                        using (XmlTextWriter xw = new XmlTextWriter(sw))
                                        {
                                            xmlDoc.WriteTo(xw);
                                            // The edited XML is re-encoded to base64 and written
                                            // back into the same cell as a formula, wrapped in
                                            // FORMULA_STR_PREFIX on both sides.
                                            shape.Document.DocumentSheet.get_CellsU(VisioPafConstants.VISIO_PANEL_DATA).FormulaU =
                                                VisioPafConstants.FORMULA_STR_PREFIX + VisioMacroUtil.EncodeTo64(sw.ToString()) + VisioPafConstants.FORMULA_STR_PREFIX;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (System.Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
            
        }
        /// <summary>
        /// --------------
        /// Window Selection Changed
        /// ---------------
        /// </summary>
        /// <param name="window"></param>
        private void OnSelectionChanged(Window window)
        {
            // Finds the panel among the window's child windows by its caption and looks up the
            // document it belongs to. That document's panel then selects what Visio currently has
            // selected.
            foreach (Window win in window.Windows)
            {
                if (VisioPafConstants.PANEL_TITLE.Equals(win.Caption))
                {
                    Document document = PafEditorWindow.GetDocument(win);
                    if (document != null)
                    {
                        PafEditorWindow pWindow = PafEditorWindow.GetWindow(document, _paf_namespace);
                        pWindow.OnPafEditorLeaveFromVisio();
                        //update selection
                        pWindow.Select(window.Selection);
                    }
                }
            }
        }
        /// <summary>
        /// ----------
        /// Document Switched, i.e.
        ///     1. Switch from a document sans PAF to PAF
        ///     2. Switch from a PAF document to other visio documents and back to PAF document
        /// ----------
        /// </summary>
        /// <param name="window"></param>
        private void OnDocumentSwitched(Window window)
        {
            // When a window whose document has a panel becomes active, the panel's wrapper filters
            // its shapes down to the application's active page.
            if (PafEditorWindow.HasPafWindow(window.Document))
            {
                PafEditorWindow pafWindow =
                    PafEditorWindow.GetWindow(window.Document, _paf_namespace);
                if (pafWindow != null)
                {
                    pafWindow.OnPafEditorLeaveFromVisio();
                    pafWindow.Wrapper.FilterShapes(window.Application.ActivePage);
                }
            }
        }
        /// <summary>
        /// ------------
        /// On Document Leave, i.e.
        ///     1. visio window is closed
        ///     2. switching to another non-paf document
        /// ------------
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private bool OnBeforeDocumentClose(Document document)
        {
            // Focus moves to the panel wrapper first. The prompt appears only when the panel
            // reports unsaved changes while Visio reports the document as saved. Answering Yes
            // saves the document, which raises DocumentSaved and so reaches OnInnerDocumentSaved.
            // Every path returns false, so the close goes ahead.
            if (PafEditorWindow.HasPafWindow(document))
            {
                PafEditorWindow paf = PafEditorWindow.GetWindow(document, _paf_namespace);
                paf.OnPafEditorLeaveFromVisio();
                if (paf.Wrapper != null)
                {
                    paf.Wrapper.Focus();
                }
                
                if (paf != null && paf.IsDirty()
                    && document.Saved)
                {
                    if (MessageBox.Show(VisioPafConstants.PAF_DOC_SAVE,
                    VisioPafConstants.PAF_DOC_SAVE_TITLE,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        document.Save();
                        return false;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// ------------
        /// On Shape updated
        /// ------------
        /// </summary>
        /// <param name="shape"></param>
        private void OnShapeUpdated(Shape shape)
        {
            // Documents without an open panel are ignored. Otherwise the changed shape is passed
            // to the panel before OnPafEditorLeaveFromVisio runs.
            if (PafEditorWindow.HasPafWindow(shape.Document))
            {
                PafEditorWindow pafWindow =
                    PafEditorWindow.GetWindow(shape.Document, _paf_namespace);
                if(pafWindow != null)
                {
                    pafWindow.UpdateShape(shape);
                    pafWindow.OnPafEditorLeaveFromVisio();
                }
            }
        }
        /// <summary>
        /// ------------
        /// On Inner Document Saved
        /// ------------
        /// </summary>
        /// <param name="document"></param>
        private void _onInnerDocumentSaved(Document document)
        {
            // Target of the DocumentSaved subscription; the save handling itself is in
            // OnInnerDocumentSaved.
            OnInnerDocumentSaved(document);
        }
        /// <summary>
        /// ------------
        /// Save the paf data of the document
        /// ------------
        /// </summary>
        /// <param name="document"></param>
        private void OnInnerDocumentSaved(Document document)
        {
            // After each save of a document that has an open panel, the panel's own Save is
            // called.
            if (PafEditorWindow.HasPafWindow(document))
            {
                PafEditorWindow pafWindow =
                    PafEditorWindow.GetWindow(document, _paf_namespace);
                pafWindow.OnPafEditorLeaveFromVisio();
                pafWindow.Save();
            }
        }
        /// <summary>
        /// ------------
        /// On pageRemoved
        /// ------------
        /// </summary>
        /// <param name="page"></param>
        private void OnPageRemoved(Page page)
        {
            // Subscribed to BeforePageDelete, so the page's shapes can still be enumerated. Each
            // shape is removed from the panel found for its document.
            if (PafEditorWindow.HasPafWindow(page.Document))
            {
                foreach (Shape shape in page.Shapes)
                {
                    PafEditorWindow paf = PafEditorWindow.GetWindow(shape.Document, _paf_namespace);
                    if (paf != null)
                    {
                        paf.RemoveShape(shape);
                        paf.OnPafEditorLeaveFromVisio();
                    }
                }
            }
        }
        /// <summary>
        /// -----------
        /// On Shape added to page
        /// -----------
        /// </summary>
        /// <param name="shape"></param>
        private void OnShapeAdded(Shape shape)
        {
            // Target of the ShapeAdded subscription; the work is done in _OnShapeAdded.
            _OnShapeAdded(shape);
        }
        /// <summary>
        /// --------------
        /// _OnShapeAdded
        /// ------------
        /// </summary>
        /// <param name="shape"></param>
        private void _OnShapeAdded(Shape shape)
        {
            Trace.WriteLine("shapes added");
            // The shape goes to the panel wrapper before OnPafEditorLeaveFromVisio runs, the
            // reverse of the order used in OnPageAdded.
            if (PafEditorWindow.HasPafWindow(shape.Document))
            {
                PafEditorWindow pafWindow =
                    PafEditorWindow.GetWindow(shape.Document, _paf_namespace);
                if( pafWindow != null)
                {
                    pafWindow.Wrapper.AddShape(shape);
                    pafWindow.OnPafEditorLeaveFromVisio();
                }
            }
        }
        #endregion

        /// <summary>
        /// When the paf editor panel window closes, save its paf data and detach events
        /// </summary>
        /// <param name="window"></param>
        private void OnBeforeWindowClosed(Window window)
        {
            // Only the panel window is handled, matched by its caption. Its data is saved first,
            // then every handler is removed. From then on, Visio edits reach no panel until
            // AttachEvents is called again.
            if (window.Caption.Equals(VisioPafConstants.PANEL_TITLE))
            {
                Document document = PafEditorWindow.GetDocument(window);
                if (document != null)
                {
                    PafEditorWindow pafWindow =
                        PafEditorWindow.GetWindow(document, _paf_namespace);
                    pafWindow.OnPafEditorLeaveFromVisio();
                    pafWindow.Save();
                }
                DettachEvents();
            }
        }
        /// <summary>
        /// Purpose: read document for paf data
        /// </summary>
        public string GetPafDataForExport(Document document)
        {
            string pafDataObj = null;
            // Returns null when the document sheet lacks the PAF data cell. Otherwise it returns
            // the cell's string result decoded from base64.
            if (document.DocumentSheet.Ext_IfCellExist(VisioPafConstants.PAF_DOC_DATA))
            {
                pafDataObj = VisioMacroUtil.DecodeFrom64(document.DocumentSheet.get_CellsU(VisioPafConstants.PAF_DOC_DATA).get_ResultStr(0));
            }

            return pafDataObj;
        }
    }
}
