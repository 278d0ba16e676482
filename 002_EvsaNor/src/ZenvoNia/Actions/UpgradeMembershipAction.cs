/*
 * Logs a toolbar click on the upgrade-membership control, looks up the upgrade link, appends the
 * product SKU and opens the result in a modal embedded browser sized to the primary screen. If the
 * page sends a script message that starts with the cancel marker, the user info is fetched again.
 */
using System;
using Microsoft.Win32;
using ZenvoNia.API;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.Forms;
namespace ZenvoNia.Actions
{
    [ComVisible(true)]
    public class UpgradeMembershipAction : AbstractClientAction
    {
        public UpgradeMembershipAction(CommonGARLATORServiceClient client)
            : base(client)
        {
        }

        protected override void InternalRun()
        {
            Client.LogMessage(new string[] { NavigationConstants.CLICK, NavigationConstants.TOOLBAR}, 
                new string[] {ControlNames.UPGRADE_MEMBERSHIP,MessageData.CLIENT});
            String url = Client.GetLinkById(NavigationConstants.UPGRADE_MEMBERSHIP_WPP_OB);
            if (!String.IsNullOrWhiteSpace(url))
            {
                // The constant inserted depends on whether the link already contains
                // MessageData.FORWARD_SLASH: NavigationConstants.BLANK if it does,
                // NavigationConstants.FORWARD_SLASH if not. The SKU marker and the SKU follow.
                url += (url.Contains(MessageData.FORWARD_SLASH) ? NavigationConstants.BLANK : NavigationConstants.FORWARD_SLASH) 
                    + MessageData.PRODUCT_SKU + Client.Product.GetProductSKU();
                InlineCefBrowser dialog = new InlineCefBrowser(Client.Product, url, false);               
                dialog.JavaScriptMessage += CancelClicked;
                // Caps the dialog at 1200x1024 and keeps it 50 px inside the working area, so a
                // 1366x728 working area gives 1200x678.
                dialog.Width = Math.Min(1200, Screen.PrimaryScreen.WorkingArea.Width - 50);
                dialog.Height = Math.Min(1024, Screen.PrimaryScreen.WorkingArea.Height - 50);
                dialog.Go();
                dialog.Text = WindowTitles.UPGRADE_MEMBERSHIP + Client.Product.ProductName;  
                dialog.ShowDialog(this);
            }
        }

        private void CancelClicked(String o)
        {
            if (o.StartsWith(MessageData.CANCEL))
            {
                Client.GetUserInfo(true);
            }
        }
        
    }
}
