// Stands in for Xilium.CefGlue's CefRequestHandler (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Watches the requests of a browser; no page makes requests here.
    /// </summary>
    public abstract class CefRequestHandler
    {
    }
}
