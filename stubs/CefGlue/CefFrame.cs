// Stands in for Xilium.CefGlue's CefFrame (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// A frame of a page; handed to handlers only, which nothing here calls.
    /// </summary>
    public sealed class CefFrame
    {
        private CefFrame()
        {
        }
    }
}
