// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A set of windows (the Visio Windows interface), counted from 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioWindows : Windows
    {
        private readonly List<VisioWindow> _items = new List<VisioWindow>();

        public short Count
        {
            get { return (short)_items.Count; }
        }

        public Window this[short Index]
        {
            get
            {
                if (Index < 1 || Index > _items.Count)
                {
                    throw new ArgumentException("No window number " + Index + " (there are " + _items.Count + ").");
                }
                return _items[Index - 1];
            }
        }

        internal IList<VisioWindow> Items
        {
            get { return _items; }
        }

        public Window get_ItemFromID(int nID)
        {
            VisioWindow window = _items.FirstOrDefault(w => w.ID == nID);
            if (window == null)
            {
                throw new ArgumentException("No window with ID " + nID + ".");
            }
            return window;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }
    }
}
