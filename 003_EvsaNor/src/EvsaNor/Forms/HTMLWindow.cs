using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Forms
{
    public abstract class HTMLWindow
    {
        private const string DataPreviewId = "{91439584-A97D-46e8-92E3-AD10BA4C8B6B}";
        protected bool ctrlKeyDown;
        protected Window window;
        protected Microsoft.Office.Interop.Visio.Application application;

        [DllImport("user32", EntryPoint = "CloseWindow")]
        public static extern int CloseWindow(int hwnd);

        protected abstract VisWindowStates GetWindowState();

        protected abstract Form GetWrapperForm();

        protected abstract string GetWindowTitle();

        protected abstract Rectangle GetWindowDimensions();

        public HTMLWindow(Microsoft.Office.Interop.Visio.Application visioApplication)
        {
            application = visioApplication;
        }

        /// <summary>
        /// Shows the window's wrapper form in a Visio window of its own, unless it is shown
        /// already; with a client, the toolbar is then refreshed so that its toggle buttons see
        /// the window. The wrapper form (GetWrapperForm) must be made before.
        /// </summary>
        public virtual void Show(CommonGARLATORServiceClient client = null)
        {
            if ((window == null) || (!window.Visible))
            {
                CreateAndBindWindow(application);
            }

            if (client != null)
            {
                client.Product.InvalidateToolbar();
            }
        }

        /// <summary>
        /// Adds an add-in anchor window with the title, state and size the window asks for to the
        /// active Visio window, docks the wrapper form into it and shows the form there.
        /// </summary>
        protected void CreateAndBindWindow(Microsoft.Office.Interop.Visio.Application visioApplication)
        {
            Rectangle dimensions = GetWindowDimensions();
            Form wrapperForm = GetWrapperForm();

            window = visioApplication.ActiveWindow.Windows.Add(GetWindowTitle(), (int)GetWindowState(), (int)VisWinTypes.visAnchorBarAddon,
                dimensions.Left, dimensions.Top, dimensions.Width, dimensions.Height, string.Empty, DataPreviewId, 0);
            window.Visible = true;

            Ext_DockFormToWindow(window, wrapperForm);
            wrapperForm.Show();
        }

        protected virtual bool keystrokeSink(MSGWrap MSG)
        {
            if (MSG.message == 256 || MSG.message == 257)
            {
                if (MSG.wParam == (int)Keys.ControlKey)
                {
                    ctrlKeyDown = MSG.message == 256;
                }

                if (MSG.wParam == (int)Keys.Delete || (ctrlKeyDown && (MSG.wParam == (int)Keys.C.ToString()[0] || MSG.wParam == (int)Keys.V.ToString()[0] || MSG.wParam == (int)Keys.X.ToString()[0] || MSG.wParam == (int)Keys.Z.ToString()[0] || MSG.wParam == (int)Keys.Y.ToString()[0])))
                {
                    return true;
                }
            }

            return false;
        }

        private void Ext_DockFormToWindow(Microsoft.Office.Interop.Visio.Window visioWindow, Form wrapperForm)
        {
            try
            {
                var winParam = wrapperForm.Handle;
                int winId = winParam.ToInt32();
                const int c1 = -16;
                const int c2 = 1342177280;
                NativeMethods.SetWindowLongW(winId, c1, c2);
                NativeMethods.SetParent(winId, visioWindow.WindowHandle32);
                wrapperForm.Dock = DockStyle.Fill;
                int left, top, right, bottom;
                visioWindow.GetWindowRect(out left, out top, out right, out bottom);
                visioWindow.SetWindowRect(left, top, right, bottom + 1); 
            }
            catch (Exception ex)
            {
                GARLATORMessageBox.Show(ex, false);
            }
        }
    }
}
