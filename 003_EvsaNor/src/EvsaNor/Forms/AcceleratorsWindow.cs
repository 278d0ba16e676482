// The add-in's own EvsaNor.Forms.AcceleratorsWindow (missing from the tree), written from its callers
// (AcceleratorsWindowAction, MacroDispatcher, AttributeEditorAction, ModelerCommandBar, VisioRibbon).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenvoNia.API;
using EvsaNor.Accelerators;
using EvsaNor.Properties;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Forms
{
    /// <summary>
    /// The accelerators palette of a drawing: a Visio add-in window docked beside the drawing that
    /// hosts the accelerators page (AcceleratorsWrapper). Each document has at most one.
    /// </summary>
    public class AcceleratorsWindow : HTMLWindow
    {
        private static readonly Dictionary<int, AcceleratorsWindow> _windows = new Dictionary<int, AcceleratorsWindow>();

        private readonly Document _document;
        private AcceleratorsWrapper _wrapper;

        private AcceleratorsWindow(Document document)
            : base(document.Application)
        {
            _document = document;
        }

        /// <summary>
        /// True when the document's palette is open and visible.
        /// </summary>
        public static bool HasAcceleratorWindow(Document document)
        {
            return document != null && _windows.ContainsKey(document.ID)
                && _windows[document.ID].window != null && _windows[document.ID].window.Visible;
        }

        /// <summary>
        /// The document's palette, made (not yet shown) when it has none.
        /// </summary>
        public static AcceleratorsWindow GetOrCreateWindow(Document document)
        {
            if (!_windows.ContainsKey(document.ID))
            {
                _windows[document.ID] = new AcceleratorsWindow(document);
            }
            return _windows[document.ID];
        }

        /// <summary>
        /// Closes the document's palette, if it has one.
        /// </summary>
        public static void CloseWindow(Document document)
        {
            AcceleratorsWindow accelerators;
            if (document == null || !_windows.TryGetValue(document.ID, out accelerators))
            {
                return;
            }
            _windows.Remove(document.ID);
            if (accelerators._wrapper != null && !accelerators._wrapper.IsDisposed)
            {
                accelerators._wrapper.Close();
            }
            if (accelerators.window != null)
            {
                // hidden first, so that no grey page stays painted in Visio's window
                accelerators.window.Visible = false;
                CloseWindow(accelerators.window.WindowHandle32);
            }
        }

        /// <summary>
        /// Shows the palette, making its page first unless it is shown already. When the service
        /// offers no accelerators the page says so and closes itself, and nothing is shown.
        /// </summary>
        public override void Show(CommonGARLATORServiceClient client = null)
        {
            if (window == null || !window.Visible)
            {
                _wrapper = new AcceleratorsWrapper(_document);
                if (_wrapper.IsDisposed)
                {
                    _windows.Remove(_document.ID);
                    return;
                }
            }
            base.Show(client);
        }

        /// <summary>
        /// The palette's page, for callers that refresh what it shows.
        /// </summary>
        public AcceleratorsWrapper GetWrapperFormPublic()
        {
            return _wrapper;
        }

        protected override Form GetWrapperForm()
        {
            return _wrapper;
        }

        protected override string GetWindowTitle()
        {
            return Resources.Ttl_Accelerators;
        }

        protected override VisWindowStates GetWindowState()
        {
            return VisWindowStates.visWSDockedRight;
        }

        protected override Rectangle GetWindowDimensions()
        {
            return new Rectangle(0, 0, 300, 600);
        }
    }
}
