// Stands in for Xilium.CefGlue's CefRequest (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue
{
    public sealed class CefRequest
    {
        public string Url { get; set; }
    }
}
