// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A ShapeSheet section as the Visio Section interface shows it: its number of rows.
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioSection : Section
    {
        private readonly CellSection _section;

        public VisioSection(CellSection section)
        {
            _section = section;
        }

        public short Count
        {
            get { return _section.Count; }
        }
    }
}
