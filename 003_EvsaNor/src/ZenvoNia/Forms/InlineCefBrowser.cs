/*
 * The base window of the add-in's embedded pages: a form filled by one CustomCefBrowser. The
 * window keeps the address of its page; Go() sends the browser there. Until the browser is made
 * (when the window's handle is), the address is where it starts; afterwards Go() loads it again.
 */
using System;
using System.Windows.Forms;
using ZenvoNia.Models;
using ZenvoNia.WebBrowser;

namespace ZenvoNia.Forms
{
    public class InlineCefBrowser : Form
    {
        /// <summary>
        /// The browser control that fills the window.
        /// </summary>
        protected internal CustomCefBrowser browser;

        private string _url;

        /// <summary>
        /// Makes the window with its browser filling it, then lets a derived window add its own
        /// controls (<see cref="AddMoreControls"/>).
        /// </summary>
        public InlineCefBrowser()
        {
            browser = new CustomCefBrowser();
            browser.Dock = DockStyle.Fill;
            Controls.Add(browser);
            AddMoreControls();
        }

        /// <summary>
        /// Makes a window titled with the product's name that shows <paramref name="url"/>; the
        /// page is loaded at once when <paramref name="go"/> is set, else on <see cref="Go"/>.
        /// </summary>
        public InlineCefBrowser(Product product, string url, bool go)
            : this()
        {
            Text = product.ProductName;
            SetUrl(url, go);
        }

        /// <summary>
        /// Whether the page is shown without scrollbars.
        /// </summary>
        public bool HideScrollbars { get; set; }

        /// <summary>
        /// Raised with the message when the page sends the host one.
        /// </summary>
        public event Action<string> JavaScriptMessage
        {
            add { browser.JavaScriptMessage += value; }
            remove { browser.JavaScriptMessage -= value; }
        }

        /// <summary>
        /// The address of the window's page; setting it does not load the page (<see cref="Go"/>).
        /// </summary>
        public string Url
        {
            get { return _url; }
            set { SetUrl(value, false); }
        }

        /// <summary>
        /// Sets the address of the window's page and, when <paramref name="go"/> is set, loads it.
        /// </summary>
        public void SetUrl(string url, bool go)
        {
            _url = url;
            if (browser.Browser == null)
            {
                browser.StartUrl = url;
            }
            if (go)
            {
                Go();
            }
        }

        /// <summary>
        /// Sends the browser to the window's address: it starts there when it is made, or loads it
        /// now if it is made already.
        /// </summary>
        public void Go()
        {
            browser.StartUrl = _url;
            if (browser.Browser != null)
            {
                browser.Browser.Reload();
            }
        }

        /// <summary>
        /// Called once the browser is in place, for a derived window to add controls of its own.
        /// </summary>
        protected virtual void AddMoreControls()
        {
        }
    }
}
