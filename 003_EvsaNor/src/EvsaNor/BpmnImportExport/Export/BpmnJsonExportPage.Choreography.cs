/*
 * For a shape whose master name starts with the choreography-task type, replaces the stencil with
 * that type. It then writes choreography properties, the fill color and new bounds onto the JSON
 * that AddChildShapes built. Other shapes are left unchanged.
 */
using System;
using System.Drawing;
using System.Linq;
using EvsaNor.Models;
using EvsaNor.Utils;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvsaNor.BpmnImportExport.Export
{
    internal partial class BpmnJsonExportPage
    {
        private void SetChoreographyProperties(ShapeCached visioShape, dynamic jsonShape)
        {
            if (visioShape.MasterName.StartsWith(BpmnType.CHOREOGRAPHY_TASK))
            {
                jsonShape.stencil = new JObject();
                jsonShape.stencil.id = BpmnType.CHOREOGRAPHY_TASK;
                // The formula is lowercased and stripped of quotes before Convert.ToBoolean, so
                // both TRUE and "FALSE" parse; any other text throws FormatException.
                jsonShape.properties.isUnspecifiedMessage = Convert.ToBoolean(visioShape.OriginalShape.Ext_GetCell(ElementProperty.IsUnspecifiedML).FormulaU.ToLower().Replace("\"", ""));
                if (visioShape.OriginalShape.Ext_GetCell(ElementProperty.ParticipantRef).FormulaU == ShapeType.NoneParticipant)
                {
                    jsonShape.properties.participantRef = new JObject();
                    jsonShape.properties.participantRef.value = "participantRef";
                }
                if (visioShape.OriginalShape.Ext_IfCellExist(ElementProperty.LoopType))
                {
                    jsonShape.properties.looptype = visioShape.OriginalShape.Ext_GetCell(ElementProperty.LoopType).FormulaU.ToLower();
                }
                // Only a fill result in a parenthesised form is parsed. For example,
                // "RGB(255,128,0)" becomes "255,128,0" and then "#FF8000".
                if (visioShape.OriginalShape.Ext_GetCell(ElementProperty.FillFormat).get_ResultStr(0).Contains("("))
                {
                    var rgbFillColors = visioShape.OriginalShape.Ext_GetCell(ElementProperty.FillFormat).get_ResultStr(0)
                        .Replace("RGB", "")
                        .Replace("(", "")
                        .Replace(")", "")
                        .Replace("\"", "")
                        .Split(',');
                    var fillColor = Color.FromArgb(Convert.ToInt32(rgbFillColors[0]), Convert.ToInt32(rgbFillColors[1]), Convert.ToInt32(rgbFillColors[2]));
                    jsonShape.properties.bgColor = ColorTranslator.ToHtml(fillColor);
                }
                // x and y are the shape's left and bottom edges, each computed as the pin minus
                // the local pin.
                var x = visioShape.PropPinX - visioShape.PropLocPinX;
                var y = visioShape.PropPinY - visioShape.PropLocPinY;
                var width = visioShape.PropWidth;
                var height = visioShape.PropHeight;
                // Unlike GetBounds, this takes the height from the PageHeight cell of the shape's
                // Parent, read in inches, not from _maxHeight.
                double diagramHeight = ((Shape)visioShape.OriginalShape.Parent).Ext_GetCell(ElementProperty.PageHeight)[VisUnitCodes.visInches];

                // boundsWidth and boundsHeight hold the right and lower edges, not sizes. Example:
                // x 2, y 3.5, width 2, height 1 and diagram height 11 give 2, 6.5, 4 and 7.5,
                // which are written as 184, 598, 368 and 690.
                var boundsX = x;
                var boundsY = diagramHeight - y - height;
                var boundsWidth = x + width;
                var boundsHeight = diagramHeight - y;

                // bounds.upperLeft and bounds.lowerRight must already exist; AddChildShapes
                // creates them through GetBounds before this method runs.
                jsonShape.bounds.upperLeft.x = Math.Round(boundsX * 92, 0);
                jsonShape.bounds.upperLeft.y = Math.Round(boundsY * 92, 0);
                jsonShape.bounds.lowerRight.x = Math.Round(boundsWidth * 92, 0);
                jsonShape.bounds.lowerRight.y = Math.Round(boundsHeight * 92, 0);
            }
        }
    }
}
