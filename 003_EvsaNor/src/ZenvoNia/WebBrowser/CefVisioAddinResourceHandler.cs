using Xilium.CefGlue;

namespace ZenvoNia.WebBrowser
{
    /// <summary>
    /// Answers the embedded browser's requests for the add-in's own pages (the addin.bpmnvisio host); the scheme handler
    /// factory hands such requests to it.
    /// </summary>
    public sealed class CefVisioAddinResourceHandler : CefResourceHandler
    {
    }
}
