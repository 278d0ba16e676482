using System;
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
            _progress.SetValue(1, "Adding: " + bpmnShape.element.type.Value + " - " + bpmnShape.properties.name);

            if (IsBoundaryShape(bpmnShape, parentShape))
            {
                return;
            }

            var visioShapePosition = (VisioShapePosition) BpmnJsonHelper.GetVisioPosition(bpmnShape);
            var masterMapping = DynamicMasterMapping.Instance().GetVisioShapeMaster(bpmnShape);
            string boundariesVisioMasterName = masterMapping.MasterNames[0];

            Masters visioMasters;
            Master visioMaster;
            try
            {
                visioMasters = Stencil.Masters;
                if (boundariesVisioMasterName == Properties.Resources.MasterNameBmAdmin)
                    visioMasters = VisioPage.Application.ActiveDocument.Masters;
                visioMaster = visioMasters[boundariesVisioMasterName];
            }
            catch (Exception)
            {
                throw new Exception("Couldn't find the visio shape for node " + bpmnShape.element.type);
            }

            var shape = VisioPage.Drop(visioMaster, visioShapePosition.X, visioShapePosition.Y);

            //stash our mapping from bpmn id to the newly added shape becuase we need this later when adding connections

            _bpmnToVisioId.Add(bpmnShape.id.Value, shape.NameID);
            
            _bpmnToVisioShape.Add(bpmnShape, shape);

            masterMapping.ApplyMapping(shape, bpmnShape);
            //set any properties
            shape.Ext_UpdateJsonShape((JObject) bpmnShape);

            if (boundariesVisioMasterName != Properties.Resources.MasterNameBmAdmin)
            {
                // Visio does not respect the stored size when dropping, so set it explicitly
                if (!String.IsNullOrWhiteSpace((string) bpmnShape.properties.name))
                {
                    shape.Text = GetDisplayName(bpmnShape.properties.name);
                }

                shape.Ext_GetCell("Width").set_ResultForce(VisUnitCodes.visInches, visioShapePosition.Width);
                shape.Ext_GetCell("Height").set_ResultForce(VisUnitCodes.visInches, visioShapePosition.Height);
            }

            // event nodes take their text from the label
            if (boundariesVisioMasterName == Properties.Resources.MasterNameEvents)
            {
                if (!String.IsNullOrWhiteSpace((string) bpmnShape.properties.label))
                {
                    shape.Text = GetDisplayName(bpmnShape.properties.label);
                }
            }

            string bpmnId = bpmnShape.id.ToString();
            shape.Ext_GetCell("User.BpmnId").FormulaU = "\"" + bpmnId.Replace("\"", "\"\"") + "\"";

            ApplyShapeOptions(shape, bpmnShape, parentShape);
            SetShapeText(shape, bpmnShape);
            SetShapeFill(shape, bpmnShape);
            SetShapeLine(shape, bpmnShape);
            SetShapeSize(shape, bpmnShape);
            SetShapePin(shape, bpmnShape);
            SetShapeRotation(shape, bpmnShape);
            SetShapeLabel(shape, bpmnShape);
            SetShapeStyle(shape, bpmnShape);

            //cool now go through the children and add them
            if (bpmnShape.children != null && bpmnShape.children.Count > 0)
            {
                foreach (var child in bpmnShape.children)
                {
                    AddShapeToDocument(child, bpmnShape);
                }
            }
        }
    }
}
