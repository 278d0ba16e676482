// Stands in for Xilium.CefGlue's CefContextMenuParams (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Where a context menu was asked for; no page asks for one here.
    /// </summary>
    public sealed class CefContextMenuParams
    {
        private CefContextMenuParams()
        {
        }
    }
}
