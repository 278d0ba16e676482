/*
 * Shows the AboutSimulation dialog modally, with a wait cursor while it is built.
 */
using System.Windows.Forms;

using ZenvoNia.API;
using ZenvoNia.Forms;

namespace ZenvoNia.Actions
{
    public class ShowAboutSimulationAction : AbstractClientAction
    {
        public ShowAboutSimulationAction(CommonGARLATORServiceClient client) : base(client) { }
		
        protected override void InternalRun()
        {
            #pragma warning disable 0618
            Cursor.Current = Cursors.WaitCursor;
            using (AboutSimulation aboutDialog = new AboutSimulation())
                aboutDialog.ShowDialog(this);
            // ShowDialog blocks until the dialog closes, so the default cursor comes back only
            // after the user dismisses it.
            Cursor.Current = Cursors.Default;
            #pragma warning restore 0618
        }
    }
}
