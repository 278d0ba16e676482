/*
 * Hooks into the version-upgrade base class for three choreography shape kinds. For each such
 * shape, it replaces one cell's formula with a fixed formula built around that cell's current
 * value in inches.
 */
using System.Globalization;
using App.Text;
using EvsaNor.Upgrade;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace BpmnHelpers
{
    /// <summary>
    /// Rewrites a cell formula of choreography shapes with its current value in inches.
    /// </summary>
    internal class ShapeInchFormulaUpgrade : UpgradeToVersionBase
    {
        protected override void Upgrade_ExpandedSubChoreography(Shape shape)
        {
            UpgradeInchFormula(shape);
        }

        protected override void Upgrade_SubChoreography(Shape shape)
        {
            UpgradeInchFormula(shape);
        }

        protected override void Upgrade_ChoreographyTask(Shape shape)
        {
            UpgradeInchFormula(shape);
        }

        /// <summary>
        /// Runs only when both checked cells exist; the rewritten cell is looked up by a separate
        /// string-table entry.
        /// </summary>
        private void UpgradeInchFormula(Shape shape)
        {
            if (shape.Ext_IfCellExist(StringTable.GetString842()) && shape.Ext_IfCellExist(StringTable.GetString845()))
            {
                // Indexing the cell by visInches converts its current value to inches, whatever
                // units the document displays.
                double inches = shape.Ext_GetCell(StringTable.GetString509())[VisUnitCodes.visInches];
                // Invariant culture always writes a point as the decimal separator, so 1.5 stays
                // 1.5 rather than 1,5 under a comma locale and the formula still parses.
                shape.Ext_GetCell(StringTable.GetString509()).FormulaU = StringTable.GetString2004() + inches.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2005();
            }
        }
    }
}
