using System;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// The event data of the browser's document-complete event.
    /// </summary>
    public class DocumentCompleteEventArgs : EventArgs
    {
    }
}
