/*
 * Imports a BPMN JSON page into the active Visio page of the collaboration document. A progress
 * form is built from the parsed JSON, and the import runs between the base class's performance
 * hooks.
 */
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using System.Runtime.Remoting;
using EvsaNor.API;
using EvsaNor.BpmnImportExport.Import;
using EvsaNor.Forms;

namespace BpmnHelpers
{
    class BpmnJsonImporter : AbstractBpmnJsonImport
    {
        [System.Reflection.Obfuscation(Exclude = true)]
        public void Run(dynamic jsonPage)
        {
            Document doc = VisioMacroUtil.GetCollaboration(VisioGarlatorServiceClient.Instance.VisioApplication);
            // The parsed JSON only feeds the progress form; Import receives the raw jsonPage.
            dynamic json = BpmnJsonHelper.ParseToJsonObjects(jsonPage);
            ProgressForm progress = new ProgressForm(json, "Import");
            VisioGarlatorServiceClient.Instance.VisioApplication.DeferRecalc = 1;
            BeforeImportPerf();
            // The finally block runs the closing performance hook and closes the progress form
            // even if Import throws.
            try
            {
                new BpmnJsonImportPage(VisioGarlatorServiceClient.Instance.VisioApplication.ActivePage, jsonPage, doc, true, progress, null).Import();
            }
            finally
            {
                AfterImportPerf();
                progress.Close();
            }
        }
    }
}
