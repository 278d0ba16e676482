/*
 * Manages one docked log viewer window per Visio document, kept in a static map keyed by document.
 * GetLogWindow creates the entry on first request. Show builds the wrapper form and window only
 * when none is visible, and on every call it refills the entries from XML. CloseLogWindow hides
 * and closes the window, drops the map entry and deletes flagged shapes, and GetDocument maps a
 * window back to its document.
 */
using App;
using ZenvoNia.API;
using EvsaNor.API;
using Microsoft.Office.Interop.Visio;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Document = Microsoft.Office.Interop.Visio.Document;

namespace EvsaNor.Forms
{
	[ComVisible(true)]
	public class LogWindow : HTMLWindow
	{
		private const int FORM_PADDING = -4;

		/// <summary>
		/// One instance per document; entries leave the map only through CloseLogWindow.
		/// </summary>
		private static Dictionary<Document, LogWindow> Instances = new Dictionary<Document, LogWindow>();

		private string _windowUrl;

		private Document _vsoDocument;

		private LogViewerWrapper _logViewerForm;

		private LogWindow(string url, VisioApplication2 application, Document document) : base(application)
		{
			this._windowUrl = url;
			this._vsoDocument = document;
		}

		protected override string GetWindowTitle()
		{
			return Common.LOG_VIEWER_WINDOW_TITLE;
		}

		protected override Form GetWrapperForm()
		{
			return this._logViewerForm;
		}

		protected override VisWindowStates GetWindowState()
		{
			return VisWindowStates.visWSDockedBottom;
		}

		protected override Rectangle GetWindowDimensions()
		{
			return new Rectangle(0, 0, 800, 200);
		}

		/// <summary>
		/// Relies on Show having created the wrapper form; before that the field is null.
		/// </summary>
		public void Select(string id)
		{
			this._logViewerForm.SelectRow(id);
		}

		public void Show(CommonGARLATORServiceClient client, XmlDocument xml)
		{
			// A hidden or missing window gets a fresh wrapper form and window, so the earlier
			// form's state is not carried over.
			if (this.window == null || !this.window.Visible)
			{
				this._logViewerForm = new LogViewerWrapper(client, this._windowUrl);
				this._logViewerForm.Document = this._vsoDocument;
				VisioGarlatorServiceClient.Instance.VisioApplication.ActiveWindow.WindowState = 1073741824;
				this.CreateAndBindWindow(this.application);
			}
			this._logViewerForm.PopulateEntries(xml);
		}

		/// <summary>
		/// The url is used only when the document has no instance yet; later calls return the
		/// existing window with its first url.
		/// </summary>
		public static LogWindow GetLogWindow(string url, Document document)
		{
			if (!LogWindow.Instances.ContainsKey(document))
			{
				LogWindow.Instances[document] = new LogWindow(url, document.Application, document);
			}
			return LogWindow.Instances[document];
		}

		public static void CloseLogWindow(Document document)
		{
			// Nothing happens for an instance whose window was never created, so such an entry
			// stays in the map.
			if (document != null && LogWindow.Instances != null && LogWindow.Instances.ContainsKey(document) && LogWindow.Instances[document].window != null)
			{
				LogWindow.Instances[document].window.Visible = false;
				HTMLWindow.CloseWindow(LogWindow.Instances[document].window.WindowHandle32);
				LogWindow.Instances.Remove(document);
				VisioDropLinker.DeleteFlaggedShapes(document);
			}
		}

		public static Document GetDocument(Window window)
		{
			// Linear scan by window reference; returns null when no instance owns the window.
			foreach (var logWindow in Instances)
			{
				if (logWindow.Value.window == window)
				{
					return logWindow.Key;
				}
			}
			return null;
		}
	}
}
