// Stands in for Xilium.CefGlue's CefResourceHandler (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Answers one request made by a page; no page makes requests here.
    /// </summary>
    public abstract class CefResourceHandler
    {
    }
}
