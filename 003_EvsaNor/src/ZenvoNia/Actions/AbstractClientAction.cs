using System;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Interfaces;

namespace ZenvoNia.Actions
{
    /// <summary>
    /// An action of the add-in that works with the service client. It is the owner window of the
    /// dialogs it shows (the host's main window) and the callback of a sign-in it asks for.
    /// </summary>
    public abstract class AbstractClientAction : IWin32Window, LoginCallback
    {
        private readonly CommonGARLATORServiceClient _client;

        protected AbstractClientAction(CommonGARLATORServiceClient client)
        {
            _client = client;
        }

        protected CommonGARLATORServiceClient Client
        {
            get { return _client; }
        }

        public IntPtr Handle
        {
            get { return _client.Product != null ? _client.Product.GetHandle() : IntPtr.Zero; }
        }

        public void Run()
        {
            InternalRun();
        }

        protected abstract void InternalRun();

        /// <summary>
        /// Called when a sign-in that the action asked for ends; the toolbars follow the new state.
        /// </summary>
        public virtual void OnLoginComplete(bool loggedIn)
        {
            if (_client.Product != null)
            {
                _client.Product.InvalidateToolbar();
            }
        }
    }
}
