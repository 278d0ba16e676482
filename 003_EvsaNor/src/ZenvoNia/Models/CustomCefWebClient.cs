/*
 * Gives an embedded CEF browser a client that empties every context menu and sends all requests
 * through one request handler made with the client.
 */
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace ZenvoNia.Models
{
    public class CustomCefWebClient : CefWebClient
    {

        private CefRequestHandler customizedCefRequestHandler;

        public CustomCefWebClient(CefWebBrowser core)
            : base(core)
        {
            // Built once per client, so every GetRequestHandler call returns this same handler
            // instance.
            customizedCefRequestHandler = new BpmnVisioMapping.DefaultRequestHandler();
        }

        protected override CefContextMenuHandler GetContextMenuHandler()
        {
            return new EmptyCefContextMenuHandlerImpl();
        }

        protected override CefRequestHandler GetRequestHandler()
        {
            return customizedCefRequestHandler;
        }
    }
}
