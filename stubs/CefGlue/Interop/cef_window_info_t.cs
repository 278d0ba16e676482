// Stands in for Xilium.CefGlue's Interop.cef_window_info_t (the embedded Chromium is a renderer, not rebuilt).
namespace Xilium.CefGlue.Interop
{
    /// <summary>
    /// CEF's window-info struct, handled by pointer only; its layout is the platform's
    /// (<see cref="Platform.Windows.cef_window_info_t_windows"/>).
    /// </summary>
    public struct cef_window_info_t
    {
    }
}
