// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A window (the Visio Window interface): the application's frame window (Application.Window), a
// drawing window showing one page of a document with its selection, or a window anchored in one
// (Windows.Add, such as the add-in's panes). Nothing is drawn; a window gets a real (hidden)
// WinForms window only when its WindowHandle32 is asked for, so that the add-in can parent its own
// windows to it.
using System;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioWindow : Window
    {
        /// <summary>visDrawing</summary>
        public const short DrawingType = 1;

        /// <summary>The type of the application's frame window (not known for sure).</summary>
        public const short ApplicationType = 7;

        private readonly VisioApplication _application;
        private readonly int _id;
        private readonly VisioDocument _document;
        private readonly short _type;
        private readonly string _caption;
        private readonly VisioWindows _container;
        private readonly VisioWindows _windows;
        private readonly VisioEventList _eventList = new VisioEventList(new short[0]);
        private VisioSelection _selection;
        private VisioPage _page;
        private System.Windows.Forms.Form _form;
        private int _viewFit;
        private int _windowState;
        private bool _visible = true;
        private int[] _rect = { 0, 0, 1024, 768 };

        /// <summary>
        /// A window of that type; <paramref name="container"/> is the set it belongs to (null for
        /// the frame), a null caption shows the document's name.
        /// </summary>
        public VisioWindow(VisioApplication application, int id, VisioDocument document, VisioPage page, short type, string caption, VisioWindows container)
        {
            _application = application;
            _id = id;
            _document = document;
            _page = page;
            _type = type;
            _caption = caption;
            _container = container;
            _windows = new VisioWindows(application, this);
            _selection = new VisioSelection(this, Enumerable.Empty<VisioShape>());
        }

        public Application Application
        {
            get { return _application; }
        }

        public string Caption
        {
            get { return _caption ?? (_document == null ? "Microsoft Visio" : _document.Name); }
        }

        public Document Document
        {
            get { return _document; }
        }

        public EventList EventList
        {
            get { return _eventList; }
        }

        public int ID
        {
            get { return _id; }
        }

        /// <summary>
        /// The page shown; set takes a Page, a page name or a page number.
        /// </summary>
        public object Page
        {
            get { return _page; }
            set
            {
                VisioPage page = value as VisioPage;
                if (page == null && _document != null)
                {
                    page = (VisioPage)_document.Pages[value];
                }
                if (page == null || page.HostDocument != _document)
                {
                    throw new ArgumentException("The window shows pages of " + Caption + " only.");
                }
                if (page != _page)
                {
                    _page = page;
                    HostOutput.Line("window " + Caption + " shows page " + page.Name);
                    Change(new VisioShape[0]);
                }
            }
        }

        public Page PageAsObj
        {
            get { return _page; }
        }

        public Selection Selection
        {
            get { return new VisioSelection(this, _selection.Shapes); }
            set
            {
                VisioSelection selection = (VisioSelection)value;
                Change(selection == null ? new VisioShape[0] : selection.Shapes.ToArray());
            }
        }

        public short Type
        {
            get { return _type; }
        }

        public int ViewFit
        {
            get { return _viewFit; }
            set { _viewFit = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public int WindowHandle32
        {
            get
            {
                try
                {
                    if (_form == null)
                    {
                        _form = new System.Windows.Forms.Form();
                        _form.Text = Caption;
                        _form.ShowInTaskbar = false;
                    }
                    return unchecked((int)_form.Handle.ToInt64());
                }
                catch (Exception error)
                {
                    HostOutput.Line("no window handle for " + Caption + " (" + error.Message + ")");
                    return 0;
                }
            }
        }

        public Windows Windows
        {
            get { return _windows; }
        }

        public int WindowState
        {
            get { return _windowState; }
            set { _windowState = value; }
        }

        internal VisioDocument HostDocument
        {
            get { return _document; }
        }

        internal VisioPage HostPage
        {
            get { return _page; }
        }

        internal VisioWindows HostWindows
        {
            get { return _windows; }
        }

        internal VisioWindows Container
        {
            get { return _container; }
        }

        internal VisioSelection HostSelection
        {
            get { return _selection; }
        }

        public void Close()
        {
            _application.CloseWindow(this);
        }

        public void DeselectAll()
        {
            Change(new VisioShape[0]);
        }

        public void GetWindowRect(out int pnLeft, out int pnTop, out int pnWidth, out int pnHeight)
        {
            pnLeft = _rect[0];
            pnTop = _rect[1];
            pnWidth = _rect[2];
            pnHeight = _rect[3];
        }

        public void ScrollViewTo(double x, double y)
        {
        }

        public void Select(Shape SheetObject, short SelectAction)
        {
            VisioSelection next = new VisioSelection(this, _selection.Shapes);
            if (next.Apply((VisioShape)SheetObject, SelectAction, _page))
            {
                Change(next.Shapes.ToArray());
            }
        }

        public void SetWindowRect(int nLeft, int nTop, int nWidth, int nHeight)
        {
            _rect = new[] { nLeft, nTop, nWidth, nHeight };
        }

        /// <summary>
        /// Drops a deleted shape from the selection.
        /// </summary>
        internal void Forget(VisioShape shape)
        {
            if (_selection.Shapes.Contains(shape))
            {
                Change(_selection.Shapes.Where(s => s != shape).ToArray());
            }
        }

        internal void Dispose()
        {
            if (_form != null)
            {
                _form.Dispose();
                _form = null;
            }
        }

        private void Change(VisioShape[] shapes)
        {
            if (_selection.Shapes.SequenceEqual(shapes))
            {
                return;
            }
            _selection = new VisioSelection(this, shapes);
            _application.RaiseSelectionChanged(this);
        }
    }
}
