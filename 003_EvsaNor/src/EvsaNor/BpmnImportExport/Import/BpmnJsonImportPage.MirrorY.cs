/*
 * Reflects every vertical coordinate in the JSON diagram across _maxHeight. It starts at the page
 * and recurses through each item's Elements, flipping positions, label positions and, for flow
 * element types, waypoints.
 */
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        private void MirrorY(dynamic shape = null)
        {
            dynamic listElems;
            if (shape != null)
            {
                listElems = shape.Elements;
            }
            else
            {
                // With no shape given, the page itself is wrapped in a list, so the same loop
                // flips the page and then recurses into its elements.
                listElems = new List<object>();
                listElems.Add(JsonPage);
            }

            // A missing Elements collection ends the recursion at leaf items.
            if (listElems == null) return;

            foreach (var item in listElems)
            {
                // With _maxHeight 800, a Y of 100 becomes 700. Running the flip twice restores the
                // original values.
                item.Geometry.Position.Y = _maxHeight.Value - item.Geometry.Position.Y.Value;
                item.Geometry.LabelPosition.Y = _maxHeight.Value - Convert.ToDouble(item.Geometry.LabelPosition.Y.Value);

                if (BpmnJsonHelper.BpmnFlowElements.Contains((string)item.Data.Type) && item.Waypoints != null)
                {
                    for (var i = 0; i < item.Waypoints.Count; i++)
                    {
                        item.Waypoints[i].Y = _maxHeight.Value - item.Waypoints[i].Y.Value;
                    }
                }

                // The recursion comes after the parent's own coordinates are flipped.
                MirrorY(item);
            }
        }
    }
}
