/*
 * Clears the menu model CEF passes in before a context menu is shown, so right-clicking in the
 * browser produces no menu items.
 */
using Xilium.CefGlue;

namespace ZenvoNia.Models
{
    /// <summary>
    /// The <see cref="CefContextMenuHandler"/> basic implementation, 
    /// that suppress context menu (a plain/empty browser). 
    /// </summary>
    public class EmptyCefContextMenuHandlerImpl : CefContextMenuHandler
    {
        protected override void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
        {
            // clear to suppress context menu
            model.Clear();
        }
    }
}
