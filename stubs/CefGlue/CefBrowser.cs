// Stands in for Xilium.CefGlue's CefBrowser (the embedded Chromium is a renderer, not rebuilt).
using System;

namespace Xilium.CefGlue
{
    /// <summary>
    /// The browser behind a browser control; it loads through the control that made it.
    /// </summary>
    public sealed class CefBrowser
    {
        private readonly Action _load;

        internal CefBrowser(Action load)
        {
            _load = load;
        }

        /// <summary>
        /// Loads the current address again, which raises the control's load events again.
        /// </summary>
        public void Reload()
        {
            _load();
        }
    }
}
