// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The open documents (the Visio Documents interface). Add("") makes a new drawing with the host's
// stencil, as does Add of a template (.vst) not found at its path (one of Visio's own: the BPMN
// template); Add(file) makes a new untitled document from a drawing file used as a template; Open
// and OpenEx open a drawing file (visOpenHidden: no window, visOpenRO / visOpenCopy honoured).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioDocuments : Documents
    {
        private readonly VisioApplication _application;
        private readonly List<VisioDocument> _items = new List<VisioDocument>();

        public VisioDocuments(VisioApplication application)
        {
            _application = application;
        }

        internal IList<VisioDocument> Items
        {
            get { return _items; }
        }

        public Document Add(string FileName)
        {
            return _application.AddDocument(FileName);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        public Document Open(string FileName)
        {
            return _application.OpenDocument(FileName, 0);
        }

        public Document OpenEx(string FileName, short Flags)
        {
            return _application.OpenDocument(FileName, Flags);
        }
    }
}
