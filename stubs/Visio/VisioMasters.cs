// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A document's stencil (the Visio Masters interface): its masters, counted from 1 and found by
// index, NameU or Name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    /// <summary>
    /// Holds a document's masters in order of adding; the indexer looks up a string by NameU and
    /// then by Name, ignoring case, and anything else by a number from 1, and Take copies a master
    /// in only when none here has its NameU as NameU or Name.
    /// </summary>
    internal sealed class VisioMasters : Masters
    {
        private readonly VisioDocument _document;
        private readonly List<VisioMaster> _items = new List<VisioMaster>();

        public VisioMasters(VisioDocument document)
        {
            _document = document;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public Master this[object NameUOrIndex]
        {
            get
            {
                string name = NameUOrIndex as string;
                if (name != null)
                {
                    VisioMaster master = Find(name);
                    if (master == null)
                    {
                        throw new ArgumentException("No master named " + name + " in " + _document.Name + ".");
                    }
                    return master;
                }
                int index = Convert.ToInt32(NameUOrIndex, System.Globalization.CultureInfo.InvariantCulture);
                if (index < 1 || index > _items.Count)
                {
                    throw new ArgumentException("No master number " + index + " (there are " + _items.Count + ").");
                }
                return _items[index - 1];
            }
        }

        internal IList<VisioMaster> Items
        {
            get { return _items; }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal VisioMaster Find(string name)
        {
            return _items.FirstOrDefault(m => string.Equals(m.NameU, name, StringComparison.OrdinalIgnoreCase))
                ?? _items.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal void Add(VisioMaster master)
        {
            if (Find(master.NameU) != null)
            {
                throw new ArgumentException("A master named " + master.NameU + " exists already in " + _document.Name + ".");
            }
            _items.Add(master);
        }

        /// <summary>
        /// This document's master of that master's name, copied in first where it has none.
        /// </summary>
        internal VisioMaster Take(VisioMaster master)
        {
            VisioMaster own = Find(master.NameU);
            if (own == null)
            {
                own = VisioMaster.CopyOf(master, _document);
                _items.Add(own);
            }
            return own;
        }
    }
}
