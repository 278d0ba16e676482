// Stands in for Xilium.CefGlue's CefRuntimePlatform (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    public enum CefRuntimePlatform
    {
        Windows,
        Linux,
    }
}
