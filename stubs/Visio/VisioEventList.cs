// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The events of an object (the Visio EventList interface), counted from 1.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioEventList : EventList
    {
        private readonly List<VisioEvent> _items;

        public VisioEventList(IEnumerable<short> eventCodes)
        {
            _items = eventCodes.Select(c => new VisioEvent(c)).ToList();
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public Event this[int Index]
        {
            get { return _items[Index - 1]; }
        }

        /// <summary>
        /// False where the list holds the code and its entry is switched off.
        /// </summary>
        internal bool IsEnabled(short eventCode)
        {
            return _items.Where(e => e.Event == eventCode).All(e => e.Enabled != 0);
        }
    }
}
