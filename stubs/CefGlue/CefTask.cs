// Stands in for Xilium.CefGlue's CefTask (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Work posted to the runtime (<see cref="CefRuntime.PostTask"/>).
    /// </summary>
    public abstract class CefTask
    {
        protected abstract void Execute();

        internal void Run()
        {
            Execute();
        }
    }
}
