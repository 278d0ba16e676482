/*
 * Offers a feature for sale by opening the service's upgrade page in an embedded browser dialog,
 * after logging the click with the menu and ribbon it came from. InternalRun and OnLoginComplete
 * both lead to ShowOffer. When sign-in is required, InternalRun stops after starting the login,
 * and the page opens only from the login callback. Messages from the page that begin with "Save"
 * make the client reload the user info.
 */
using System;
using ZenvoNia.Actions;
using ZenvoNia.API;
using ZenvoNia.Models;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace BrowserLinks
{
    abstract class BaseConfigurationAction : ZenvoNia.Actions.AbstractClientAction
    {
        private ZenvoNia.Models.Configuration configuration;
        private bool showLogin;
        private string actionName;
        private string menu;
        private string ribbon;
        public BaseConfigurationAction(CommonGARLATORServiceClient client, ZenvoNia.Models.Configuration configuration, bool showlogin, string actionName, string menu, string ribbon) :
            base(client)
        {
            this.configuration = configuration;
            this.showLogin = showlogin;
            this.actionName = actionName;
            this.menu = menu;
            this.ribbon = ribbon;
        }

        /// <summary>
        /// Offers the feature (actionName) for sale: the service's membership page for it, in an
        /// embedded window. When the user asked for it (showLogin) and is not signed in, the sign-in
        /// comes first and the page follows it. The click is logged with the menu and ribbon it
        /// came from.
        /// </summary>
        protected override void InternalRun()
        {
            Client.LogMessage(new string[] { NavigationConstants.CLICK, NavigationConstants.TOOLBAR }, new string[] { menu, ribbon });
            if (showLogin && Client.UserInfo == null)
            {
                // The action passes itself to the login, and its OnLoginComplete override carries
                // on from there. Returning here keeps the page from opening before sign-in
                // finishes.
                Client.Login(this, this, null);
                return;
            }
            ShowOffer();
        }

        public override void OnLoginComplete(bool loggedIn)
        {
            // The base handling runs first. The page opens only when sign-in succeeded, so a
            // failed or cancelled login shows nothing.
            base.OnLoginComplete(loggedIn);
            if (loggedIn)
            {
                ShowOffer();
            }
        }

        private void ShowOffer()
        {
            string url = Client.GetLinkById(NavigationConstants.UPGRADE_MEMBERSHIP_WPP_OB);
            if (String.IsNullOrWhiteSpace(url))
            {
                ZenvoNia.Forms.GARLATORMessageBox.Show("Unable to find page URL.", false);
                return;
            }
            // A slash is added only when the link has none. For example, a link with no slash in
            // it gets FORWARD_SLASH, then PRODUCT_SKU, then the action name; a link that already
            // has a slash gets NavigationConstants.BLANK instead of the slash.
            url += (url.Contains(MessageData.FORWARD_SLASH) ? NavigationConstants.BLANK : NavigationConstants.FORWARD_SLASH)
                + MessageData.PRODUCT_SKU + actionName;
            ZenvoNia.Forms.InlineCefBrowser dialog = new ZenvoNia.Forms.InlineCefBrowser(Client.Product, url, false);
            dialog.JavaScriptMessage += Disable;
            // The dialog is at most 1200 by 1024 and stays 50 pixels inside the primary screen's
            // working area. A 1366 by 728 working area gives 1200 by 678.
            dialog.Width = Math.Min(1200, Screen.PrimaryScreen.WorkingArea.Width - 50);
            dialog.Height = Math.Min(1024, Screen.PrimaryScreen.WorkingArea.Height - 50);
            dialog.Go();
            dialog.ShowDialog(this);
        }

        private void Disable(string str)
        {
            // Any page message that starts with "Save" makes the client fetch the user info again
            // with true.
            if (str.StartsWith("Save"))
            {
                Client.GetUserInfo(true);
            }
        }
    }
}
