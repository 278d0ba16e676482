/*
 * Fills the JSON of a connector shape. It finds the shapes glued to its begin and end, computes a
 * box around its end points, and turns the vertices of its first geometry section into waypoints.
 * It then sets incoming, outgoing, source and target to the glued shapes, or to the diagram id for
 * a loose end. Coordinates are scaled by 92 with y measured down from _maxHeight, except glued end
 * waypoints, which are offsets inside the glued shape.
 */
using Microsoft.Office.Interop.Visio;
using System;
using EvsaNor.Models;
using Newtonsoft.Json.Linq;

namespace EvsaNor.BpmnImportExport.Export
{
    internal partial class BpmnJsonExportPage
    {
        private void SetFlowProperties(ShapeCached visioShape, string pageName, dynamic jsonShape)
        {
            jsonShape.waypoints = new JArray();
            ShapeCached beginshape = null;
            ShapeCached endshape = null;
            if (visioShape.OriginalShape.Connects != null)
            {
                // A connect from the BeginX cell marks the begin shape and one from EndX marks the
                // end shape. If several match, the last one wins.
                foreach (Microsoft.Office.Interop.Visio.Connect con in visioShape.OriginalShape.Connects)
                {
                    if (con.FromCell != null && con.FromCell.Name == "BeginX")
                    {
                        beginshape = this.GetShapeByNameU(pageName, con.ToSheet.NameU);
                    }
                    else if (con.FromCell != null && con.FromCell.Name == "EndX")
                    {
                        endshape = this.GetShapeByNameU(pageName, con.ToSheet.NameU);
                    }
                }
            }
            var beginPinX = visioShape.PropBeginX;
            var beginPinY = visioShape.PropBeginY;
            var endPinX = visioShape.PropEndX;
            var endPinY = visioShape.PropEndY;
            var beginPointX = beginPinX * 92d;
            var beginPointY = (_maxHeight.Value - beginPinY) * 92d;
            var endPointX = endPinX * 92d;
            var endPointY = (_maxHeight.Value - endPinY) * 92d;
            dynamic boundsJObject = new JObject();
            boundsJObject.upperLeft = new JObject();
            boundsJObject.lowerRight = new JObject();
            // Example: begin (1, 9), end (4, 7) and _maxHeight 10 give the points (92, 92) and
            // (368, 276). The box takes the smaller value of each pair as upperLeft and the larger
            // as lowerRight.
            boundsJObject.upperLeft.x = (beginPointX < endPointX) ? beginPointX : endPointX;
            boundsJObject.upperLeft.y = (beginPointY < endPointY) ? beginPointY : endPointY;
            boundsJObject.lowerRight.x = (beginPointX < endPointX) ? endPointX : beginPointX;
            boundsJObject.lowerRight.y = (beginPointY < endPointY) ? endPointY : beginPointY;

            short pointCount = 0;
            // Counts vertex rows 1 to 12, stopping at the first row after row 2 whose X and Y are
            // both 0; rows 1 and 2 always count. Example: rows 1 to 3 set and row 4 at (0, 0) give
            // pointCount 3.
            for (short row = 1; row < 13; row++)
            {
                double vertexX = visioShape.OriginalShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, row, (short)VisCellIndices.visX][VisUnitCodes.visInches];
                double vertexY = visioShape.OriginalShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, row, (short)VisCellIndices.visY][VisUnitCodes.visInches];
                if (row > 2 && vertexX == 0d && vertexY == 0d)
                {
                    break;
                }
                pointCount = row;
            }
            boundsJObject.upperLeft.x = Math.Round(boundsJObject.upperLeft.x.Value);
            boundsJObject.upperLeft.y = Math.Round(boundsJObject.upperLeft.y.Value);
            boundsJObject.lowerRight.x = Math.Round(boundsJObject.lowerRight.x.Value);
            boundsJObject.lowerRight.y = Math.Round(boundsJObject.lowerRight.y.Value);
            jsonShape.bounds = boundsJObject;

            double beginX = 0, beginY = 0, endX = 0, endY = 0;
            if (beginshape != null)
            {
                // Left and top edges of the glued shape, from its pin and half its size.
                beginX = beginshape.PropPinX - (beginshape.PropWidth / 2);
                beginY = beginshape.PropPinY + (beginshape.PropHeight / 2);
            }
            if (endshape != null)
            {
                endX = endshape.PropPinX - (endshape.PropWidth / 2);
                endY = endshape.PropPinY + (endshape.PropHeight / 2);
            }
            // The vertex at visRowVertex is the local origin: an inner waypoint's page position is
            // the begin point plus its vertex's offset from this one.
            double beginXPoint = visioShape.OriginalShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, (short)VisRowIndices.visRowVertex, (short)VisCellIndices.visX][VisUnitCodes.visInches];
            double beginYPoint = visioShape.OriginalShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, (short)VisRowIndices.visRowVertex, (short)VisCellIndices.visY][VisUnitCodes.visInches];

            for (short index = 0; index < pointCount; index++)
            {
                dynamic WaypointJObject = new JObject();
                // A glued end is written as an offset from the glued shape's left and top edges.
                // Example: begin (2, 5) on a shape with left 1.5 and top 5.5 gives (46, 46).
                if (index == 0 && beginshape != null)
                {
                    WaypointJObject.x = Math.Round((beginPinX - beginX) * 92d);
                    WaypointJObject.y = Math.Round((beginY - beginPinY) * 92d);
                }
                else if (index == pointCount - 1 && endshape != null)
                {
                    WaypointJObject.x = Math.Round((endPinX - endX) * 92d);
                    WaypointJObject.y = Math.Round((endY - endPinY) * 92d);
                }
                else
                {
                    // Waypoint index reads vertex row index + 1. Example: begin (1, 9), origin
                    // vertex (0, 0), row vertex (1.5, -1) and _maxHeight 10 give the page point
                    // (2.5, 8), which is written as 230 and 184.
                    double pointX = beginPinX - beginXPoint + visioShape.OriginalShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, (short)(index + 1), (short)VisCellIndices.visX][VisUnitCodes.visInches];
                    double pointY = beginPinY - beginYPoint + visioShape.OriginalShape.CellsSRC[(short)VisSectionIndices.visSectionFirstComponent, (short)(index + 1), (short)VisCellIndices.visY][VisUnitCodes.visInches];
                    WaypointJObject.x = Math.Round(pointX * 92d);
                    WaypointJObject.y = Math.Round((_maxHeight.Value - pointY) * 92d);
                }
                jsonShape.waypoints.Add(WaypointJObject);
            }

            // incoming and outgoing each hold exactly one object.
            jsonShape.incoming = new JArray();
            jsonShape.incoming.Add(new JObject());
            jsonShape.outgoing = new JArray();
            jsonShape.outgoing.Add(new JObject());
            jsonShape.source = new JObject();
            jsonShape.target = new JObject();

            if (beginshape != null)
            {
                jsonShape.incoming[0].resourceId = beginshape.Id;
                jsonShape.source.resourceId = beginshape.Id;
            }
            else
            {
                // A loose begin points at the diagram id, and a loose end does the same below.
                jsonShape.incoming[0].resourceId = _jsonDiagram.id;
                jsonShape.source.resourceId = _jsonDiagram.id;
            }

            if (endshape != null)
            {
                jsonShape.outgoing[0].resourceId = endshape.Id;
                jsonShape.target.resourceId = endshape.Id;
                // Returning here only skips the diagram-id fallback for the end.
                return;
            }
            jsonShape.outgoing[0].resourceId = _jsonDiagram.id;
            jsonShape.target.resourceId = _jsonDiagram.id;
        }
    }
}
