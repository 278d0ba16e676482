/*
 * Hosts the process editor for a Visio document in a floating window, one instance per document ID
 * kept in a static map. GetWindow creates or reuses the instance; Show builds a wrapper form
 * loaded from VisioPafManager data and attaches that manager's events. ClosePafWindow saves the
 * wrapper's XML into a user cell of the document sheet, hides and closes the window, removes the
 * close handler and drops the map entry. The remaining members forward selection, shape and
 * resource changes to the wrapper, which is null until Show has run.
 */
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using Microsoft.Office.Interop.Visio;
using System.Windows.Forms;
using System.Collections.Generic;
using ZenvoNia.Models;
using Rectangle = System.Drawing.Rectangle;

namespace EvsaNor.Forms
{
    public class PafEditorWindow : HTMLWindow
    {
        /// <summary>
        /// Name of the document's user row that holds the editor's data.
        /// </summary>
        private static readonly string WINDOW_RESOURCE_ELEMENT = Utils.VisioBpmnUtils.UserSectionNameConstant.Substring(Utils.VisioBpmnUtils.UserSectionNameConstant.IndexOf('.') + 1);

        Microsoft.Office.Interop.Visio.Document visioDocument;

        /// <summary>
        /// Static and keyed by document ID; an entry stays here until ClosePafWindow removes it.
        /// </summary>
        private static Dictionary<long, PafEditorWindow> dict = new Dictionary<long, PafEditorWindow>();

        private PafEditorWindowWrapper wrapper = null;

        private string pafUrl;

        private ZenvoNia.API.CommonGARLATORServiceClient garlatorClient = null;

        public PafEditorWindow(Microsoft.Office.Interop.Visio.Application visioApplication, Microsoft.Office.Interop.Visio.Document document, string pafUrl)
            : base(visioApplication)
        {
            this.visioDocument = document;
            this.pafUrl = pafUrl;
            // This handler fires for every window Visio closes, not only this one; ClosePafWindow
            // removes it.
            visioApplication.BeforeWindowClosed += WindowClosed;
        }

        protected override string GetWindowTitle()
        {
            return "Process Management";
        }

        protected override Form GetWrapperForm()
        {
            return wrapper;
        }

        protected override VisWindowStates GetWindowState()
        {
            return VisWindowStates.visWSFloating;
        }

        protected override Rectangle GetWindowDimensions()
        {
            // Fixed 925 by 600 size at the origin.
            return new Rectangle(0, 0, 925, 600);
        }

        /// <summary>
        /// The process editor window of the document, made (showing the page at
        /// <paramref name="pafUrl"/>) when the document has none yet.
        /// </summary>
        public static PafEditorWindow GetWindow(Microsoft.Office.Interop.Visio.Document document, string pafUrl)
        {
            // pafUrl is used only when the window is first created; later calls return the
            // existing window with its original URL.
            if (!dict.ContainsKey(document.ID))
            {
                dict[document.ID] = new PafEditorWindow(document.Application, document, pafUrl);
            }

            return dict[document.ID];
        }

        /// <summary>
        /// Opens the window in Visio with the editor's data kept in the document, unless it is
        /// open already, and lets the process editor manager keep it in step with the document.
        /// </summary>
        public override void Show(ZenvoNia.API.CommonGARLATORServiceClient client = null)
        {
            garlatorClient = client;
            // A new wrapper is built only when the window is absent or hidden; a visible window
            // keeps its current wrapper and data, though the client is replaced either way.
            if (window == null || !window.Visible)
            {
                wrapper = new PafEditorWindowWrapper(client, pafUrl);
                wrapper.LoadShapes(Managers.VisioPafManager.Instance.GetPafDataForExport(visioDocument), visioDocument);
                Managers.VisioPafManager.Instance.AttachEvents();
            }
            base.Show(client);
        }

        public static bool HasPafWindow(Microsoft.Office.Interop.Visio.Document document)
        {
            // True only when an entry exists and its window is visible.
            return dict.ContainsKey(document.ID) &&
                dict[document.ID].window.Visible;
        }

