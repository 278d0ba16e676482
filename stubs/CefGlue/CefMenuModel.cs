// Stands in for Xilium.CefGlue's CefMenuModel (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// The items of a context menu. No page fills one here, so it holds no items.
    /// </summary>
    public sealed class CefMenuModel
    {
        private CefMenuModel()
        {
        }

        public bool Clear()
        {
            return true;
        }
    }
}
