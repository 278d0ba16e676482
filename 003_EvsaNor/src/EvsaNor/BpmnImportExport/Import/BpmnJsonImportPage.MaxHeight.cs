/*
 * Finds the largest MaxHeight in the page's shape tree, keeps it in _maxHeight and stores it back
 * on the page. A value already present on the page skips the walk, so a second call reuses the
 * first result.
 */
namespace EvsaNor.BpmnImportExport.Import
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Visio;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    [System.Reflection.Obfuscation(Exclude = true)]
    partial class BpmnJsonImportPage
    {
        void SetMaxHeight(dynamic shape = null)
        {
            // get max from thisPage
            if (shape == null && JsonPage.BPMNExtensions.BPSimData.MaxHeight != null)
            {
                _maxHeight = Convert.ToDouble(JsonPage.BPMNExtensions.BPSimData.MaxHeight.Value);
                return;
            }

            var shapes = JsonPage.Shapes;

            if (shape != null)
            {
                shapes = shape.Shapes;
                // A shape's value replaces _maxHeight only when it is larger, and the first
                // visited shape seeds it.
                if (!_maxHeight.HasValue || shape.BPMNExtensions.BPSimData.MaxHeight > _maxHeight)
                {
                    _maxHeight = shape.BPMNExtensions.BPSimData.MaxHeight;
                }
            }

            if (shapes != null)
            {
                foreach (var jsonShapeDto in shapes)
                {
                    SetMaxHeight(jsonShapeDto);
                }
            }

            // Every recursion level writes the current maximum to the page, so the page ends up
            // holding the largest value found.
            JsonPage.BPMNExtensions.BPSimData.MaxHeight = _maxHeight;
        }
    }
}
