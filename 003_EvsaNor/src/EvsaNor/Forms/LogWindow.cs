/*
 * Keeps one docked validation-log window per Visio document in a static registry and creates each
 * lazily through GetLogWindow. Show builds the wrapper form and binds the window only when none is
 * visible, then refills the entries from the XML on every call, and Select forwards a row id to
 * that wrapper. CloseLogWindow tears the window down, drops its registry entry and clears the
 * document's validation markers. GetDocument maps a window back to its document.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using App.Text;
using ZenvoNia.API;
using EvsaNor.API;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Forms
{
    public class LogWindow : HTMLWindow
    {
        /// <summary>
        /// Title of the Visio window that shows the validation log.
        /// </summary>
        public static readonly string CAPTION = StringDecoder.HY();

        /// <summary>
        /// Registry keyed by document; an entry stays until CloseLogWindow removes it, so repeated
        /// GetLogWindow calls return the same instance.
        /// </summary>
        private static Dictionary<Document, LogWindow> logWindows = new Dictionary<Document, LogWindow>();
        private const int MARGIN = -4;
        private string _url;
        private Document _document;
        private LogViewerWrapper _wrapper;

        LogWindow(string url, Microsoft.Office.Interop.Visio.Application application, Document document)
            : base(application)
        {
            _url = url;
            _document = document;
        }

        protected override string GetWindowTitle()
        {
            return CAPTION;
        }

        protected override System.Windows.Forms.Form GetWrapperForm()
        {
            return _wrapper;
        }

        protected override VisWindowStates GetWindowState()
        {
            return VisWindowStates.visWSDockedBottom;
        }

        protected override Rectangle GetWindowDimensions()
        {
            return new Rectangle(0, 0, 800, 200);
        }

        public void Select(string id)
        {
            // Needs a prior Show, because _wrapper is only assigned there; before that this
            // dereferences null.
            _wrapper.SelectRow(id);
        }

        public void Show(CommonGARLATORServiceClient client, XmlDocument xml)
        {
            // A hidden or never-created window gets a fresh wrapper that replaces any earlier one;
            // a visible window keeps its wrapper and is only repopulated below.
            if ((window == null) || (!window.Visible))
            {
                _wrapper = new LogViewerWrapper(client, _url) { Document = _document };

                VisioGarlatorServiceClient.Instance.VisioApplication.ActiveWindow.WindowState = 1073741824;

                CreateAndBindWindow(application);
            }
            _wrapper.PopulateEntries(xml);
        }        

        public static LogWindow GetLogWindow(string url, Document document)
        {
            if (!logWindows.ContainsKey(document))
            {
                // The url only counts when the window is first created; later calls for the same
                // document ignore it.
                logWindows[document] = new LogWindow(url, document.Application, document);                
            }
            return logWindows[document];
        }

        public static void CloseLogWindow(Document document)
        {
            if ((document != null) && (logWindows != null) && (logWindows.ContainsKey(document)))
            {
                // If no window was ever created, nothing happens: the entry stays registered and
                // the markers are left in place.
                if (logWindows[document].window != null)
                {
                    logWindows[document].window.Visible = false;
                    CloseWindow(logWindows[document].window.WindowHandle32);
                    logWindows.Remove(document);
                    ValidationMarkersUtil.RemoveMarkers(document);
                }
            }
        }

        public static Document GetDocument(Window window)
        {
            // Linear reverse lookup that returns null when the window belongs to no registered
            // log.
            foreach (KeyValuePair<Document, LogWindow> wrapper in logWindows)
            {
                if (wrapper.Value.window == window)
                {
                    return wrapper.Key;
                }
            }
            return null;
        }
    }
}
