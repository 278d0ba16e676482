// Stands in for Xilium.CefGlue's CefCompletionHandler (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Told when an operation it was handed has finished.
    /// </summary>
    public abstract class CefCompletionHandler
    {
        protected abstract void OnComplete();

        internal void Complete()
        {
            OnComplete();
        }
    }
}
