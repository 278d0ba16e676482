// Stands in for Xilium.CefGlue's CefApp (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// The application's hooks into the runtime. Only the browser process exists here, so the
    /// render-process handler is never asked for.
    /// </summary>
    public abstract class CefApp
    {
        protected virtual CefRenderProcessHandler GetRenderProcessHandler()
        {
            return null;
        }

        protected virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        internal void BeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
            OnBeforeCommandLineProcessing(processType, commandLine);
        }
    }
}
