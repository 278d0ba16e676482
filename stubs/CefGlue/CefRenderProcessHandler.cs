// Stands in for Xilium.CefGlue's CefRenderProcessHandler (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Hooks of the render process, which does not exist here.
    /// </summary>
    public abstract class CefRenderProcessHandler
    {
        protected virtual void OnWebKitInitialized()
        {
        }
    }
}
