/*
 * Turns a dropped link into a flow cell record. It starts from a fresh flow template, gives the
 * cell a new edge id, and copies the tooltip. It resolves the ids of the source and target shapes
 * through GetCellId, then copies both end-point coordinates.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EvsaNor;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using EvsaNor.Util;
using System.Xml.Serialization;
using System.Web;
using EvsaNor.CustomExceptions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using EvsaNor.Util.VisioCore;
using EvsaNor.Controllers.Common;
using EvsaNor.Models;

#pragma warning disable 1591

namespace EvsaNor.Accelerators
{
    [Obfuscation(Exclude = true)]
    partial class DropAccelerator
    {
        #region Private Methods

        [Obfuscation(Exclude = true)]
        private Object GetProperLinkJson(dynamic link)
        {
            // The template must already carry a value object, because the tooltip is written into
            // it below.
            dynamic mxCell = DynamicJsonDiagram.GetNewFlow();
            //Add required properties to link
            #region Add required properties to link
            mxCell.id = "edge-" + Guid.NewGuid();
            mxCell.children = new JArray();
            mxCell.value.tooltip = link.tooltip;

            mxCell.source = new JObject();
            // The dynamic source is turned into text before GetCellId looks up the cell id.
            mxCell.source.id = GetCellId(link.source.ToString());

            mxCell.target = new JObject();
            mxCell.target.id = GetCellId(link.target.ToString());

            //Geometry
            mxCell.geometry = new JObject();
            // Both point objects are created first, because setting x or y on a missing child
            // would fail at runtime.
            mxCell.geometry.sourcePoint = new JObject();
            mxCell.geometry.targetPoint = new JObject();

            // Coordinates are copied as given, with no conversion.
            mxCell.geometry.sourcePoint.x = link.sourcePosition.x;
            mxCell.geometry.sourcePoint.y = link.sourcePosition.y;
            mxCell.geometry.targetPoint.x = link.targetPosition.x;
            mxCell.geometry.targetPoint.y = link.targetPosition.y;
            #endregion

            // Returned as Object, so callers need a cast or dynamic to reach its members.
            return mxCell;
        }
        #endregion
    }
}
