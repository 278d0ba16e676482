/*
 * Opens the comments window for the active Visio document, but only for users whose account holds
 * the product SKU. Other users get the default configuration action instead, and the toolbar is
 * refreshed. The constructor only stores the application, URL and client that Run uses later.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Forms;
using EvsaNor.API;
using EvsaNor.Utils;
using ZenvoNia.Models;
using ZenvoNia.API;
using log4net;
using ZenvoNia.Forms;

namespace EvsaNor.Actions
{
    public class OpenCommentsAction
    {
        private string url;
        private VisioGarlatorServiceClient client;
        private Microsoft.Office.Interop.Visio.Application visioApp;

        public OpenCommentsAction(Microsoft.Office.Interop.Visio.Application application, string commentViewUrl, VisioGarlatorServiceClient client)
        {
            this.visioApp = application;
            this.url = commentViewUrl;
            this.client = client;
        }

        public void Run()
        {
            // Without the subscription, no window is opened. Invalidating the toolbar makes it
            // redraw after the configuration step.
            if (!client.UserInfo.HasSubscription(GARLATORConstants.SKU))
            {
                new global::Configuration.DefaultConfigurationAction(client, ZenvoNia.Models.Configuration.Instance,false).Run();
                client.Product.InvalidateToolbar();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            // The window is looked up or created per active document, so repeated runs on one
            // document reuse a window rather than stacking new ones.
            EvsaNor.Forms.CommentsWindow win = EvsaNor.Forms.CommentsWindow.GetOrCreateCommentsWindow(url, visioApp.ActiveDocument);
            win.Show(null);
            Cursor.Current = Cursors.Default;          
        }    
    }
}
