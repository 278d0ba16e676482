using Xilium.CefGlue;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// Answers the embedded browser's requests for local HTML pages (the localhtml.modeler.example host); the scheme handler
    /// factory hands such requests to it.
    /// </summary>
    public sealed class CefLocalHtmlResourceHandler : CefResourceHandler
    {
    }
}
