/*
 * Opens the preferences dialog once login completes. When the dialog ends with Abort, the user is
 * logged out, the login cache and CEF cookies are cleared, the cookie store is flushed and
 * automatic login runs again. Log entries carrying the user's email are written before logout and
 * after relogin, but only when user info is present. Any exception shows a single generic message.
 */
using ZenvoNia.Actions;
using ZenvoNia.API;
using System;
using System.Windows.Forms;
using EvsaNor.API;
using EvsaNor.Forms;
using Xilium.CefGlue;
using BpmnVisioMapping;
using ZenvoNia.Resources;
using ZenvoNia.Forms;
using ZenvoNia.WebBrowser;

namespace EvsaNor.Actions
{
    public class ShowUserPreferencesAction : AbstractClientAction
    {
        public ShowUserPreferencesAction(CommonGARLATORServiceClient client) : base(client) { }

        public override void OnLoginComplete(Boolean loggedIn)
        {
            base.OnLoginComplete(loggedIn);
            // Runs whether loggedIn is true or false.
            Run();
        }

        protected override void InternalRun()
        {
            try
            {
                Client.LogMessage(new[] { BPMNOfficeConstant.PREFERENCE_PATH, GARLATORServiceURIConstant.SHOW_PREFERENCES }, new[] { BPMNOfficeConstant.STEP_1, BPMNOfficeConstant.STEP_1_C });
                Cursor.Current = Cursors.WaitCursor;
                Preferences p = new Preferences((VisioGarlatorServiceClient)Client);
                DialogResult result = p.ShowDialog(this);
                // Abort is the only result that triggers the logout and relogin sequence. Every
                // other result just restores the cursor.
                if (result == DialogResult.Abort)
                {
                    if (Client.UserInfo != null)
                        Client.LogMessage(new[] { GARLATORServiceURIConstant.SHOW_PREFERENCES }, new[] { BPMNOfficeConstant.LOG }, BPMNOfficeConstant.LOG_SKU + Client.GetUserInfo().Email);

                    Client.Logout();
                    Client.ClearLoginCache();
                    ClearCookiesTask clearCookiesTask = new ClearCookiesTask();
                    // Cookie clearing is posted to CEF's IO thread rather than run on this thread.
                    CefRuntime.PostTask(CefThreadId.IO, clearCookiesTask);

                    //flush the cookie store
                    CustomCefCompletionHandler cch = new CustomCefCompletionHandler();
                    CefCookieManager.Global.FlushStore(cch);
                    
                    //Log in again
                    new AutoLoginAction(Client, true).Run();
                    // Relogin may not produce a user, so the second log entry is written only when
                    // user info comes back.
                    if (Client.GetUserInfo() != null)
                        Client.LogMessage(new[] { GARLATORServiceURIConstant.SHOW_PREFERENCES }, new[] { BPMNOfficeConstant.EVENT }, BPMNOfficeConstant.LOG_SKU + Client.GetUserInfo().Email);
                }

                Cursor.Current = Cursors.Default;
            }
            catch (Exception)
            {
                GARLATORMessageBox.Show(Resources.UnabletoShowPreferencesWindow, false);
            }
        }
    }
}