        public static void ClosePafWindow(Microsoft.Office.Interop.Visio.Document document)
        {
            if (document != null && dict.ContainsKey(document.ID))
            {
                // Saving happens first, while the wrapper still holds the editor's content, so
                // that content is written into the document before the window goes away.
                dict[document.ID].Save();
                dict[document.ID].window.Visible = false;
                // The handle is read before Close and passed to CloseWindow afterwards.
                int windowHandle = dict[document.ID].window.WindowHandle32;
                dict[document.ID].window.Close();
                CloseWindow(windowHandle);
                dict[document.ID].application.BeforeWindowClosed -= dict[document.ID].WindowClosed;
                dict.Remove(document.ID);
            }
        }

        /// <summary>
        /// Matches the window by reference across all map entries, then searches the open documents
        /// for the matching ID; returns null when nothing matches.
        /// </summary>
        public static Microsoft.Office.Interop.Visio.Document GetDocument(Microsoft.Office.Interop.Visio.Window window)
        {
            foreach (KeyValuePair<long, PafEditorWindow> item in dict)
            {
                if (item.Value.window == window)
                {
                    foreach (Microsoft.Office.Interop.Visio.Document document in API.VisioGarlatorServiceClient.Instance.VisioApplication.Documents)
                    {
                        if (document.ID == item.Key)
                        {
                            return document;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Refreshes the toolbar only when Show was given a client.
        /// </summary>
        public void WindowClosed(Microsoft.Office.Interop.Visio.Window Window)
        {
            if (null != garlatorClient)
            {
                garlatorClient.Product.InvalidateToolbar();
            }
        }

        public void Save()
        {
            // Set focus to controller, so ensure we have the latest data
            wrapper.Focus();

            // Save the data to the document
            if (visioDocument.DocumentSheet.CellExists[Utils.VisioBpmnUtils.UserSectionNameConstant, (short)VisSectionIndices.visSectionUser] == 0)
            {
                // The row is named with the part after the first dot of the constant; for a
                // constant of the form "User.Data", the row is named "Data", and a constant with
                // no dot is used whole.
                short row = visioDocument.DocumentSheet.AddRow((int)VisSectionIndices.visSectionUser, (short)VisRowIndices.visRowLast, 0);
                visioDocument.DocumentSheet.CellsSRC[(int)VisSectionIndices.visSectionUser, row, 0].RowName = WINDOW_RESOURCE_ELEMENT;
            }

            // Each save overwrites the cell with a quoted formula holding the wrapper's XML as
            // encoded by EncodeTo64.
            visioDocument.DocumentSheet.CellsU[Utils.VisioBpmnUtils.UserSectionNameConstant].FormulaU = "\"" + EvsaNor.Utils.VisioMacroUtil.EncodeTo64(wrapper.GetXml()) + "\"";
        }

        /// <summary>
        /// This method and the forwarding methods below act on the wrapper, which is null until
        /// Show has created it.
        /// </summary>
        public void Select(Microsoft.Office.Interop.Visio.Selection selection)
        {
            wrapper.SelectShape(selection);
        }

        public void RemoveShape(Microsoft.Office.Interop.Visio.Shape shape)
        {
            wrapper.RemoveShape(shape);
        }

        public void UpdateShape(Microsoft.Office.Interop.Visio.Shape shape)
        {
            wrapper.UpdateShape(shape);
        }

        public void AddResource(string name)
        {
            wrapper.AddResource(name);
        }
        public void RemoveResource(string name)
        {
            wrapper.RemoveResource(name);
        }
        public bool IsDirty()
        {
            return wrapper.IsDirty();
        }

        /// <summary>
        /// Replacing the wrapper here redirects Save and every forwarding method to the new form.
        /// </summary>
        public PafEditorWindowWrapper Wrapper
        {
            get
            {
                return wrapper;
            }
            set
            {
                wrapper = value;
            }
        }

        public void OnPafEditorLeaveFromVisio()
        {
            wrapper.OnPafEditorLeave();
        }
    }
}
