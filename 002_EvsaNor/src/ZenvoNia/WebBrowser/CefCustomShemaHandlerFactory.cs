/*
 * Picks a CEF resource handler for each request: URLs containing a fixed local host and port go to
 * the Visio add-in handler, and every other URL goes to the local HTML handler.
 */
using System.Runtime.InteropServices;

namespace ZenvoNia.WebBrowser
{
	[ComVisible(true)]
	public sealed class CefCustomShemaHandlerFactory
		: Xilium.CefGlue.CefSchemeHandlerFactory
	{
		protected override Xilium.CefGlue.CefResourceHandler Create(Xilium.CefGlue.CefBrowser browser, Xilium.CefGlue.CefFrame frame, string schemeName, Xilium.CefGlue.CefRequest request)
		{
			if (request.Url.Contains("localhost:61231"))
			{

				return new CefVisioAddinResourceHandler();
			}
			return new CefLocalHtmlResourceHandler();

		}
	}
}
