// The add-in's own EvsaNor.Actions.CreateNewDiagramAction (missing from the tree), written from its callers VisioRibbon and ModelerCommandBar.
using System;
using System.Windows.Forms;
using ZenvoNia.Actions;
using ZenvoNia.API;
using ZenvoNia.Forms;
using EvsaNor.API;

namespace EvsaNor.Actions
{
    /// <summary>
    /// Creates a new drawing from the product's BPMN template (BPMN.vst in the folder of the app
    /// value DefaultTemplatePath, as the BPMN import finds it). The document events of the add-in
    /// then prepare it (page cells, watermark, stencils).
    /// </summary>
    public class CreateNewDiagramAction : AbstractClientAction
    {
        public CreateNewDiagramAction(CommonGARLATORServiceClient client) : base(client) { }

        protected override void InternalRun()
        {
            string template = ZenvoNia.Models.Configuration.Instance.GetAppValue("DefaultTemplatePath") + @"\BPMN.vst";
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                ((VisioGarlatorServiceClient)Client).VisioApplication.Documents.Add(template);
            }
            catch (Exception e)
            {
                GARLATORMessageBox.Show(e, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
