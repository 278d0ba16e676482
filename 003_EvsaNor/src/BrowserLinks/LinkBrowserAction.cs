/*
 * Opens a page looked up by the client's link id in a modal in-app browser dialog, or shows an
 * error box when the client finds no URL for it.
 */
using ZenvoNia.Actions;
using ZenvoNia.API;
using ZenvoNia.Forms;
using System.Windows.Forms;

namespace BrowserLinks
{
    class LinkBrowserAction : AbstractClientAction
    {
        // Constructors
        public LinkBrowserAction(CommonGARLATORServiceClient c) : base(c) { }

        // Methods
        protected override void InternalRun()
        {
            string linkById = Client.GetLinkById("5021");
            if (linkById != null)
            {
                InlineCefBrowser browser = new InlineCefBrowser(Client.Product, linkById, false) {
                    HideScrollbars = true
                };
                browser.Go();
                // 0x400 is 1024 pixels; the fixed dialog border and disabled maximize box keep the
                // 1024 by 820 size from being changed by the user.
                browser.Width = 0x400;
                browser.Height = 820;
                browser.AutoSize = false;
                browser.MaximizeBox = false;
                browser.FormBorderStyle = FormBorderStyle.FixedDialog;
                browser.Text = "Report an Issue - " + Client.Product.ProductName;
                browser.Go();
                browser.ShowDialog(this);
                browser.Dispose();
            }
            else
            {
                GARLATORMessageBox.Show("Unable to find page URL.", false);
            }
        }
    }
}
