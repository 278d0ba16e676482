// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One entry of a document's colour table (the Visio IVColor interface).
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioColor : IVColor
    {
        private readonly short _red;
        private readonly short _green;
        private readonly short _blue;

        public VisioColor(short red, short green, short blue)
        {
            _red = red;
            _green = green;
            _blue = blue;
        }

        public short Blue
        {
            get { return _blue; }
        }

        public short Green
        {
            get { return _green; }
        }

        public short Red
        {
            get { return _red; }
        }
    }
}
