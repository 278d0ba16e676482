/*
 * Upgrade step that rebuilds the inner structure of comment shapes. For each comment it rewrites
 * one cell and deletes every sub-shape. It then drops a fresh copy of the first shape of a master
 * from the new stencils, zeroes four of that copy's cells and adds a connection point. Finally it
 * sets the first cell to a second formula.
 */
using EvsaNor;
using EvsaNor.Upgrade;
using Microsoft.Office.Interop.Visio;
using App.Text;
using EvsaNor.Utils;

namespace App.Visio.Upgrades
{
    internal class CommentShapeUpgrade : UpgradeToVersionBase
    {
        /// <summary>
        /// Cached on first use, so every comment upgraded by this instance reuses the same source
        /// shape instead of looking up the master each time.
        /// </summary>
        private Shape _statusShape;

        private Shape GetStatusShape()

        {
            if (_statusShape == null)
            {
                var commentStencil = NewStencils.Masters[StringTable.GetString2019()];
                _statusShape = commentStencil.Shapes[1];
            }

            return _statusShape;
        }

        protected override void Upgrade_Comment(Shape commentShape)
        {
            // This cell gets one string-table formula before the rebuild and a different one after
            // it.
            commentShape.Ext_GetCell(StringTable.GetString615()).FormulaU = StringTable.GetString512();
            // Deletes from the highest index down because each deletion shrinks the Shapes
            // collection; an ascending loop would skip the item after each removed one.
            for (int i = commentShape.Shapes.Count; i >= 1; i--)
            {
                commentShape.Shapes[i].Delete();
            }

            var shape = commentShape.Drop(GetStatusShape(), 0, 0);
            shape.Name = StringTable.GetString2020();
            shape.NameU = StringTable.GetString2020();

            // Four cells of the dropped shape are forced to 0 inches, overriding whatever formula
            // they held.
            shape.Ext_GetCell(StringTable.GetString603()).set_ResultForce(VisUnitCodes.visInches, 0);
            shape.Ext_GetCell(StringTable.GetString604()).set_ResultForce(VisUnitCodes.visInches, 0);
            shape.Ext_GetCell(StringTable.GetString499()).set_ResultForce(VisUnitCodes.visInches, 0);
            shape.Ext_GetCell(StringTable.GetString504()).set_ResultForce(VisUnitCodes.visInches, 0);

            // Adds a connection-point row at the first row position; the returned row index then
            // addresses its X, Y, auto-generate and type cells.
            var row = shape.AddRow((short)VisSectionIndices.visSectionConnectionPts, (short)VisRowIndices.visRowFirst,
                (short)VisRowTags.visTagCnnctPt);
            shape.get_CellsSRC((short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visCnnctX).FormulaU = StringTable.GetString722();
            shape.get_CellsSRC((short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visCnnctY).FormulaU =
                StringTable.GetString723();
            shape.get_CellsSRC((short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visCnnctAutoGen).FormulaU = StringTable.GetString512();
            shape.get_CellsSRC((short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visCnnctType).FormulaU = StringTable.GetString533();
            commentShape.Ext_GetCell(StringTable.GetString615()).FormulaU = StringTable.GetString533();
        }
    }
}
