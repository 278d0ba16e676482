// Stands in for Xilium.CefGlue's CefLogSeverity (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    public enum CefLogSeverity
    {
        Default,
        Warning,
    }
}
