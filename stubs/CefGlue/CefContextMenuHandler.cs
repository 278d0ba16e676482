// Stands in for Xilium.CefGlue's CefContextMenuHandler (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    public abstract class CefContextMenuHandler
    {
        /// <summary>
        /// Called before a page's context menu opens, to change its <paramref name="model"/>.
        /// </summary>
        protected virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
        {
        }
    }
}
