using System.Runtime.InteropServices;

namespace EvsaNor.Forms
{
    /// <summary>
    /// The user32 calls that dock a wrapper form into a Visio window (HTMLWindow).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Sets a window attribute (here the window style) of the window <paramref name="hWnd"/>.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetWindowLongW")]
        public static extern int SetWindowLongW(int hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Makes <paramref name="hWndNewParent"/> the parent window of <paramref name="hWndChild"/>.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetParent")]
        public static extern int SetParent(int hWndChild, int hWndNewParent);
    }
}
