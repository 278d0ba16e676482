/*
 * Sets up the Visio line for a BPMN flow node whose bizType is listed in
 * BpmnJsonHelper.BpmnFlowElements. _autoLinePositioning chooses between tying the geometry to
 * another sheet by formula and drawing the path from the node's diwaypoint list. In both modes
 * each end is tied by formula to the connection control of its source or target shape. That
 * happens only when AddShapeToDocument has already recorded that shape in _bpmnToVisioId.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using System.Web;
using EvsaNor.Utils;

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        private void SetFlowProperties(Shape newShape, dynamic bpmnShape)
        {
            string[] flowElements = Utils.BpmnJsonHelper.BpmnFlowElements;

            // Nodes whose bizType is not a flow type leave the method without changes.
            if (flowElements.Contains((string)bpmnShape.properties.bizType))
            {
                // In auto mode no waypoints are read, and the geometry follows another sheet by
                // formula.
                if (_autoLinePositioning)
                {
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Geometry1.X1").FormulaU = "Sheet.2!Geometry1.X1";
                }

                if (!_autoLinePositioning)
                {
                    // In manual mode the begin and end points are zeroed first, and the geometry
                    // rows written below carry the path.
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "BeginX").set_ResultForce(VisUnitCodes.visInches, 0);
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "BeginY").set_ResultForce(VisUnitCodes.visInches, 0);
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "EndX").set_ResultForce(VisUnitCodes.visInches, 0);
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "EndY").set_ResultForce(VisUnitCodes.visInches, 0);
                }

                // The source's NameID is spliced into the formula, so the source node must have
                // been dropped before this flow.
                if (bpmnShape.oldFlowSourceRef != null && _bpmnToVisioId.ContainsKey(bpmnShape.oldFlowSourceRef.refElement.id))
                {
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Connections.X1").FormulaU = "INDEX(220, Sheet." + _bpmnToVisioId[bpmnShape.oldFlowSourceRef.refElement.id] + "!CONTROLS_ROW_IN_OUT.X)";
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "BeginArrow").FormulaU = "INDEX(1 + (1 * GUARD(BPMN_END_EVENT_TYPE_ERROR)), GUARD(Controls.Row_Arrow.X))";
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "BeginArrowSize").FormulaU = "INDEX(1 + (1 * GUARD(BPMN_END_EVENT_TYPE_ERROR)), GUARD(Controls.Row_Arrow.X))";
                }

                // The same tie as for the source, but for the end point and the end arrow cells.
                if (bpmnShape.oldFlowTargetRef != null && _bpmnToVisioId.ContainsKey(bpmnShape.oldFlowTargetRef.refElement.id))
                {
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Connections.X2").FormulaU = "INDEX(220, Sheet." + _bpmnToVisioId[bpmnShape.oldFlowTargetRef.refElement.id] + "!CONTROLS_ROW_IN_OUT.X)";
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "EndArrow").FormulaU = "INDEX(1 + (1 * GUARD(BPMN_START_EVENT_TYPE_ERROR)), GUARD(Controls.Row_EndArrow.X))";
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "EndArrowSize").FormulaU = "INDEX(1 + (1 * GUARD(BPMN_START_EVENT_TYPE_ERROR)), GUARD(Controls.Row_EndArrow.X))";
                }

                if (!_autoLinePositioning)
                {
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "EndTrigger").FormulaU = "_XFTRIGEXT(THEMEGUARD(_WALKPREF(PAGEPROP.VisGGroupAllow,_WALKGLUE(EVENTDBLCLICK()))))";
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Geometry1.X1").FormulaU = "Geometry1.X2";
                    Double x1 = 0;
                    Double y1 = 0;
                    Double tmpX = 0;
                    Double tmpY = 0;
                    // Each waypoint fills one geometry row, starting at row 1. Rows beyond 2 are
                    // added as LineTo rows, so 4 waypoints add rows 3 and 4.
                    for (short i = 0; i < Convert.ToInt16(bpmnShape.diwaypoint.Count); i++)
                    {
                        var nwrowNum = Convert.ToInt16(i + 1);
                        if (nwrowNum > 2)
                        {
                            newShape.AddRow((short)VisSectionIndices.visSectionFirstComponent, nwrowNum, (short)VisRowTags.visTagLineTo);
                        }
                        // Coordinates are divided by 92 and written in inches, so an x of 184
                        // becomes 2.
                        Double pointX = (Double)(bpmnShape.diwaypoint[i].x) / 92d;
                        Double pointY = (Double)(bpmnShape.diwaypoint[i].y) / 92d;
                        newShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, nwrowNum, 0].set_ResultForce(VisUnitCodes.visInches, pointX);
                        newShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, nwrowNum, 1].set_ResultForce(VisUnitCodes.visInches, pointY);

                        // tmpX and tmpY hold the previous point, seeded with the first point.
                        if (i == 0)
                        {
                            tmpX = pointX;
                            tmpY = pointY;
                        }
                        // Count/2 uses integer division. With 4 waypoints, at i = 2 the midpoint
                        // of points 1 and 2 is taken. With 1 waypoint, i = 0 gives the point
                        // itself.
                        if (i == Convert.ToInt32(bpmnShape.diwaypoint.Count / 2))
                        {
                            x1 = (pointX + tmpX) / 2;
                            y1 = (pointY + tmpY) / 2;
                        }
                        tmpX = pointX;
                        tmpY = pointY;
                    }
                    // The midpoint goes to X1, Y1 and the second control row. With no waypoints
                    // all four stay 0.
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "X1").set_ResultForce(VisUnitCodes.visInches, x1);
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Y1").set_ResultForce(VisUnitCodes.visInches, y1);
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Control.Row_2.X").set_ResultForce(VisUnitCodes.visInches, x1);
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "Control.Row_2.Y").set_ResultForce(VisUnitCodes.visInches, y1);
                    // EndTrigger is replaced only after the points are placed, overwriting the
                    // formula set at the start of this block.
                    Utils.VisioExtensionMethods.Ext_GetCell(newShape, "EndTrigger").FormulaU = "Geometry1.X2";
                }
            }
        }
    }
}
