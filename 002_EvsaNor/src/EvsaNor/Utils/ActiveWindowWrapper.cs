/*
 * Adapts a Visio window to IWin32Window so it can own Windows Forms dialogs. Handle is rebuilt
 * from WindowHandle32 on every read.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Utils
{
    [ComVisible(true)]
    public class ActiveWindowWrapper : System.Windows.Forms.IWin32Window
    {
        private Window _window;

        public ActiveWindowWrapper(Window window)
        {
            this._window = window;
        }

        public IntPtr Handle
        {
            get { return new IntPtr(_window.WindowHandle32); }
        }
    }
}
