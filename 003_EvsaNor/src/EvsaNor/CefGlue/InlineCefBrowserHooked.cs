/*
 * An embedded-page window that also watches the keyboard and the mouse outside itself. While the
 * window's page has the focus, Visio's own window gets no keys and the window gets no mouse events
 * from the drawing, so ConfigProxy() sets low-level keyboard and mouse hooks that hand Escape,
 * left-button releases and mouse moves to the derived window; CloseAccelerator() removes them.
 * Where user32 has no hooks (Mono), none are set and nothing is handed on.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.Forms;

namespace EvsaNor.CefGlue
{
    public class InlineCefBrowserHooked : InlineCefBrowser
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WH_MOUSE_LL = 14;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONUP = 0x0202;

        // Kept in fields so that the delegates handed to user32 live as long as the hooks.
        private HookProc _keyboardProc;
        private HookProc _mouseProc;
        private IntPtr _keyboardHook = IntPtr.Zero;
        private IntPtr _mouseHook = IntPtr.Zero;

        [DllImport("user32", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32")]
        private static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>
        /// Whether the left mouse button is held down, that is, whether a mouse move is a drag.
        /// </summary>
        protected bool MouseDragged
        {
            get { return (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left; }
        }

        /// <summary>
        /// Sets the keyboard and mouse hooks that hand events to the Hooked* methods.
        /// </summary>
        protected void ConfigProxy()
        {
            _keyboardProc = KeyboardHook;
            _mouseProc = MouseHook;
            try
            {
                IntPtr module = GetModuleHandle(null);
                _keyboardHook = SetWindowsHookEx(WH_KEYBOARD_LL, _keyboardProc, module, 0);
                _mouseHook = SetWindowsHookEx(WH_MOUSE_LL, _mouseProc, module, 0);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        /// <summary>
        /// Removes the hooks that <see cref="ConfigProxy"/> set.
        /// </summary>
        protected void CloseAccelerator()
        {
            if (_keyboardHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(_keyboardHook);
                _keyboardHook = IntPtr.Zero;
            }
            if (_mouseHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(_mouseHook);
                _mouseHook = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Called when Escape is pressed.
        /// </summary>
        protected virtual void HookedEscapeClicked(int nCode, IntPtr wParam, IntPtr lParam)
        {
        }

        /// <summary>
        /// Called when the left mouse button is released.
        /// </summary>
        protected virtual void HookedMouseUp(int nCode, IntPtr wParam, IntPtr lParam)
        {
        }

        /// <summary>
        /// Called when the mouse moves.
        /// </summary>
        protected virtual void HookedMouseMoved(int nCode, IntPtr wParam, IntPtr lParam)
        {
        }

        private int KeyboardHook(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && wParam.ToInt32() == WM_KEYDOWN)
            {
                var key = (KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyboardHookStruct));
                if ((Keys)key.VkCode == Keys.Escape)
                {
                    HookedEscapeClicked(nCode, wParam, lParam);
                }
            }
            return CallNextHookEx(_keyboardHook, nCode, wParam, lParam);
        }

        private int MouseHook(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                int message = wParam.ToInt32();
                if (message == WM_LBUTTONUP)
                {
                    HookedMouseUp(nCode, wParam, lParam);
                }
                else if (message == WM_MOUSEMOVE)
                {
                    HookedMouseMoved(nCode, wParam, lParam);
                }
            }
            return CallNextHookEx(_mouseHook, nCode, wParam, lParam);
        }
    }
}
