/*
 * Logs a toolbar click on the about control, then shows the about box for the client's product as
 * a modal dialog and disposes it after it closes.
 */
using ZenvoNia.Forms;
using ZenvoNia.API;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ZenvoNia.Actions
{
    [ComVisible(true)]
    public class ShowAboutBoxAction : AbstractClientAction
    {
        public ShowAboutBoxAction(CommonGARLATORServiceClient client)
            : base(client)
        {
        }

        protected override void InternalRun()
        {
            Client.LogMessage(new string[] { NavigationConstants.CLICK, NavigationConstants.TOOLBAR }, 
                new string[] {ControlNames.ABOUT, MessageData.CLIENT});
            // The wait cursor covers the about box's construction and is reset only after
            // ShowDialog returns.
            Cursor.Current = Cursors.WaitCursor;
            AboutBox about = new AboutBox(Client, Client.Product);
            about.ShowDialog(this);
            about.Dispose();
            Cursor.Current = Cursors.Default;
        }
    }
}
