/*
 * Holds plain data for shape geometry: width, height and an X, Y position as doubles. It also
 * holds a cell address given as section, row and cell indexes.
 */
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Models
{
    public class VisioShapePosition
    {
        public double Width
        {
            get;
            set;
        }

        public double Height
        {
            get;
            set;
        }
        public double X
        {
            get;
            set;
        }
        public double Y
        {
            get;
            set;
        }

        public VisioShapePosition()
        {

        }
    }

    /// <summary>
    /// These short section, row and cell indexes match the three-part form Visio uses to address
    /// ShapeSheet cells.
    /// </summary>
    public class CellAddress
    {
        public short Section
        {
            get;
            set;
        }
        public short Row
        {
            get;
            set;
        }

        public short Cell
        {
            get;
            set;
        }

        public CellAddress()
        {

        }
    }
}
