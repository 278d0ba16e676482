/*
 * Gates the comments window behind a subscription check. Without the subscription, a default
 * client action runs and the toolbar is refreshed. With it, the comments window for the active
 * document is fetched or created and shown under a wait cursor.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using App.Text;
using ZenvoNia.Models;
using EvsaNor.API;
using EvsaNor.Forms;
using Microsoft.Office.Interop.Visio;
using ShapeBindings;

namespace EvsaNor.Actions
{
    /// <summary>
    /// Opens the comments window for the active document.
    /// </summary>
    [ComVisible(true)]
    public class OpenCommentsAction
    {
        private string commentViewUrl;
        private VisioGarlatorServiceClient client;
        private VisioApplication2 application;

        /// <summary>
        /// Only stores its arguments; Run reads them later, so nothing is validated here.
        /// </summary>
        public OpenCommentsAction(VisioApplication2 application, string commentViewUrl, VisioGarlatorServiceClient client)
        {
            this.application = application;
            this.commentViewUrl = commentViewUrl;
            this.client = client;
        }

        public void Run()
        {
            // Lacking the subscription, the method returns before touching the active document.
            if (!client.UserInfo.HasSubscription(StringTable.GetString1106()))
            {
                new DefaultClientAction(client, Configuration.Instance, false).Run();
                client.Product.InvalidateToolbar();
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            CommentsWindow commentsWindow = CommentsWindow.GetOrCreateCommentsWindow(commentViewUrl, application.ActiveDocument);
            // Passes null as the owner window.
            commentsWindow.Show(null);
            Cursor.Current = Cursors.Default;
        }
    }
}
