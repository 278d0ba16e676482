/*
 * The service's sign-in (or trial) page in an embedded-page dialog. Once the user has signed in,
 * the page hands the window the service's auth token (LoginWithAuthToken); the window signs the
 * client in with it and closes. When the window closes, the callback is told whether the user is
 * signed in: false when the window was closed without a token or the token was refused.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Interfaces;
using ZenvoNia.Models;

namespace ZenvoNia.Forms
{
    using Configuration = ZenvoNia.Models.Configuration;

    [ComVisible(true)]
    public class LoginWindow : InlineCefBrowser
    {
        private readonly LoginCallback _callback;
        private readonly CommonGARLATORServiceClient _client;
        private bool _loggedIn;
        private bool _reported;

        /// <summary>
        /// Makes the dialog showing the page at <paramref name="url"/>; the <paramref name="client"/>
        /// is signed in with the token the page hands back and <paramref name="callback"/> is told
        /// the outcome.
        /// </summary>
        public LoginWindow(Configuration configuration, string url, LoginCallback callback, CommonGARLATORServiceClient client)
            : base(client.Product, url, false)
        {
            _callback = callback;
            _client = client;
            Width = 500;
            Height = 650;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            browser.ObjectForScripting = this;
            Go();
        }

        /// <summary>
        /// Called by the page with the auth token of the user who signed in: signs the client in
        /// with it, closes the window and tells the callback whether the sign-in succeeded.
        /// </summary>
        [JavaScriptCallable]
        public void LoginWithAuthToken(string authToken)
        {
            _loggedIn = _client.Login(authToken);
            DialogResult = _loggedIn ? DialogResult.OK : DialogResult.Cancel;
            // A modal window closes on its DialogResult and reports when it has closed.
            if (!Modal)
            {
                Close();
                ReportLogin();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            ReportLogin();
        }

        private void ReportLogin()
        {
            if (_reported)
            {
                return;
            }
            _reported = true;
            if (_callback != null)
            {
                _callback.OnLoginComplete(_loggedIn);
            }
        }
    }
}
