// Stands in for Xilium.CefGlue's CefStringVisitor (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// Receives a string the browser hands back; no page here produces one.
    /// </summary>
    public abstract class CefStringVisitor
    {
        protected abstract void Visit(string value);
    }
}
