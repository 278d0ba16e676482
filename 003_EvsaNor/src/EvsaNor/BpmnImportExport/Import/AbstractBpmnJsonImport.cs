namespace EvsaNor.BpmnImportExport.Import
{
    using EvsaNor.API;

    public class AbstractBpmnJsonImport
    {
        private short _initialDeferRecalcValue;

        private bool _initialLiveDynamics;

        protected void BeforeImportPerf()
        {
            VisioBpiServiceClient.Instance.VisioApplication.EventsEnabled = 0;
            VisioBpiServiceClient.Instance.VisioApplication.ShowChanges = false;
            this._initialDeferRecalcValue = VisioBpiServiceClient.Instance.VisioApplication.DeferRecalc;
            VisioBpiServiceClient.Instance.VisioApplication.DeferRecalc = 1;
            VisioBpiServiceClient.Instance.VisioApplication.AutoLayout = false;
            this._initialLiveDynamics = VisioBpiServiceClient.Instance.VisioApplication.LiveDynamics;
            VisioBpiServiceClient.Instance.VisioApplication.LiveDynamics = false;
            VisioBpiServiceClient.Instance.VisioApplication.UndoEnabled = false;
        }

        protected void AfterImportPerf()
        {
            VisioBpiServiceClient.Instance.VisioApplication.ShowChanges = true;
            VisioBpiServiceClient.Instance.VisioApplication.DeferRecalc = this._initialDeferRecalcValue;
            VisioBpiServiceClient.Instance.VisioApplication.AutoLayout = true;
            VisioBpiServiceClient.Instance.VisioApplication.LiveDynamics = this._initialLiveDynamics;
            VisioBpiServiceClient.Instance.VisioApplication.UndoEnabled = true;
            VisioBpiServiceClient.Instance.VisioApplication.EventsEnabled = 1;
        }
    }
}
