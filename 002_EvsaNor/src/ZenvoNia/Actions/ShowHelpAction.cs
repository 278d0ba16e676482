using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Forms;
using System.Runtime.InteropServices;
using App.Text;

namespace ZenvoNia.Actions
{
    [ComVisible(true)]
    public class ShowHelpAction : AbstractClientAction
    {
        public ShowHelpAction(CommonGARLATORServiceClient client) : base(client)
        {
        }

        protected override void InternalRun()
        {
            // Retrieve if the product has it's own help file
            string help = Client.GetLinkById(StringTable.GetString330() + Client.Product.GetProductSKU());
           
            // If no help file was found for the product retrieve the group help file
            if (string.IsNullOrWhiteSpace(help))
            {
                help = Client.GetLinkById(StringTable.GetString383());
            }
            
            // if we found a help file then show it to user
            if (!string.IsNullOrWhiteSpace(help))
            {
                InlineCefBrowser browser = new InlineCefBrowser(Client.Product, help, false);
                browser.HideScrollbars = true;
                browser.Go();
                browser.Width = 1024;
                browser.Height = 820;
                browser.AutoSize = false;
                browser.MaximizeBox = false;
                browser.FormBorderStyle = FormBorderStyle.FixedDialog;
                browser.Text = Client.Product.ProductName + " Help";
                browser.Go();
                browser.ShowDialog(this);
                browser.Dispose();
            }
        }
    }
}
