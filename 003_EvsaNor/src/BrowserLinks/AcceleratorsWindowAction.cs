/*
 * When run, shows the accelerators window of the active Visio document, reusing an existing one or
 * creating it through GetOrCreateWindow.
 */
namespace BrowserLinks
{
    using ZenvoNia.API;
    using ZenvoNia.Actions;
    using EvsaNor.API;
    using EvsaNor.Forms;

    internal class AcceleratorsWindowAction : AbstractClientAction
    {
        public AcceleratorsWindowAction(CommonGARLATORServiceClient client) : base(client) { }

        protected override void InternalRun()
        {
            AcceleratorsWindow window = AcceleratorsWindow.GetOrCreateWindow(((VisioGarlatorServiceClient)Client).VisioApplication.ActiveDocument);
            window.Show(Client);
        }
    }
}
