/*
 * Opens the product's help page in an embedded browser dialog. The page address comes from the
 * service client: first a link for the product's SKU, then a general help link. When neither is
 * found, nothing is shown.
 */
using ZenvoNia.Forms;
using ZenvoNia.API;
using System.Windows.Forms;
using ZenvoNia.Models;
using Newtonsoft.Json;
using ZenvoNia.Utils;
using log4net;
using App.Text;

namespace ZenvoNia.Actions
{
    public class ShowHelpAction : AbstractClientAction
    {
        public ShowHelpAction(CommonGARLATORServiceClient client) : base(client) { }

        override protected void InternalRun()
        {
            // The link id is a fixed prefix joined with the SKU, so each product can have its own
            // help page.
            string url = Client.GetLinkById(StringDecoder.DecodedString1800() + Client.Product.GetProductSKU());
            if (string.IsNullOrWhiteSpace(url))
                url = Client.GetLinkById(StringDecoder.DecodedString1801());                
            if (!string.IsNullOrWhiteSpace(url))
            {
                // The window is fixed at 1024x820 and cannot be maximised or resized.
                var cef = new InlineCefBrowser(Client.Product, url, false);
                cef.HideScrollbars = true;
                cef.Go();
                cef.Width = 1024;
                cef.Height = 820;
                cef.AutoSize = false;
                cef.MaximizeBox = false;
                cef.FormBorderStyle = FormBorderStyle.FixedDialog;
                cef.Text = Client.Product.ProductName + StringDecoder.DecodedString2116();
                cef.Go();
                // Blocks until the user closes the help window.
                cef.ShowDialog(this);
                cef.Dispose();
            }
        }
    }
}
