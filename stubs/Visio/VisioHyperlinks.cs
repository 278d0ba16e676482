// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A shape's hyperlinks (the Visio Hyperlinks interface): the rows of its Hyperlink section.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioHyperlinks : Hyperlinks
    {
        private readonly List<VisioHyperlink> _items;

        public VisioHyperlinks(CellSection section)
        {
            _items = section == null ? new List<VisioHyperlink>() : section.Rows.Select(r => new VisioHyperlink(r)).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
