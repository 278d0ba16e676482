/*
 * A comments window docked beside a Visio document, hosting a browser form as its wrapped content.
 * A static map keeps at most one window per document ID. GetOrCreateCommentsWindow creates the
 * window on first request, HasCommentsWindow reports whether it is registered and visible, and
 * CloseCommentsWindow hides, closes and unregisters it. The save and reload handlers refresh the
 * browser unless the add-in host is busy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using EvsaNor.API;
using EvsaNor.Utils;

namespace EvsaNor.Forms
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class CommentsWindow : HTMLWindow
    {
        /// <summary>
        /// Refreshes the product toolbar after the Visio window closes.
        /// </summary>
        public void WindowClosed(Window window)
        {
            _client.Product.InvalidateToolbar();
        }

        protected override Microsoft.Office.Interop.Visio.VisWindowStates GetWindowState()
        {
            return Microsoft.Office.Interop.Visio.VisWindowStates.visWSDockedRight;
        }

        /// <summary>
        /// Keyed by Document.ID; an entry stays until CloseCommentsWindow removes it.
        /// </summary>
        private static Dictionary<int, CommentsWindow> _windows = new Dictionary<int, CommentsWindow>();


        public static CommentsWindow GetOrCreateCommentsWindow(string url, Document document)
        {
            if(!_windows.ContainsKey(document.ID))
            {
                // The url is only used when the window is created; later calls for the same
                // document return the existing window, whatever url they pass.
                _windows[document.ID] = new CommentsWindow(url, document.Application, document);
            }

            return _windows[document.ID];
        }

        public static void CloseCommentsWindow(Document document)
        {
            if(document != null && _windows.ContainsKey(document.ID))
            {
                // The window is hidden, then its handle is closed, then the entry is removed; a
                // null or unregistered document is ignored.
                _windows[document.ID].window.Visible = false;
                CloseWindow(_windows[document.ID].window.WindowHandle32);
                _windows.Remove(document.ID);
            }
        }

        public static bool HasCommentsWindow(Document document)
        {
            // A registered but hidden window counts as absent.
            return (document != null && _windows.ContainsKey(document.ID) && _windows[document.ID].window.Visible);
        }

        private string _url;
        private VisioGarlatorServiceClient _client;
        #region HTMLWindow Members
        private void DocumentEvent_DocumentSaved(Page doc)
        {
            if (!App.AddinHost.GetInstance().IsBusy())
            {
                _visioCommentsWindow.browser.Browser.Reload();
            }
        }

        private void DocumentEvent_DocumentSaved(Shape doc)
        {
            if (!App.AddinHost.GetInstance().IsBusy())
            {
                _visioCommentsWindow.browser.Browser.Reload();
            }
        }


        /// <summary>
        /// Unlike the other reload paths, this one refreshes user info and reloads without checking
        /// whether the add-in host is busy.
        /// </summary>
        private void SessionCheckedEvent()
        {
            _visioCommentsWindow.UserInfo = _client.GetUserInfo();
            _visioCommentsWindow.browser.Browser.Reload();
        }

        public void ReloadBrowser()
        {
            if (!App.AddinHost.GetInstance().IsBusy())
            {
                _visioCommentsWindow.browser.Browser.Reload();
            }
        }
        #endregion

        #region implementation
        protected override String GetWindowTitle()
        {
            return "Comments";
        }
        protected override System.Windows.Forms.Form GetWrapperForm()
        {
            return _visioCommentsWindow;
        }
        /// <summary>
        /// The default size is 400 by 600, and GetWindowState docks the window on the right.
        /// </summary>
        protected override System.Drawing.Rectangle GetWindowDimensions()
        {
            return new System.Drawing.Rectangle(0, 0, 400, 600);
        }
        #endregion
        private CommentsWindowWrapper _visioCommentsWindow;
    }
}
