/*
 * Picks the handler for each request on the registered custom scheme: URLs that contain the
 * decoded marker string go to the add-in handler, and all others are served as local HTML.
 */
using App.Text;
using Xilium.CefGlue;

namespace ZenvoNia.WebBrowser
{
    public sealed class CefCustomShemaHandlerFactory : CefSchemeHandlerFactory
    {
        protected override CefResourceHandler Create(CefBrowser browser, CefFrame frame, string schemeName, CefRequest request)
        {
            if (request.Url.Contains(StringDecoder.QR()))
            {
                return new CefVisioAddinResourceHandler();
            }
            return new CefLocalHtmlResourceHandler();
        }
    }
}
