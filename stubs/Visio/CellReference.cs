// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Where a ShapeSheet cell name points: a section, a row given by its name or by its index, and a
// column. CellNames makes one from a name; ShapeSheet finds or makes the row.
namespace VisioStandIn
{
    internal sealed class CellReference
    {
        public CellReference(short section, string rowName, short rowIndex, short column)
        {
            Section = section;
            RowName = rowName;
            RowIndex = rowIndex;
            Column = column;
        }

        public short Section { get; private set; }

        /// <summary>
        /// The row's name, or null when the row is given by <see cref="RowIndex"/>.
        /// </summary>
        public string RowName { get; private set; }

        public short RowIndex { get; private set; }

        public short Column { get; private set; }
    }
}
