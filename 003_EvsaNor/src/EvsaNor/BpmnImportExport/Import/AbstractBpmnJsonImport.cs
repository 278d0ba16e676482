/*
 * Base for BPMN JSON importers that switches off Visio features costly during bulk changes and
 * turns them back on afterwards. BeforeImportPerf saves DeferRecalc and LiveDynamics before
 * overriding them, and AfterImportPerf restores those two from the saved fields. The calls must
 * pair in that order on one instance. The other settings are set to fixed values on both sides
 * rather than restored.
 */
namespace EvsaNor.BpmnImportExport.Import
{
    using EvsaNor.API;

    public class AbstractBpmnJsonImport
    {
        private short _initialDeferRecalcValue;

        private bool _initialLiveDynamics;

        protected void BeforeImportPerf()
        {
            // Events go off first and come back last in AfterImportPerf, bracketing all the other
            // setting changes.
            VisioGarlatorServiceClient.Instance.VisioApplication.EventsEnabled = 0;
            VisioGarlatorServiceClient.Instance.VisioApplication.ShowChanges = false;
            this._initialDeferRecalcValue = VisioGarlatorServiceClient.Instance.VisioApplication.DeferRecalc;
            VisioGarlatorServiceClient.Instance.VisioApplication.DeferRecalc = 1;
            VisioGarlatorServiceClient.Instance.VisioApplication.AutoLayout = false;
            this._initialLiveDynamics = VisioGarlatorServiceClient.Instance.VisioApplication.LiveDynamics;
            VisioGarlatorServiceClient.Instance.VisioApplication.LiveDynamics = false;
            VisioGarlatorServiceClient.Instance.VisioApplication.UndoEnabled = false;
        }

        protected void AfterImportPerf()
        {
            VisioGarlatorServiceClient.Instance.VisioApplication.ShowChanges = true;
            VisioGarlatorServiceClient.Instance.VisioApplication.DeferRecalc = this._initialDeferRecalcValue;
            VisioGarlatorServiceClient.Instance.VisioApplication.AutoLayout = true;
            VisioGarlatorServiceClient.Instance.VisioApplication.LiveDynamics = this._initialLiveDynamics;
            VisioGarlatorServiceClient.Instance.VisioApplication.UndoEnabled = true;
            VisioGarlatorServiceClient.Instance.VisioApplication.EventsEnabled = 1;
        }
    }
}
