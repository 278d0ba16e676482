// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A document's pages (the Visio Pages interface), counted from 1 and found by index, Name or
// NameU. Add makes Page-N and raises PageAdded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioPages : Pages
    {
        private readonly VisioDocument _document;
        private readonly List<VisioPage> _items = new List<VisioPage>();
        private int _nextId;

        public VisioPages(VisioDocument document)
        {
            _document = document;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public Page this[object Index]
        {
            get
            {
                string name = Index as string;
                // An unknown name or a number out of range throws ArgumentException in this stub,
                // where Visio fails the call with a COMException.
                if (name != null)
                {
                    VisioPage page = Find(name);
                    if (page == null)
                    {
                        throw new ArgumentException("No page named " + name + " in " + _document.Name + ".");
                    }
                    return page;
                }
                int index = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                if (index < 1 || index > _items.Count)
                {
                    throw new ArgumentException("No page number " + index + " (there are " + _items.Count + ").");
                }
                return _items[index - 1];
            }
        }

        internal IList<VisioPage> Items
        {
            get { return _items; }
        }

        public Page Add()
        {
            VisioPage page = AddPage(null, null, 0);
            _document.MarkModified();
            _document.HostApplication.RaisePageAdded(page);
            return page;
        }

        public Page get_ItemFromID(int nID)
        {
            VisioPage page = _items.FirstOrDefault(p => p.ID == nID);
            if (page == null)
            {
                throw new ArgumentException("No page with ID " + nID + ".");
            }
            return page;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal VisioPage Find(string name)
        {
            return _items.FirstOrDefault(p => string.Equals(p.NameU, name, StringComparison.OrdinalIgnoreCase))
                ?? _items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds a page without events: a name of null makes Page-N, an ID of 0 the next one.
        /// </summary>
        internal VisioPage AddPage(string name, string nameU, int id)
        {
            if (name == null)
            {
                int number = _items.Count + 1;
                while (Find("Page-" + number.ToString(CultureInfo.InvariantCulture)) != null)
                {
                    number++;
                }
                name = "Page-" + number.ToString(CultureInfo.InvariantCulture);
            }
            if (id <= 0 && _items.Count > 0)
            {
                id = _nextId;
            }
            _nextId = Math.Max(_nextId, id + 1);
            VisioPage page = new VisioPage(_document, id, name, nameU);
            _items.Add(page);
            return page;
        }
    }
}
