/*
 * Imports one BPMN page, given as a dynamic JSON object, onto the active Visio page. Import counts
 * the page's shapes to size a progress form, defers recalculation, and wraps the work in the base
 * class's BeforeImportPerf and AfterImportPerf hooks. BpmnJsonImportPage then does the import
 * using that page, the collaboration document and the progress form.
 */
using System.Reflection;
using EvsaNor.API;
using EvsaNor.BpmnImportExport.Import;
using EvsaNor.Forms;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace BpmnImport {

    internal class JsonPageImporter : AbstractBpmnJsonImport {

        [Obfuscation(Exclude = true)]
        public void Import(dynamic jsonPage) {

            Document collaboration = VisioMacroUtil.GetCollaboration(VisioGarlatorServiceClient.Instance.VisioApplication);

            var elementCount = BpmnJsonHelper.PagesShapesCount(jsonPage);
            ProgressForm progressBar = new ProgressForm(elementCount, "Import BPMN");

            // Recalculation is deferred while shapes are created, so formulas are not re-evaluated
            // after each one.
            VisioGarlatorServiceClient.Instance.VisioApplication.DeferRecalc = 1;

            BeforeImportPerf();

            try {
                // The finally block runs the after-import hook and closes the progress form even
                // when the page import throws.
                new BpmnJsonImportPage(VisioGarlatorServiceClient.Instance.VisioApplication.ActivePage, jsonPage, collaboration, true, progressBar, null).Import();
            } finally {
                AfterImportPerf();
                progressBar.Close();
            }
        }

    }
}
