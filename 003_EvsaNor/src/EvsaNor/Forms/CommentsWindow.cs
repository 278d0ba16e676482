/*
 * Docked comments pane, kept as one instance per Visio document ID in a static map.
 * GetOrCreateCommentsWindow creates and registers a pane on the first request. HasCommentsWindow
 * reports whether that pane is visible. CloseCommentsWindow hides and closes it, detaches the two
 * handlers the constructor attached, and removes the map entry. Browser reloads are skipped while
 * VisioCommentManager is in creation mode.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using EvsaNor.API;
using Microsoft.Office.Interop.Visio;
using Application = Microsoft.Office.Interop.Visio.Application;

namespace EvsaNor.Forms
{
	[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "comments")]
	public partial class CommentsWindow : HTMLWindow
	{
		private string _url;
		private VisioGarlatorServiceClient _client;

		private CommentsWindowWrapper comments;

		/// <summary>
		/// Static and shared by all documents. An entry, and the handlers it holds, stays until
		/// CloseCommentsWindow removes it.
		/// </summary>
		private static Dictionary<int, CommentsWindow> openWindows = new Dictionary<int, CommentsWindow>();

		/// <summary>
		/// Makes the comments pane of the document showing <paramref name="url"/>; it reloads with the
		/// user's details when the sign-in changes and refreshes the toolbar when a window closes.
		/// </summary>
		public CommentsWindow(string url, Application application, Document document)
			: base(application)
		{
			_url = url;
			_client = VisioGarlatorServiceClient.Instance;
			comments = new CommentsWindowWrapper(url);
			_client.OnLoginCacheCleared += Refresh;
			application.BeforeWindowClosed += WindowClosed;
		}

		/// <summary>
		/// The user info is fetched again before the reload, so the page shows the new sign-in.
		/// </summary>
		private void Refresh()
		{
		    comments.UserInfo = _client.GetUserInfo();
            comments.browser.Browser.Reload();
		}

        private void Window_TurnedToPage(Page page)
        {
            if (!VisioCommentManager.Instance.IsInCreationMode)
                comments.browser.Browser.Reload();
        }

        private void Window_TurnedToShape(Shape shape)
        {
            if(!VisioCommentManager.Instance.IsInCreationMode)
                comments.browser.Browser.Reload();
        }

        public void ReloadBrowser()
        {
            if(!VisioCommentManager.Instance.IsInCreationMode)
                comments.browser.Browser.Reload();
        }

		protected override string GetWindowTitle()
		{
            return MessageResources.WindowTitles_Comments;
		}

		protected override Form GetWrapperForm()
		{
			return comments;
		}

		protected override Rectangle GetWindowDimensions()
		{
			return new Rectangle(0, 0, 400, 600);
		}

		/// <summary>
		/// BeforeWindowClosed is an application-level event, so the toolbar is invalidated whenever
		/// any Visio window closes, not only this pane.
		/// </summary>
		public void WindowClosed(Window Window)
		{
            _client.Product.InvalidateToolbar();
		}

		protected override VisWindowStates GetWindowState()
		{
			return VisWindowStates.visWSDockedRight;
		}

		public static CommentsWindow GetOrCreateCommentsWindow(string url, Document document)
		{

			// A later call for the same document returns the existing pane and ignores the new
			// url.
			if (!openWindows.ContainsKey(document.ID))
			{
				openWindows[document.ID] = new CommentsWindow(url, document.Application, document);
			}

			return openWindows[document.ID];
		}

		public static void CloseCommentsWindow(Document document)
		{
			if (document != null && openWindows.ContainsKey(document.ID))
			{
				// Hide the window first, to prevent gray HTML already rendered as a child to the
				// Visio window...
				openWindows[document.ID].window.Visible = false;
                CloseWindow(openWindows[document.ID].window.WindowHandle32);
				// Removing the same method groups the constructor added stops the removed pane
				// from receiving login and window-close events.
				openWindows[document.ID]._client.OnLoginCacheCleared -= openWindows[document.ID].Refresh;
				openWindows[document.ID].application.BeforeWindowClosed -= openWindows[document.ID].WindowClosed;
				openWindows.Remove(document.ID);
			}
		}

        public static bool HasCommentsWindow(Document document)
        {
            return document != null && openWindows.ContainsKey(document.ID) &&
                openWindows[document.ID].window != null && openWindows[document.ID].window.Visible;
        }

	}
}
