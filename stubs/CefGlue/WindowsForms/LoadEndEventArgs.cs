// Stands in for Xilium.CefGlue.WindowsForms' LoadEndEventArgs (the embedded Chromium is a renderer, not rebuilt).
using System;

namespace Xilium.CefGlue.WindowsForms
{
    /// <summary>
    /// Raised by <see cref="CefWebBrowser.LoadEnd"/> when a load has ended.
    /// </summary>
    public sealed class LoadEndEventArgs : EventArgs
    {
    }
}
