using System;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// The event data of the browser's ClientToHostWindow event.
    /// </summary>
    public class ClientToHostWindowEventArgs : EventArgs
    {
    }
}
