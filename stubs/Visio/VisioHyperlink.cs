// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A row of a shape's Hyperlink section (the Visio Hyperlink interface).
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioHyperlink : Hyperlink
    {
        private readonly CellRow _row;

        public VisioHyperlink(CellRow row)
        {
            _row = row;
        }

        public string Address
        {
            get { return _row.GetCell(1).get_ResultStr(0); }
        }

        public string SubAddress
        {
            get { return _row.GetCell(2).get_ResultStr(0); }
        }
    }
}
