namespace BrowserLinks
{
    using ZenvoNia.API;
    using ZenvoNia.Actions;
    using EvsaNor.API;
    using EvsaNor.Forms;

    internal class AcceleratorsWindowAction : AbstractClientAction
    {
        public AcceleratorsWindowAction(CommonBPIServiceClient client) : base(client) { }

        protected override void InternalRun()
        {
            AcceleratorsWindow window = AcceleratorsWindow.GetOrCreateWindow(((VisioBpiServiceClient)Client).VisioApplication.ActiveDocument);
            window.Show();
        }
    }
}
