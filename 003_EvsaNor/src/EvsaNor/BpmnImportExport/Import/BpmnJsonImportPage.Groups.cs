/*
 * Sets the text of a group shape from the diagram-level DI plane. It scans _jsonDiagram.diC.plane
 * for elements whose category label equals the group's bounds label and uses their messageFlow
 * label. When several elements match, the last one wins.
 */
using ZenvoNia.Utils;
using Visio = Microsoft.Office.Interop.Visio;

namespace EvsaNor.BpmnImportExport.Import
{
    [System.Reflection.Obfuscation(Exclude = true)]
    partial class BpmnJsonImportPage
    {

        void SetGroupText(Visio.Shape newShape, dynamic bpmnShape)
        {
            if ("group".Equals((string)(bpmnShape.similarityJson.category)))
            {
                // Groups without DI bounds are left without text.
                if (bpmnShape.diC == null || bpmnShape.diC.bounds == null)
                    return;

                var groupLabel = (string)bpmnShape.diC.bounds.label;
                if (_jsonDiagram != null && _jsonDiagram.diC != null && _jsonDiagram.diC.plane != null)
                {
                    var diElements = DynamicJson.ToEnumerable(_jsonDiagram.diC.plane);
                    foreach (var diElement in diElements)
                    {
                        if (diElement.connectionObjects != null &&
                            groupLabel.Equals((string)diElement.connectionObjects.category.label))
                        {
                            newShape.Text = (string)diElement.connectionObjects.messageFlow.label;
                        }
                    }
                }
            }
        }
    }
}
