/*
 * An upgrade step that rebuilds each comment shape. It unlocks the group and deletes all its
 * sub-shapes, then drops in one icon taken from the newCommentIcon master. The icon is pinned at
 * the group origin and given a centred connection point, and the group is relocked. The master's
 * shape is looked up once and cached for later comments.
 */
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using ZenvoNia.Utils;
using static EvsaNor.CustomProperties.CustomPropertiesManager;

namespace EvsaNor.Upgrade.Versions
{
    class To4_3_4 : UpgradeToVersionBase
    {
        private Shape _newCommentIconShapes;
        /// <summary>
        /// Caches shape 1 of the master on first access, so the stencil lookup happens once per
        /// upgrade instance.
        /// </summary>
        private Shape NewCommentIconShapes
        {
            get
            {
                if (_newCommentIconShapes == null)
                {
                    var newChildProcessMaster = NewStencils.Masters["newCommentIcon"];
                    _newCommentIconShapes = newChildProcessMaster.Shapes[1];
                }
                return _newCommentIconShapes;
            }
        }

        protected override void Upgrade_Comment(Shape shape)
        {
            // LockGroup is cleared so members can be deleted and a shape dropped in. The last line
            // sets it back to 1.
            shape.Ext_GetCell("LockGroup").FormulaU = "0";
            // Deletes backwards from Count to 1 because the collection reindexes after each
            // Delete. A forward loop would skip shapes.
            for (int i = shape.Shapes.Count; i >= 1; i--)
                shape.Shapes[i].Delete();

            {
                var newCommentIconShape = shape.Drop(NewCommentIconShapes, 0, 0);
                newCommentIconShape.Name = "CommentIcon";
                newCommentIconShape.NameU = "CommentIcon";

                // ResultForce writes inches even into guarded cells. With LocPin and Pin all 0,
                // the icon's lower-left corner sits at the group's origin.
                newCommentIconShape.Ext_GetCell("LocPinX").ResultForce[VisUnitCodes.visInches] = 0;
                newCommentIconShape.Ext_GetCell("LocPinY").ResultForce[VisUnitCodes.visInches] = 0;
                newCommentIconShape.Ext_GetCell("PinX").ResultForce[VisUnitCodes.visInches] = 0;
                newCommentIconShape.Ext_GetCell("PinY").ResultForce[VisUnitCodes.visInches] = 0;

                // Adds a connection point as the first row. X and Y at half the width and height
                // put it at the icon's centre, AutoGen is 0, and the type is set to 1.
                var row = newCommentIconShape.AddRow((short)VisSectionIndices.visSectionConnectionPts, (short)VisRowIndices.visRowFirst, (short)VisRowTags.visTagCnnctPt);
                newCommentIconShape.CellsSRC[(short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visX].FormulaU = "Width*0.5";
                newCommentIconShape.CellsSRC[(short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visY].FormulaU = "Height*0.5";
                newCommentIconShape.CellsSRC[(short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visCnnctAutoGen].FormulaU = "0";
                newCommentIconShape.CellsSRC[(short)VisSectionIndices.visSectionConnectionPts, row, (short)VisCellIndices.visCnnctType].FormulaU = "1";
                shape.Ext_GetCell("LockGroup").FormulaU = "1";
            }
        }
    }
}
