// Stands in for Xilium.CefGlue's CefV8Handler (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    /// <summary>
    /// The native side of a script extension; no script runs here.
    /// </summary>
    public abstract class CefV8Handler
    {
    }
}
