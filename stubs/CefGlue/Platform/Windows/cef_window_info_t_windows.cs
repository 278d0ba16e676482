// Stands in for Xilium.CefGlue's Platform.Windows.cef_window_info_t_windows (the embedded Chromium is a renderer, not rebuilt).
using System;
using System.Runtime.InteropServices;

namespace Xilium.CefGlue.Platform.Windows
{
    /// <summary>
    /// The Windows layout of CEF's window-info struct, in native memory from <see cref="Alloc"/>
    /// until <see cref="Free"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct cef_window_info_t_windows
    {
        public uint ex_style;
        public uint style;
        public int x;
        public int y;
        public int width;
        public int height;
        public IntPtr parent_window;
        public IntPtr menu;
        public int window_rendering_disabled;
        public int transparent_painting;
        public IntPtr window;

        /// <summary>
        /// A zeroed struct in unmanaged memory.
        /// </summary>
        public static cef_window_info_t_windows* Alloc()
        {
            var pointer = (cef_window_info_t_windows*)Marshal.AllocHGlobal(sizeof(cef_window_info_t_windows));
            *pointer = new cef_window_info_t_windows();
            return pointer;
        }

        public static void Free(cef_window_info_t_windows* pointer)
        {
            Marshal.FreeHGlobal((IntPtr)pointer);
        }
    }
}
