/*
 * Styles two kinds of node after they are dropped. Comment nodes are pinned to the Visio shape of
 * their first outgoing target. Nodes of the three choreography kinds get a doubled border and left
 * margin.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using App.Text;
using EvsaNor.Properties;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;

namespace EvsaNor.BpmnImportExport.Import
{
    partial class BpmnJsonImportPage
    {
        private void SetCommentProperties(Shape visioShape, dynamic bpmnShape)
        {
            var documentation = bpmnShape.properties.documentation;
            // Only the first outgoing reference is followed.
            if (documentation == StringDecoder.DecodedString250() && bpmnShape.outgoing != null && ((JArray) bpmnShape.outgoing)[0] != null)
            {
                dynamic firstOutgoing = ((JArray) bpmnShape.outgoing)[0];
                var targetShape = BpmnJsonHelper.GetShapeByResourceId(JsonPage, firstOutgoing.value.ToString());
                // The comment is pinned only when the target node already has a shape, that is,
                // when it was added before this comment.
                if (_bpmnToVisioShape.ContainsKey(targetShape))
                {
                    VisioCommentManager.Instance.PinCommentToShapePoint(
                          (Shape)( _bpmnToVisioShape[targetShape]),
                        visioShape);
                }
            }
        }
        private void SetChoreographyProperties(Shape visioShape, dynamic bpmnShape)
        {
            var flows = new string[]
            {
                Resources.Choreography_Conversation,
                Resources.Choreography_Task,
                Resources.Choreography_Subprocess
            };
            // The kind is read from properties.documentation.eventType. Any other value leaves
            // both cells unchanged.
            if (flows.Contains((string)bpmnShape.properties.documentation.eventType))
            {
                visioShape.Ext_GetCell(Resources.cellBorder).FormulaU = Resources.borderSizeDouble;
                visioShape.Ext_GetCell(Resources.CellLeftMargin).FormulaU = Resources.borderSizeDouble;
            }
        }
    }
}
