/*
 * Builds the JSON for one wrapped shape and, by recursion, for its whole subtree. The BPMN mapping
 * supplies the stencil id, the Set steps fill in flows, choreography, colors, sub-processes,
 * comments and groups, and the result is appended to the caller's childShapes array. A non-flow
 * shape that sits on a line gets that line as its outgoing reference. It also records its own id
 * in the line's wrapper, which SetOutgoingAttached reads later.
 */
using ActiveXHosts;
using EvsaNor.BpmnImportExport.BpmnImportExport;
using EvsaNor.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using EvsaNor.Utils;
using EvsaNor.BpmnImportExport.Container;
using EvsaNor.BpmnImportExport.Mapper;
using EvsaNor.BpmnImportExport.Import;

namespace EvsaNor.BpmnImportExport.Export
{
    internal partial class BpmnJsonExportPage
    {
        private void AddChildShapes(VisioShapeExportWrapper shape, dynamic childShapes, string pageName)
        {
            ShapeCached cachedShape = shape.VisioShape;
            dynamic metadata = cachedShape.JsonShape;
            metadata.stencil = new JObject();
            BpmnStencilToVisioMasterMap elem;

            try
            {
                // A shape with no BPMN mapping raises IsNotBpmnShape, and that shape and its whole
                // subtree are left out of the export.
                elem = DynamicMasterMapping.Instance().GetMapByShape(cachedShape);
            }
            catch (IsNotBpmnShape e)
            {
                return;
            }

            // Only the first stencil id of the mapping is used, and SetChoreographyProperties may
            // replace it later.
            metadata.stencil.id = elem.BpmnStencilIds[0];
            metadata.bounds = GetBounds(shape);
            metadata.resourceId = cachedShape.Id;

            if (cachedShape.MasterName== EvsaNor.Constants.Constants.TextBox)
            {
                metadata.properties.name = FixLineFeedToVisio(cachedShape.Text);
            }
            else
            {
                metadata.properties.name = FixLineFeedToVisio(cachedShape.Text);
            }

            if (BpmnJsonHelper.BpmnFlowElements.Contains<string>((string)metadata.stencil.id))
            {
                SetFlowProperties(cachedShape, pageName, metadata);
            }
            else
            {
                // An existing textBox keeps its id; only a missing one gets a new GUID-based id.
                if(metadata.textBox == null)
                {
                    metadata.textBox = new JObject();
                    metadata.textBox.id = "_textBox_" + Guid.NewGuid();
                }

				var relatedShapes = _containerService.GetRelatedShapes(cachedShape, pageName, Relation.OnTheLine);
				metadata.outgoing = new JArray();
				metadata.childShapes = new JArray();
				if (relatedShapes != null && relatedShapes.Count > 0)
				{
					metadata.outgoing.Add(new JObject());
					// Only the first related shape becomes the outgoing reference.
					metadata.outgoing[0].resourceId = relatedShapes[0].VisioShape.Id;

					var relatedWrapper = _pageWrapper.FindByIdInTree(relatedShapes[0].VisioShape.Id);
					relatedWrapper.OutgoingIdForAttach.Add(metadata.resourceId.Value);
				}
			}

			// Mapea las propiedades del shape con las del json
			elem.SetBpmnShapesProps(cachedShape.OriginalShape, metadata);

            // These steps run after bounds is set. SetChoreographyProperties depends on that
            // order, because it writes into bounds.upperLeft and bounds.lowerRight.
            SetChoreographyProperties(shape.VisioShape, metadata);
            SetColorProperties(shape.VisioShape, metadata);
            SetSubProcessProperties(shape.VisioShape, metadata);
            SetCommentProperties(shape.VisioShape, metadata);
            SetGroupProperties(shape.VisioShape);

            childShapes.Add(metadata);

            // add subShapes
            if (shape.Childs != null && shape.Childs.Count > 0)
            {
                metadata.childShapes = new JArray();
            }
            shape.Childs.ForEach(child => AddChildShapes(child, metadata.childShapes, pageName));
        }
    }
}
