// Stands in for Xilium.CefGlue's CefSchemeHandlerFactory (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Makes the handler that answers a request of a registered scheme and domain
    /// (<see cref="CefRuntime.RegisterSchemeHandlerFactory"/>).
    /// </summary>
    public abstract class CefSchemeHandlerFactory
    {
        protected abstract CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request);
    }
}
