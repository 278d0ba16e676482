// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The glues of a shape (the Visio Connects interface), counted from 1.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioConnects : Connects
    {
        private readonly List<VisioConnect> _items;

        public VisioConnects(IEnumerable<VisioConnect> items)
        {
            _items = new List<VisioConnect>(items);
        }

        public short Count
        {
            get { return (short)_items.Count; }
        }

        public Connect this[short Index]
        {
            get { return _items[Index - 1]; }
        }

        internal IList<VisioConnect> Items
        {
            get { return _items; }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
