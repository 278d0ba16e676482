// Stands in for Xilium.CefGlue.WindowsForms' CefWebBrowser (the embedded Chromium is a renderer, not rebuilt).
using System;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
    /// <summary>
    /// A browser control that shows nothing. When its window is made it makes its browser and loads
    /// <see cref="StartUrl"/>: the address is kept and, as nothing is fetched or drawn, the load ends
    /// at once (<see cref="LoadEnd"/>). <see cref="CefBrowser.Reload"/> loads it again.
    /// </summary>
    public class CefWebBrowser : Control
    {
        private CefWebClient _client;

        public string StartUrl { get; set; }

        /// <summary>
        /// Null until the control's window is made.
        /// </summary>
        public CefBrowser Browser { get; private set; }

        public event EventHandler<LoadEndEventArgs> LoadEnd;

        /// <summary>
        /// The client the browser is made with.
        /// </summary>
        protected virtual CefWebClient CreateWebClient()
        {
            return new CefWebClient(this);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Browser == null)
            {
                _client = CreateWebClient();
                Browser = new CefBrowser(Load);
                Load();
            }
        }

        private void Load()
        {
            var handler = LoadEnd;
            if (handler != null)
            {
                handler(this, new LoadEndEventArgs());
            }
        }
    }
}
