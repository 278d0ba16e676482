// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One glue (the Visio Connect interface): the begin or end of a 1-D shape whose BeginX or EndX
// formula refers to another shape of the page (as "PAR(PNT('Task.2'!PinX,'Task.2'!PinY))").
// When the shape glued to is deleted, the end keeps that shape's pin as a plain position.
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

        /// <summary>
        /// Replaces the glue by the glued shape's PinX/PinY (as numbers) in the end's X and Y cells.
        /// </summary>
        internal void Unglue()
        {
            string prefix = _fromPart == BeginPart ? "Begin" : "End";
            VisioCell pinX = _toSheet.Sheet.Find("PinX", false);
            VisioCell pinY = _toSheet.Sheet.Find("PinY", false);
            _fromSheet.Sheet.Get(prefix + "X").FormulaForceU = FormulaValue.FormatNumber(pinX == null ? 0 : pinX.ResultIU) + " in";
            _fromSheet.Sheet.Get(prefix + "Y").FormulaForceU = FormulaValue.FormatNumber(pinY == null ? 0 : pinY.ResultIU) + " in";
        }
    }
}
