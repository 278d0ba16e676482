/*
 * Turns a BPMN JSON shape into a choreography participant inside its parent's Visio shape when one
 * of its fields matches a fixed value. It picks one of two participant kinds, bumps that kind's
 * counter cell on the parent, and then finds the numbered sub-shape that matches the new count. It
 * copies the text, fill, optional cells and JSON into that sub-shape. The parent must already be
 * present in _bpmnToVisioShape.
 */
namespace EvsaNor.BpmnImportExport.Import
{
    using System;

    using App.Text;

    using EvsaNor.Utils;

    using Microsoft.Office.Interop.Visio;

    using Newtonsoft.Json.Linq;

    internal partial class BpmnJsonImportPage
    {
        private bool CheckChoreographyParticipant(dynamic bpmnShape, dynamic parentShape)
        {
            // Any other shape returns false at the end, and nothing is changed.
            if (bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()] == StringDecoder.DecodedString253())
            {
                string choreoParticipant;
                if (((string)bpmnShape[StringDecoder.DecodedString223()][StringDecoder.DecodedString733()]).StartsWith(StringDecoder.DecodedString393()))
                {
                    choreoParticipant = StringDecoder.DecodedString393();
                }
                else if (((string)bpmnShape[StringDecoder.DecodedString223()][StringDecoder.DecodedString733()]).StartsWith(StringDecoder.DecodedString396()))
                {
                    choreoParticipant = StringDecoder.DecodedString396();
                }
                else
                {
                    // When neither prefix matches, the kind comes from position relative to the
                    // parent: with dx=10 and dy=40, dx is smaller and the first kind is chosen.
                    var distXBetweenShapes = Math.Abs((double)parentShape[StringDecoder.DecodedString214()][StringDecoder.DecodedString232()][StringDecoder.DecodedString235()] - (double)bpmnShape[StringDecoder.DecodedString214()][StringDecoder.DecodedString232()][StringDecoder.DecodedString235()]);

                    var distYBetweenShapes = Math.Abs((double)parentShape[StringDecoder.DecodedString214()][StringDecoder.DecodedString233()][StringDecoder.DecodedString235()] - (double)bpmnShape[StringDecoder.DecodedString214()][StringDecoder.DecodedString232()][StringDecoder.DecodedString235()]);

                    choreoParticipant = distXBetweenShapes < distYBetweenShapes ? StringDecoder.DecodedString393() : StringDecoder.DecodedString396();
                }

                // Each kind has its own counter cell on the parent shape, so the two kinds are
                // numbered separately.
                var choreoParticipantU = choreoParticipant == StringDecoder.DecodedString393() ? StringDecoder.DecodedString395() : StringDecoder.DecodedString398();

                Shape baseShape = (Shape)_bpmnToVisioShape[parentShape];

                // The counter formula must parse as a 16-bit integer. A stored "1" becomes 2, so
                // this participant fills the second numbered sub-shape of its kind, and successive
                // calls fill the sub-shapes in order.
                int propValorU = Convert.ToInt16(baseShape.Ext_GetCellFormulaU(choreoParticipantU));
                propValorU++;

                var formulaUPar = propValorU.ToString();

                // The counter is written back before the lookup, so it stays incremented even if
                // the lookup below throws.
                baseShape.Ext_GetCell(choreoParticipantU).FormulaU = StringDecoder.DecodedString185() + formulaUPar + StringDecoder.DecodedString185();

                Shape visioParticipantShape = null;
                foreach (Shape secondShape in baseShape.Shapes)
                {
                    // The sub-shape name is built from a prefix, the kind, a separator and the new
                    // count, so the parent's master must already hold that many participant
                    // sub-shapes.
                    if (secondShape.Name == StringDecoder.DecodedString392() + choreoParticipant + StringDecoder.DecodedString184() + formulaUPar)
                    {
                        visioParticipantShape = secondShape;
                        break;
                    }
                }

                if (visioParticipantShape == null)
                {
                    throw new Exception(StringDecoder.DecodedString734());
                }

                visioParticipantShape.Text = bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString212()];

                Cell pkFillForegroundT = visioParticipantShape.Ext_GetCell(StringDecoder.DecodedString255());
                pkFillForegroundT.FormulaU = bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString254()];

                if (bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString258()] != null &&
                    bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString258()][StringDecoder.DecodedString259()] == StringDecoder.DecodedString258())
                {
                    visioParticipantShape.Ext_GetCell(StringDecoder.DecodedString256()).FormulaU = StringDecoder.DecodedString257();
                }

                // In Visio, get_CellExistsU returns -1 when the cell exists, so this cell is set
                // only on shapes that have it.
                if (visioParticipantShape.get_CellExistsU(StringDecoder.DecodedString260(), (short)0) == -1)
                {
                    Cell p = visioParticipantShape.Ext_GetCell(StringDecoder.DecodedString260());
                    p.FormulaU = bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString261()];
                }

                // This stores the full JSON on the sub-shape, alongside the individual cells set
                // around it.
                visioParticipantShape.Ext_UpdateJsonShape((JObject)bpmnShape);

                Cell pkShapeText = visioParticipantShape.Ext_GetCell(StringDecoder.DecodedString171());
                pkShapeText.FormulaU = StringDecoder.DecodedString185() + bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString215()] + StringDecoder.DecodedString185();

                return true;
            }

            return false;
        }
    }
}
