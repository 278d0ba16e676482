/*
 * Pairs a shape cell name with a column index; the upgrade base uses the named cell's section and
 * row with this column to trigger a cell.
 */
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade
{
    [ComVisible(true)]
    public class CellAddress
    {
        private string _cellName;

        public string CellName
        {
            get { return _cellName; }
            set { _cellName = value; }
        }

        private VisCellIndices _column;

        public VisCellIndices Column
        {
            get { return _column; }
            set { _column = value; }
        }
    }
}
