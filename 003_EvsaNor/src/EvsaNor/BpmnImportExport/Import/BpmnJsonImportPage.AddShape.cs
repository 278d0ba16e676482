/*
 * Turns one parsed BPMN JSON node into a dropped Visio shape, then walks the node's child nodes
 * recursively. It picks a master through DynamicMasterMapping and drops the shape at the position
 * from BpmnJsonHelper.GetPositions. It records the node in _bpmnToVisioId and _bpmnToVisioShape,
 * then passes the shape through a fixed series of Set helpers. Some of those helpers look up other
 * nodes in these two maps, so a link can be resolved only when its other end was added earlier.
 */
using System;
using App.Text;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Models;
using System.Windows.Forms;
using EvsaNor.Forms;
using System.Linq;
using EvsaNor.Utils;
using VisioExtensionMethods = EvsaNor.Utils.VisioExtensionMethods;
using System.Web;
using Newtonsoft.Json.Linq;
using ActiveXHosts;

using IVisio = Microsoft.Office.Interop.Visio;


namespace EvsaNor.BpmnImportExport.Import
{
    partial class BpmnJsonImportPage
    {
        void AddShapeToDocument(dynamic bpmnShape, dynamic parentShape = null)
        {
            // Progress advances by one step per node, and the message shows the node's nested type
            // value and its name.
            _progress.ProgressHappened(1, "Adding: " + bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()] + " - " + bpmnShape.properties.name);

            // When CheckChoreographyParticipant returns true, the node gets no shape and no map
            // entries, and its children are not visited.
            if (CheckChoreographyParticipant(bpmnShape, parentShape))
            {
                return;
            }

            var visioShapePosition = (VisioShapePosition) BpmnJsonHelper.GetPositions(bpmnShape);
            var masterMapping = DynamicMasterMapping.Instance().GetMapByBpmnShape(bpmnShape);
            // Only the first master id of the mapping is used.
            string boundariesVisioMasterName = masterMapping.VisioMasterIds[0];

            Masters visioMasters;
            Master visioMaster;
            try
            {
                visioMasters = Stencil.Masters;
                // The admin master is taken from the active document's masters instead of from the
                // stencil.
                if (boundariesVisioMasterName == Properties.Resources.MasterNameBmAdmin)
                    visioMasters = VisioPage.Application.ActiveDocument.Masters;
                visioMaster = visioMasters[boundariesVisioMasterName];
            }
            catch (Exception)
            {
                // Any failure of the lookup, including an unknown master name, is rethrown as a
                // plain Exception that names the node's type.
                throw new Exception("Couldn't find the visio shape for node " + bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()]);
            }

            var shape = VisioPage.Drop(visioMaster, visioShapePosition.X, visioShapePosition.Y);

            //stash our mapping from bpmn id to the newly added shape becuase we need this later when adding connections

            _bpmnToVisioId.Add(bpmnShape.id.Value, shape.NameID);
            
            // The JSON node object itself is the key. SetCommentProperties and
            // SetOnTheLineRelation later use it to find this shape.
            _bpmnToVisioShape.Add(bpmnShape, shape);

            // Mapping-specific cell values are written before the node's JSON is stored on the
            // shape by Ext_UpdateJsonShape.
            masterMapping.SetVisioShapesProps(shape, bpmnShape);
            //set any properties
            shape.Ext_UpdateJsonShape((JObject) bpmnShape);

            // Shapes from the admin master keep their dropped text and size.
            if (boundariesVisioMasterName != Properties.Resources.MasterNameBmAdmin)
            {
                // Visio does not respect the stored size when dropping, so set it explicitly
                if (!String.IsNullOrWhiteSpace((string) bpmnShape.properties.name))
                {
                    // Escaped line breaks in the name become real ones.
                    shape.Text = FixLineFeedForVisio(bpmnShape.properties.name);
                }

                // Width and height are forced in inches from the positions computed for the node.
                shape.Ext_GetCell("Width").set_ResultForce(VisUnitCodes.visInches, visioShapePosition.Width);
                shape.Ext_GetCell("Height").set_ResultForce(VisUnitCodes.visInches, visioShapePosition.Height);
            }

            // event nodes take their text from the label
            if (boundariesVisioMasterName == Properties.Resources.MasterNameEvents)
            {
                // For the events master, a non-blank label overwrites the name text set above.
                if (!String.IsNullOrWhiteSpace((string) bpmnShape.properties.label))
                {
                    shape.Text = FixLineFeedForVisio(bpmnShape.properties.label);
                }
            }

            string bpmnId = bpmnShape.id.ToString();
            // Quotes are doubled to escape the id inside a Visio string formula, so an id a"b
            // becomes the formula "a""b".
            shape.Ext_GetCell("User.BpmnId").FormulaU = "\"" + bpmnId.Replace("\"", "\"\"") + "\"";

            // The helpers run in this order on every dropped node. Each shown helper first tests
            // its own condition and leaves the shape unchanged when the test fails.
            SetParentChildRelation(shape, bpmnShape, parentShape);
            SetGroupText(shape, bpmnShape);
            SetColorProperties(shape, bpmnShape);
            SetFlowProperties(shape, bpmnShape);
            SetChoreographyProperties(shape, bpmnShape);
            SetOnTheLineRelation(shape, bpmnShape);
            SetSubProcessProperties(shape, bpmnShape);
            SetCommentProperties(shape, bpmnShape);
            SetAttachIcon(shape, bpmnShape);

            //cool now go through the children and add them
            if (bpmnShape.childShapes != null && bpmnShape.childShapes.Count > 0)
            {
                foreach (var child in bpmnShape.childShapes)
                {
                    // The JSON node is passed as parentShape, not the Visio shape, so each child
                    // is dropped after its parent.
                    AddShapeToDocument(child, bpmnShape);
                }
            }
        }
    }
}
