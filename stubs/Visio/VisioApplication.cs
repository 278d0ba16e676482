// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The application (the Visio Application interface, and VisioApplication2, the type the event
// delegates hand to handlers). It keeps the open documents and their windows, the command bars,
// the marker-event queue, and raises the application events when the add-in or the user changes
// the drawing. Every raised event is reported on standard output; an exception a handler throws
// is reported and counted, and the other handlers still run (as with COM events).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioApplication : VisioApplication2
    {
        private const short OpenCopy = 1;
        private const short OpenReadOnly = 2;
        private const short OpenHidden = (short)VisOpenSaveArgs.visOpenHidden;

        private readonly VisioDocuments _documents;
        private readonly VisioWindows _windows;
        private readonly VisioWindow _frame;
        private readonly OfficeCommandBars _commandBars = new OfficeCommandBars();
        private readonly VisioEventList _eventList = new VisioEventList(EventCodes.All);
        private readonly Queue<KeyValuePair<int, string>> _markers = new Queue<KeyValuePair<int, string>>();
        private readonly HostPrompt _prompt;
        private readonly string _commandLine;
        private readonly string _stencilPath;
        private VisioWindow _activeWindow;
        private int _sequence;
        private int _nextDocumentId = 1;
        private int _nextWindowId = 1;
        private int _nextDrawingNumber = 1;
        private int _nextUndoScope;

        public VisioApplication(string commandLine, string version, string stencilPath)
        {
            _commandLine = commandLine;
            Version = version;
            _stencilPath = stencilPath;
            _documents = new VisioDocuments(this);
            _prompt = new HostPrompt(this);
            _windows = new VisioWindows(this, null);
            _frame = new VisioWindow(this, TakeWindowId(), null, null, VisioWindow.ApplicationType, null, null);
            EventsEnabled = -1;
            UndoEnabled = true;
            AutoLayout = true;
            LiveDynamics = true;
        }

        public event EApplication_BeforeDocumentCloseEventHandler BeforeDocumentClose;

        public event EApplication_BeforeQuitEventHandler BeforeQuit;

        public event EApplication_MouseUpEventHandler MouseUp;

        public event EApplication_BeforePageDeleteEventHandler BeforePageDelete;

        public event EApplication_BeforeShapeDeleteEventHandler BeforeShapeDelete;

        public event EApplication_BeforeWindowClosedEventHandler BeforeWindowClosed;

        public event EApplication_DocumentCreatedEventHandler DocumentCreated;

        public event EApplication_DocumentOpenedEventHandler DocumentOpened;

        public event EApplication_DocumentSavedEventHandler DocumentSaved;

        public event EApplication_MarkerEventEventHandler MarkerEvent;

        public event EApplication_PageAddedEventHandler PageAdded;

        public event EApplication_QueryCancelDocumentCloseEventHandler QueryCancelDocumentClose;

        public event EApplication_SelectionChangedEventHandler SelectionChanged;

        public event EApplication_ShapeAddedEventHandler ShapeAdded;

        public event EApplication_ShapeChangedEventHandler ShapeChanged;

        public event EApplication_WindowActivatedEventHandler WindowActivated;

        public event EApplication_WindowOpenedEventHandler WindowOpened;

        public Document ActiveDocument
        {
            get { return _activeWindow == null ? null : _activeWindow.HostDocument; }
        }

        public Page ActivePage
        {
            get { return _activeWindow == null ? null : _activeWindow.HostPage; }
        }

        public Window ActiveWindow
        {
            get { return _activeWindow; }
        }

        public short AlertResponse { get; set; }

        public bool AutoLayout { get; set; }

        public object CommandBars
        {
            get { return _commandBars; }
        }

        public string CommandLine
        {
            get { return _commandLine; }
        }

        public short DeferRecalc { get; set; }

        public Documents Documents
        {
            get { return _documents; }
        }

        public EventList EventList
        {
            get { return _eventList; }
        }

        public short EventsEnabled { get; set; }

        public bool IsUndoingOrRedoing
        {
            get { return false; }
        }

        public bool LiveDynamics { get; set; }

        public bool ShowChanges { get; set; }

        public bool UndoEnabled { get; set; }

        public string Version { get; private set; }

        public Window Window
        {
            get { return _frame; }
        }

        public Windows Windows
        {
            get { return _windows; }
        }

        internal OfficeCommandBars HostCommandBars
        {
            get { return _commandBars; }
        }

        internal VisioWindow HostActiveWindow
        {
            get { return _activeWindow; }
        }

        internal VisioDocuments HostDocuments
        {
            get { return _documents; }
        }

        internal HostPrompt Prompt
        {
            get { return _prompt; }
        }

        /// <summary>
        /// Only hands out increasing scope IDs (1, 2, 3, ...) and records nothing, unlike Visio,
        /// where changes made inside the scope become one undo unit.
        /// </summary>
        public int BeginUndoScope(string bstrUndoScopeName)
        {
            return ++_nextUndoScope;
        }

        /// <summary>
        /// Does nothing, so a scope ended with bCommit false keeps its changes; Visio undoes them.
        /// </summary>
        public void EndUndoScope(int nScopeID, bool bCommit)
        {
        }

        /// <summary>
        /// Does nothing here; Visio clears its undo and redo queues.
        /// </summary>
        public void PurgeUndo()
        {
        }

        /// <summary>
        /// Queues a marker event; the host raises MarkerEvent when it is idle again
        /// (<see cref="ProcessMarkers"/>), with the sequence number returned here.
        /// </summary>
        public int QueueMarkerEvent(string ContextString)
        {
            int sequence = ++_sequence;
            _markers.Enqueue(new KeyValuePair<int, string>(sequence, ContextString));
            HostOutput.Line("marker queued #" + sequence + ": " + ContextString);
            return sequence;
        }

        /// <summary>
        /// Raises the queued marker events, including those queued while handling them.
        /// </summary>
        internal void ProcessMarkers()
        {
            int rounds = 0;
            // At most 1000 markers are raised in one call, so markers that keep queueing new
            // markers cannot loop forever; any still queued wait for the next call.
            while (_markers.Count > 0 && rounds++ < 1000)
            {
                KeyValuePair<int, string> marker = _markers.Dequeue();
                Fire("MarkerEvent", EventCodes.MarkerEvent, MarkerEvent, "#" + marker.Key + " " + marker.Value, this, marker.Key, marker.Value);
            }
        }

        internal VisioDocument AddDocument(string fileName)
        {
            VisioDocument document;
            // a template (.vst) that is not at its path is one of Visio's own: the host's stencil is its BPMN template
            if (string.IsNullOrEmpty(fileName) || (fileName.EndsWith(".vst", StringComparison.OrdinalIgnoreCase) && !File.Exists(fileName.Replace('\\', Path.DirectorySeparatorChar))))
            {
                document = new VisioDocument(this, _nextDocumentId++, "Drawing" + _nextDrawingNumber++, false);
                if (File.Exists(_stencilPath))
                {
                    DrawingFile.LoadMasters(DrawingFile.Read(_stencilPath), document);
                }
                else
                {
                    HostOutput.Line("no stencil at " + _stencilPath + ": the new drawing has no masters");
                }
                document.HostPages.AddPage(null, null, 0);
            }
            else
            {
                Newtonsoft.Json.Linq.JObject template = DrawingFile.Read(FindFile(fileName));
                bool isStencil = DrawingFile.IsStencil(template);
                document = new VisioDocument(this, _nextDocumentId++, (isStencil ? "Stencil" : "Drawing") + _nextDrawingNumber++, isStencil);
                DrawingFile.Load(template, document);
            }
            document.Saved = true;
            _documents.Items.Add(document);
            HostOutput.Line("new document " + document.Name + (string.IsNullOrEmpty(fileName) ? string.Empty : " from " + fileName));
            VisioWindow window = document.IsStencil ? null : OpenWindow(document);
            Fire("DocumentCreated", EventCodes.DocumentCreated, DocumentCreated, document.Name, document);
            AnnounceWindow(window);
            return document;
        }

        internal VisioDocument OpenDocument(string fileName, short flags)
        {
            string path = FindFile(fileName);
            VisioDocument open = _documents.Items.FirstOrDefault(d => string.Equals(d.FilePath, path, StringComparison.Ordinal));
            if (open != null && (flags & OpenCopy) == 0)
            {
                return open;
            }
            Newtonsoft.Json.Linq.JObject content = DrawingFile.Read(path);
            bool isStencil = DrawingFile.IsStencil(content);
            VisioDocument document = new VisioDocument(this, _nextDocumentId++, Path.GetFileName(path), isStencil);
            DrawingFile.Load(content, document);
            if ((flags & OpenCopy) != 0)
            {
                document = Rename(document, (isStencil ? "Stencil" : "Drawing") + _nextDrawingNumber++);
            }
            else
            {
                document.SetFile(path, (flags & OpenReadOnly) != 0);
            }
            document.Saved = true;
            _documents.Items.Add(document);
            HostOutput.Line("opened " + path + " as " + document.Name);
            VisioWindow window = document.IsStencil || (flags & OpenHidden) != 0 ? null : OpenWindow(document);
            Fire("DocumentOpened", EventCodes.DocumentOpened, DocumentOpened, document.Name, document);
            AnnounceWindow(window);
            return document;
        }

        /// <summary>
        /// Closes a document. One the user closes (<paramref name="byUser"/>) first asks the
        /// add-in (QueryCancelDocumentClose); an unsaved drawing asks whether to save it
        /// (HostPrompt; an untitled one is saved as its name plus .vsdx.json in the current
        /// folder). Returns false where the close was cancelled.
        /// </summary>
        internal bool CloseDocument(VisioDocument document, bool byUser = false)
        {
            if (document.IsClosed)
            {
                return true;
            }
            if (byUser)
            {
                object[] answers = Fire("QueryCancelDocumentClose", EventCodes.QueryCancelDocumentClose, QueryCancelDocumentClose, document.Name, document);
                if (answers.OfType<bool>().Any(cancel => cancel))
                {
                    HostOutput.Line("closing " + document.Name + " cancelled by the add-in");
                    return false;
                }
            }
            if (!document.Saved && !document.IsStencil)
            {
                DialogResult answer = _prompt.Ask("Save changes to " + document.Name + " before closing?", MessageBoxButtons.YesNoCancel);
                if (answer == DialogResult.Cancel)
                {
                    return false;
                }
                if (answer == DialogResult.Yes)
                {
                    document.SaveAs(document.FilePath ?? Path.Combine(Directory.GetCurrentDirectory(), document.Name + ".vsdx.json"));
                }
            }
            Fire("BeforeDocumentClose", EventCodes.BeforeDocumentClose, BeforeDocumentClose, document.Name, document);
            foreach (VisioWindow window in _windows.Items.Where(w => w.HostDocument == document).ToList())
            {
                RemoveWindow(window);
            }
            _documents.Items.Remove(document);
            document.MarkClosed();
            HostOutput.Line("closed " + document.Name);
            return true;
        }

        /// <summary>
        /// Closes a window. Closing a document's last drawing window closes the document.
        /// </summary>
        internal void CloseWindow(VisioWindow window)
        {
            if (window.Container == null)
            {
                throw new InvalidOperationException("The stand-in's frame window is closed by quitting.");
            }
            if (window.Container != _windows || window.Type != VisioWindow.DrawingType)
            {
                RemoveWindow(window);
            }
            else if (_windows.Items.Count(w => w.HostDocument == window.HostDocument && w.Type == VisioWindow.DrawingType) <= 1)
            {
                CloseDocument(window.HostDocument);
            }
            else
            {
                RemoveWindow(window);
            }
        }

        internal void Activate(VisioWindow window)
        {
            if (_activeWindow != window)
            {
                _activeWindow = window;
                Fire("WindowActivated", EventCodes.WindowActivated, WindowActivated, window.Caption, window);
            }
        }

        /// <summary>
        /// Quits as the user would: closes every document (asking about unsaved ones).
        /// </summary>
        internal void CloseAll()
        {
            Fire("BeforeQuit", EventCodes.BeforeQuit, BeforeQuit, string.Empty, this);
            foreach (VisioDocument document in _documents.Items.ToList())
            {
                if (!CloseDocument(document, true))
                {
                    HostOutput.Line("quitting anyway: " + document.Name + " stays unsaved");
                    Fire("BeforeDocumentClose", EventCodes.BeforeDocumentClose, BeforeDocumentClose, document.Name, document);
                    _documents.Items.Remove(document);
                    document.MarkClosed();
                }
            }
            foreach (VisioWindow window in _windows.Items.ToList())
            {
                window.Dispose();
            }
            _frame.Dispose();
        }

        /// <summary>
        /// Deletes a page as the user would: BeforePageDelete, then windows showing it turn to
        /// the first page left.
        /// </summary>
        internal void DeletePage(VisioPage page)
        {
            VisioDocument document = page.HostDocument;
            if (document.HostPages.Count <= 1)
            {
                throw new InvalidOperationException("A drawing keeps at least one page.");
            }
            Fire("BeforePageDelete", EventCodes.BeforePageDelete, BeforePageDelete, page.Name, page);
            document.HostPages.Items.Remove(page);
            document.MarkModified();
            foreach (VisioWindow window in _windows.Items.Where(w => w.HostPage == page))
            {
                window.Page = document.HostPages.Items[0];
            }
        }

        internal void OnShapeDeleted(VisioShape shape)
        {
            foreach (VisioWindow window in _windows.Items)
            {
                window.Forget(shape);
            }
        }

        internal int TakeWindowId()
        {
            return _nextWindowId++;
        }

        internal void OnWindowAdded(VisioWindow window)
        {
            Fire("WindowOpened", EventCodes.WindowOpened, WindowOpened, window.Caption, window);
        }

        /// <summary>
        /// The user releases the mouse button at x, y (inches on the active page); returns
        /// whether a handler cancelled Visio's own handling of the click.
        /// </summary>
        internal bool RaiseMouseUp(int button, int keyButtonState, double x, double y)
        {
            object[] arguments = { button, keyButtonState, x, y, false };
            Fire("MouseUp", EventCodes.MouseUp, MouseUp, "(" + FormulaValue.FormatNumber(x) + ", " + FormulaValue.FormatNumber(y) + ")", arguments);
            return (bool)arguments[4];
        }

        internal void RaiseShapeAdded(VisioShape shape)
        {
            Fire("ShapeAdded", EventCodes.ShapeAdded, ShapeAdded, shape.Name, shape);
        }

        internal void RaiseBeforeShapeDelete(VisioShape shape)
        {
            Fire("BeforeShapeDelete", EventCodes.BeforeShapeDelete, BeforeShapeDelete, shape.Name, shape);
        }

        internal void RaiseShapeChanged(VisioShape shape)
        {
            Fire("ShapeChanged", EventCodes.ShapeChanged, ShapeChanged, shape.Name, shape);
        }

        internal void RaisePageAdded(VisioPage page)
        {
            Fire("PageAdded", EventCodes.PageAdded, PageAdded, page.Name, page);
        }

        internal void RaiseDocumentSaved(VisioDocument document)
        {
            Fire("DocumentSaved", EventCodes.DocumentSaved, DocumentSaved, document.Name, document);
        }

        internal void RaiseSelectionChanged(VisioWindow window)
        {
            string shapes = string.Join(", ", window.HostSelection.Shapes.Select(s => s.Name));
            Fire("SelectionChanged", EventCodes.SelectionChanged, SelectionChanged, window.Caption + " [" + shapes + "]", window);
        }

        private VisioWindow OpenWindow(VisioDocument document)
        {
            VisioWindow window = new VisioWindow(this, TakeWindowId(), document, document.HostPages.Items.FirstOrDefault(), VisioWindow.DrawingType, null, _windows);
            _windows.Items.Add(window);
            _activeWindow = window;
            return window;
        }

        private void AnnounceWindow(VisioWindow window)
        {
            if (window != null)
            {
                Fire("WindowOpened", EventCodes.WindowOpened, WindowOpened, window.Caption, window);
                Fire("WindowActivated", EventCodes.WindowActivated, WindowActivated, window.Caption, window);
            }
        }

        private void RemoveWindow(VisioWindow window)
        {
            foreach (VisioWindow anchored in window.HostWindows.Items.ToList())
            {
                RemoveWindow(anchored);
            }
            Fire("BeforeWindowClosed", EventCodes.BeforeWindowClosed, BeforeWindowClosed, window.Caption, window);
            window.Container.Items.Remove(window);
            window.Dispose();
            if (_activeWindow == window)
            {
                _activeWindow = null;
                VisioWindow next = _windows.Items.LastOrDefault();
                if (next != null)
                {
                    Activate(next);
                }
            }
        }

        private VisioDocument Rename(VisioDocument document, string name)
        {
            VisioDocument copy = new VisioDocument(this, document.ID, name, document.IsStencil);
            DrawingFile.Load(DrawingFile.ToJson(document), copy);
            return copy;
        }

        private static string FindFile(string fileName)
        {
            string path = Path.GetFullPath(fileName.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("File not found: " + fileName, path);
            }
            return path;
        }

        /// <summary>
        /// Raises an event to each handler in turn, unless events are off (EventsEnabled 0, or the
        /// code's EventList entry disabled). Returns what the handlers returned.
        /// </summary>
        private object[] Fire(string name, short code, Delegate handlers, string detail, params object[] args)
        {
            _sequence++;
            int count = handlers == null ? 0 : handlers.GetInvocationList().Length;
            string what = "event " + name + (detail.Length > 0 ? " " + detail : string.Empty);
            if (EventsEnabled == 0 || !_eventList.IsEnabled(code))
            {
                HostOutput.Line(what + " (not raised: events are off)");
                return new object[0];
            }
            HostOutput.Line(what + " (" + count + (count == 1 ? " handler)" : " handlers)"));
            List<object> results = new List<object>();
            if (handlers == null)
            {
                return results.ToArray();
            }
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    results.Add(handler.DynamicInvoke(args));
                }
                catch (TargetInvocationException error)
                {
                    HostOutput.AddInError(name + " handler", error.InnerException ?? error);
                }
            }
            return results.ToArray();
        }
    }
}
