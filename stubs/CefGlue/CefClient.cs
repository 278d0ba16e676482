// Stands in for Xilium.CefGlue's CefClient (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Hands a browser its handlers. With no page shown, no menu opens and no request is made, so
    /// nothing asks for them here.
    /// </summary>
    public abstract class CefClient
    {
        protected virtual CefContextMenuHandler GetContextMenuHandler()
        {
            return null;
        }

        protected virtual CefRequestHandler GetRequestHandler()
        {
            return null;
        }
    }
}
