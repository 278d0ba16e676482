/*
 * Gives a Windows hook callback its managed signature and keeps keyboard hook fields in declared
 * order so unmanaged data maps onto them.
 */
namespace EvsaNor.CefGlue
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    [ComVisible(true)]
    public struct KeyboardHookStruct
    {
        public int VkCode;
        public int ScanCode;
        public int Flags;
        public int Time;
        public int DwExtraInfo;
    }

    [ComVisible(true)]
    public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);
}
