// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One glue (the Visio Connect interface): the begin or end of a 1-D shape whose BeginX or EndX
// formula refers to another shape of the page (as "PAR(PNT('Task.2'!PinX,'Task.2'!PinY))").
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioConnect : Connect
    {
        /// <summary>visBegin, the part code of a 1-D shape's begin point.</summary>
        public const short BeginPart = 9;

        /// <summary>visEnd, the part code of a 1-D shape's end point.</summary>
        public const short EndPart = 12;

        private readonly VisioShape _fromSheet;
        private readonly VisioCell _fromCell;
        private readonly short _fromPart;
        private readonly VisioShape _toSheet;

        public VisioConnect(VisioShape fromSheet, VisioCell fromCell, short fromPart, VisioShape toSheet)
        {
            _fromSheet = fromSheet;
            _fromCell = fromCell;
            _fromPart = fromPart;
            _toSheet = toSheet;
        }

        public Cell FromCell
        {
            get { return _fromCell; }
        }

        public short FromPart
        {
            get { return _fromPart; }
        }

        public Shape FromSheet
        {
            get { return _fromSheet; }
        }

        public Shape ToSheet
        {
            get { return _toSheet; }
        }
    }
}
