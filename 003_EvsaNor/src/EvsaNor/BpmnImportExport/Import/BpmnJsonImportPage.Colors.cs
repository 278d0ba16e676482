/*
 * Copies color settings from a dynamic BPMN JSON shape onto cells of a Visio shape. One nested
 * object is read from the JSON shape, and three of its entries are each checked for null and for a
 * sentinel string. Each entry that passes has a nested value converted by ParseColor and written
 * into a ShapeSheet cell. For one master, matching subshapes also get the first color. For types
 * listed in BpmnJsonHelper.BpmnFlowElements, the second color is spliced into the existing formula
 * instead of replacing it.
 */
using System.Linq;
using Microsoft.Office.Interop.Visio;
using App.Text;
using EvsaNor.Utils;

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        private void SetColorProperties(Shape newShape, dynamic bpmnShape)
        {
            // If the nested object is absent, the method leaves the shape unchanged.
            if (bpmnShape[StringDecoder.DecodedString213()] != null)
            {
                // Both tests apply to the dynamic value, so an entry that is missing and one equal
                // to the sentinel are both skipped.
                if (bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString247()] != null && bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString247()] != StringDecoder.DecodedString721())
                {
                    var fillCell = VisioExtensionMethods.Ext_GetCell(newShape, StringDecoder.DecodedString187());
                    fillCell.FormulaU = this.ParseColor(bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString247()][StringDecoder.DecodedString226()]);
                    if (VisioExtensionMethods.Ext_GetMasterName(newShape) == StringDecoder.DecodedString424())
                    {
                        // Only the direct children in newShape.Shapes are visited, and every child
                        // whose Name matches exactly is recolored.
                        foreach (Shape shape in newShape.Shapes)
                        {
                            if (shape.Name == StringDecoder.DecodedString723())
                            {
                                var cell = VisioExtensionMethods.Ext_GetCell(shape, StringDecoder.DecodedString187());
                                // FormulaForceU writes the formula even if the cell is guarded, so
                                // the subshape's own protection doesn't block the color.
                                cell.FormulaForceU = this.ParseColor(bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString247()][StringDecoder.DecodedString226()]);
                                VisioExtensionMethods.Ext_GetCell(shape, StringDecoder.DecodedString208()).FormulaForceU = StringDecoder.DecodedString96();
                            }
                        }
                    }

                    // The same parsed color also goes into a second cell on the top-level shape,
                    // whichever master it uses.
                    var backgroundCell = VisioExtensionMethods.Ext_GetCell(newShape, StringDecoder.DecodedString190());
                    backgroundCell.FormulaU = this.ParseColor(bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString247()][StringDecoder.DecodedString226()]);
                }

                if (bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString249()] != null && bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString249()] != StringDecoder.DecodedString724())
                {
                    // The shape's type is read from a different nested object and cast to string
                    // before the membership test.
                    if (BpmnJsonHelper.BpmnFlowElements.Contains((string) bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()]))
                    {
                        var cell = VisioExtensionMethods.Ext_GetCell(newShape, StringDecoder.DecodedString188());
                        // Outer quote characters are stripped before the placeholder is replaced.
                        // For example, a formula '"abc"' loses nothing to Trim('"'), and
                        // Trim('\'') then yields "abc".
                        cell.FormulaForceU = VisioExtensionMethods.Ext_GetCell(newShape, StringDecoder.DecodedString188()).FormulaU.Trim('"').Trim('\'').Replace(StringDecoder.DecodedString561(), this.ParseColor(bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString249()][StringDecoder.DecodedString226()]));
                    }
                    else
                    {
                        var cell = VisioExtensionMethods.Ext_GetCell(newShape, StringDecoder.DecodedString188());
                        // For any other type, the parsed color replaces the whole formula.
                        cell.FormulaForceU = this.ParseColor(bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString249()][StringDecoder.DecodedString226()]);
                    }
                }

                if (bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString248()] != null && bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString248()] != StringDecoder.DecodedString724())
                {
                    var cell = VisioExtensionMethods.Ext_GetCell(newShape, StringDecoder.DecodedString189());
                    cell.FormulaU = this.ParseColor(bpmnShape[StringDecoder.DecodedString213()][StringDecoder.DecodedString248()][StringDecoder.DecodedString226()]);
                }
            }
        }
    }
}
