/*
 * Lets a Visio Window be passed where WinForms expects an IWin32Window. Handle is read from
 * WindowHandle32 on each access.
 */
using System;
using EvsaNor.API;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Utils
{
    public class ActiveWindowWrapper : IWin32Window
    {
        private Window _window;

        public ActiveWindowWrapper(Window window)
        {
            _window = window;
        }

        public IntPtr Handle
        {
            get { return new IntPtr(_window.WindowHandle32); }
        }
    }
}
