/*
 * Turns a BPMN color string into "RGB(r,g,b)" text that can be set as a Visio cell formula.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        private string ParseColor(string bpmnColor)
        {
            // Accepts HTML-style colors, so "#FF8000" parses to R=255, G=128, B=0.
            var colorValue = ColorTranslator.FromHtml(bpmnColor);
            // Alpha is dropped; "#FF8000" yields "RGB(255,128,0)".
            return string.Concat("RGB(", colorValue.R, ",", colorValue.G, ",", colorValue.B, ")");
        }
    }
}
