/*
 * Helpers of the page export. GetBounds turns a cached shape's pin and size into a JSON box scaled
 * by 92, with y measured down from _maxHeight. The two color methods turn a Visio color, given
 * either as RGB strings or as an index into the document's color table, into an HTML color string.
 */
using System;
using EvsaNor.Models;
using Newtonsoft.Json.Linq;
using IVisio = Microsoft.Office.Interop.Visio;
using System.Drawing;



namespace EvsaNor.BpmnImportExport.Export
{
    internal partial class BpmnJsonExportPage
    {
        /// <summary>
        /// Example: PinX 2, PinY 3, width and height 1 and _maxHeight 10 give the corners (1.5,
        /// 6.5) and (2.5, 7.5), which are written as 138, 598, 230 and 690.
        /// </summary>
        private object GetBounds(ShapeCached visioShape)
        {
            dynamic bound = new JObject();
            bound.upperLeft = new JObject();
            bound.lowerRight = new JObject();

            var x = visioShape.PropPinX - visioShape.PropWidth / 2;
            var y = (_maxHeight.Value - visioShape.PropPinY) - visioShape.PropHeight / 2;
            var x2 = visioShape.PropPinX + visioShape.PropWidth / 2;
            var y2 = (_maxHeight.Value - visioShape.PropPinY) + visioShape.PropHeight / 2;

            bound.upperLeft.x = Math.Round(x * 92);
            bound.upperLeft.y = Math.Round(y * 92);
            bound.lowerRight.x = Math.Round(x2 * 92);
            bound.lowerRight.y = Math.Round(y2 * 92);
            return bound;
        }
        /// <summary>
        /// Needs at least three numeric strings. {"255","128","0"} gives "#FF8000". Surrounding
        /// spaces still parse, but a value outside 0 to 255 throws.
        /// </summary>
        private string RgbToBpmnColor(string[] rgb)
        {
            var color = Color.FromArgb(Convert.ToInt32(rgb[0]), Convert.ToInt32(rgb[1]), Convert.ToInt32(rgb[2]));
            return ColorTranslator.ToHtml(color);
        }

        private string VisioToBpmnColor(int colorId, IVisio.Document document)
        {
            var color = document.Colors[colorId];
            var rgb = Color.FromArgb(color.Red, color.Green, color.Blue);
            return ColorTranslator.ToHtml(rgb);
        }
    }
}
