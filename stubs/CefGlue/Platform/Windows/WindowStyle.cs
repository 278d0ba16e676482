// Stands in for Xilium.CefGlue's Platform.Windows.WindowStyle and WindowStyleEx (the embedded Chromium is a renderer, not rebuilt).
using System;

namespace Xilium.CefGlue.Platform.Windows
{
    /// <summary>
    /// A window's WS_* style bits, carried as they are.
    /// </summary>
    [Flags]
    public enum WindowStyle : uint
    {
    }

    /// <summary>
    /// A window's WS_EX_* extended style bits, carried as they are.
    /// </summary>
    [Flags]
    public enum WindowStyleEx : uint
    {
    }
}
