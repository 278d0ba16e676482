// Stands in for Xilium.CefGlue's CefThreadId (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    public enum CefThreadId
    {
        IO,
    }
}
