// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A document (the Visio Document interface): a drawing (pages) or a stencil (masters only), with
// its DocumentSheet and its own stencil of masters. Save and SaveAs write the stand-in's drawing
// file (DrawingFile, JSON) whatever the file name's extension; Close asks about unsaved changes
// (HostPrompt) and raises the closing events.
using System;
using System.IO;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    /// <summary>
    /// Keeps a document's masters, pages and DocumentSheet, with its file path, name and saved
    /// state; Save needs a path from an earlier SaveAs or SetFile, and SaveAs writes the drawing
    /// file, then takes the full path as the file and name and marks the document saved.
    /// </summary>
    internal sealed class VisioDocument : Document
    {
        private static readonly VisioColors StandardColors = new VisioColors();

        private readonly VisioApplication _application;
        private readonly int _id;
        private readonly VisioMasters _masters;
        private readonly VisioPages _pages;
        private readonly VisioShape _documentSheet;
        private readonly bool _isStencil;
        private string _name;
        private string _fullName;
        private bool _saved = true;
        private short _readOnly;
        private bool _closed;

        public VisioDocument(VisioApplication application, int id, string name, bool isStencil)
        {
            _application = application;
            _id = id;
            _name = name;
            _isStencil = isStencil;
            _masters = new VisioMasters(this);
            _pages = new VisioPages(this);
            _documentSheet = new VisioShape(this, null, null, this, 0, SheetKind.Document, null);
        }

        public Application Application
        {
            get { return _application; }
        }

        public Colors Colors
        {
            get { return StandardColors; }
        }

        public Shape DocumentSheet
        {
            get { return _documentSheet; }
        }

        public string FullName
        {
            get { return _fullName ?? _name; }
        }

        public int ID
        {
            get { return _id; }
        }

        public Masters Masters
        {
            get { return _masters; }
        }

        public string Name
        {
            get { return _name; }
        }

        public Pages Pages
        {
            get { return _pages; }
        }

        public short ReadOnly
        {
            get { return _readOnly; }
        }

        public bool Saved
        {
            get { return _saved; }
            set { _saved = value; }
        }

        internal VisioApplication HostApplication
        {
            get { return _application; }
        }

        internal VisioMasters HostMasters
        {
            get { return _masters; }
        }

        internal VisioPages HostPages
        {
            get { return _pages; }
        }

        internal VisioShape HostDocumentSheet
        {
            get { return _documentSheet; }
        }

        internal bool IsStencil
        {
            get { return _isStencil; }
        }

        internal bool IsClosed
        {
            get { return _closed; }
        }

        /// <summary>
        /// The file the document was opened from or last saved to, or null for a new one.
        /// </summary>
        internal string FilePath
        {
            get { return _fullName; }
        }

        public void Close()
        {
            _application.CloseDocument(this);
        }

        public void Save()
        {
            if (_fullName == null)
            {
                throw new InvalidOperationException("The document " + _name + " has no file yet: SaveAs names one.");
            }
            SaveAs(_fullName);
        }

        public short SaveAs(string FileName)
        {
            if (_readOnly != 0 && string.Equals(Path.GetFullPath(FileName), _fullName, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("The document " + _name + " is read-only.");
            }
            string path = Path.GetFullPath(FileName);
            DrawingFile.Save(this, path);
            SetFile(path, false);
            _saved = true;
            HostOutput.Line("saved " + _name + " to " + path);
            _application.RaiseDocumentSaved(this);
            return 0;
        }

        /// <summary>
        /// SaveFlags is ignored in this stub, unlike Visio, which honours flags such as
        /// visSaveAsRO.
        /// </summary>
        public void SaveAsEx(string FileName, short SaveFlags)
        {
            SaveAs(FileName);
        }

        internal void MarkModified()
        {
            _saved = false;
        }

        internal void SetFile(string path, bool readOnly)
        {
            _fullName = path;
            _name = Path.GetFileName(path);
            _readOnly = readOnly ? (short)-1 : (short)0;
        }

        internal void MarkClosed()
        {
            _closed = true;
        }
    }
}
