using System;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// The event data of the browser's navigation-error event.
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
    }
}
