/*
 * Second pass and decoration steps of the page export. SetOutgoingAttached copies the ids gathered
 * in each wrapper's OutgoingIdForAttach into the outgoing arrays of the finished JSON page, so it
 * finds ids only after AddChildShapes has run over the whole tree. SetColorProperties turns RGB
 * fill, line and border results into HTML colors. SetCommentProperties points a Postit comment at
 * the shape it is pinned to and refreshes its related element.
 */
#region

using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EvsaNor.API;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvsaNor.BpmnImportExport.BpmnImportExport;

#endregion

namespace EvsaNor.BpmnImportExport.Export
{
    [Obfuscation(Exclude = true)]
    internal partial class BpmnJsonExportPage
    {
        /// <summary>
        /// Each id becomes {ref: id} in the outgoing array of the JSON shape whose resource id is
        /// this wrapper's shape id. That array was created by AddChildShapes or SetFlowProperties.
        /// Children are then handled the same way.
        /// </summary>
        private void SetOutgoingAttached(VisioShapeExportWrapper visioShape, dynamic jsonPage)
        {
            foreach (var id in visioShape.OutgoingIdForAttach)
            {
                dynamic connection = new JObject();
                connection.@ref = id;
                dynamic jsonRelation = BpmnJsonHelper.GetShapeByResourceId(jsonPage, visioShape.VisioShape.Id);
                jsonRelation.@outgoing.Add(connection);
            }

            visioShape.Childs.ForEach(child => SetOutgoingAttached(child, jsonPage));
        }

        private void SetColorProperties(ShapeCached shapeCached, dynamic jsonShape)
        {
            // Results are read in the current culture. Only a value containing RGB is parsed, so
            // any other form leaves fillcolor, bordercolor or fontcolor unset.
            string strColorArr = shapeCached.OriginalShape.Ext_GetCell("FillForegnd").ResultStr[CultureInfo.CurrentCulture];
            if (strColorArr.Contains("RGB"))
            {
                string[] colorForeStr = strColorArr.Replace("RGB", "").Replace("(", "").Replace(")", "").Split(',');
                jsonShape.fillcolor = RgbToBpmnColor(colorForeStr);
            }

            string strBorderColorArr = shapeCached.OriginalShape.Ext_GetCell("LineColor").ResultStr[CultureInfo.CurrentCulture];
            if (strBorderColorArr.Contains("RGB"))
            {
                string[] borderColorStr = strBorderColorArr.Replace("RGB", "").Replace("(", "").Replace(")", "").Split(',');
                jsonShape.bordercolor = RgbToBpmnColor(borderColorStr);
            }

            string colorTextArr = shapeCached.OriginalShape.Ext_GetCell("BorderForegnd").ResultStr[CultureInfo.CurrentCulture];
            if (colorTextArr.Contains("RGB"))
            {
                string[] colorTextStr = colorTextArr.Replace("RGB", "").Replace("(", "").Replace(")", "").Split(',');
                jsonShape.fontcolor = RgbToBpmnColor(colorTextStr);
            }
        }

        private void SetCommentProperties(ShapeCached visioShape, dynamic jsonShape)
        {
            if (visioShape.MasterName == "Postit")//for Comment
            {
                var commentShapeLink = VisioCommentManager.Instance.GetShapeThatCommentPinnedTo(visioShape.OriginalShape);
                if (commentShapeLink != null)
                {
                    // The pinned shape is looked up by its NameU on the comment's own page.
                    ShapeCached pinnedToShape = GetShapeByNameU(visioShape.PageName, commentShapeLink);
                    if (pinnedToShape == null)
                    {
                        VisioGarlatorServiceClient.Instance.Configuration.Trace("ERROR! RelatedPageName = "+ visioShape.PageName + "; pinnedToShape == null; pinnedToShape = "+ commentShapeLink);
                        // This early return also skips UpdateRelatedBpmnElement below.
                        return;
                    }
                    var pinnedShapeId = pinnedToShape.Id;
                    if (jsonShape.relations == null)
                    {
                        jsonShape.relations = new JArray();
                    }

                    // Only the first relation is used. An empty array gets one object, and an
                    // existing first relation has its ref overwritten.
                    if (((JArray)jsonShape.relations).Count < 1)
                    {
                        ((JArray)jsonShape.relations).Add(new JObject());
                    }

                    ((dynamic)((JArray)jsonShape.relations)[0]).@ref = pinnedShapeId;
                }

                // Runs for every Postit, linked or not, unless the lookup above failed.
                VisioCommentManager.Instance.UpdateRelatedBpmnElement(visioShape.OriginalShape);
            }
        }
    }
}
