/*
 * Links an imported shape to its parent through the same cell on both shapes, and only when the
 * Visio version is above 14. The child's cell gets a formula that names the parent's Visio id. The
 * parent's formula in that cell is then extended with the child's Visio id. A shape with no parent
 * gets a fixed formula instead. Both lookups go through the shared maps _bpmnToVisioId and
 * _bpmnToVisioShape, so the parent must already be imported and entered in both maps.
 */
using App.Text;
using EvsaNor.Utils;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.OleDb;
using System.Linq;
using System.Web;

namespace EvsaNor.BpmnImportExport.Import
{
    [System.Reflection.Obfuscation(Exclude = true)]
    partial class BpmnJsonImportPage
    {
        private void SetParentChildRelation(Shape newShape, dynamic bpmnShape, dynamic parentShape)
        {
            
            // The invariant culture makes a dotted version string parse the same in every locale.
            // At version 14 or below, nothing is written.
            if (double.Parse(VisioPage.Application.Version, System.Globalization.CultureInfo.InvariantCulture) > 14)
            {

                if (parentShape != null)
                {
                    // FormulaForceU writes the formula even when the child's cell is guarded.
                    newShape.Ext_GetCell(StringDecoder.DecodedString170()).FormulaForceU =
                        StringDecoder.ParentLaneFormulaPrefix() + _bpmnToVisioId[parentShape[StringDecoder.DecodedString215()][StringDecoder.DecodedString226()]] +
                        StringDecoder.FormulaSuffix();
                    // The parent's current formula is read back so that each child adds to what
                    // earlier children left, rather than overwriting it.
                    string laneColor = ((Shape)_bpmnToVisioShape[parentShape]).Ext_GetCell(StringDecoder.DecodedString170()).FormulaU;
                    // An empty or default formula means no child has been recorded yet, so the
                    // formula starts over with only this child's id.
                    if (string.IsNullOrEmpty(laneColor) || laneColor == StringDecoder.DefaultLaneFormula())
                    {
                        laneColor = StringDecoder.LaneFormulaPrefix() + _bpmnToVisioId[bpmnShape[StringDecoder.DecodedString215()][StringDecoder.DecodedString226()]] + StringDecoder.FormulaSuffix();
                    }
                    else if (laneColor.Contains(StringDecoder.LaneMarker()))
                    {
                        // The child's id is inserted right after the marker, so ids already placed
                        // there stay in the formula.
                        laneColor = laneColor.Replace(StringDecoder.LaneMarker(), StringDecoder.LaneMarker() + _bpmnToVisioId[bpmnShape[StringDecoder.DecodedString215()][StringDecoder.DecodedString226()]] + StringDecoder.LaneMarkerSuffix());
                    }
                    else
                    {
                        laneColor = laneColor.Replace(StringDecoder.LaneReplaceTarget(), StringDecoder.LaneReplacePrefix() + _bpmnToVisioId[bpmnShape[StringDecoder.DecodedString215()][StringDecoder.DecodedString226()]] + StringDecoder.FormulaSuffix());
                    }
                    ((Shape)_bpmnToVisioShape[parentShape]).Ext_GetCell(StringDecoder.DecodedString170()).FormulaU = laneColor;

                    
                }
                else
                {
                    // A shape with no parent gets the fixed formula, so its cell never refers to
                    // another shape.
                    newShape.Ext_GetCell(StringDecoder.DecodedString170()).FormulaForceU = StringDecoder.DecodedString110();
                }

            }
        }
    }
}
